/*
 * Passes certificate subject strings to StoredData.ParseStoredString and checks the flag it
 * returns and the name parts it fills. The surname comes from SN even when there is no CN, and G
 * is split on spaces.
 */
using MedicalExamJournal.CryptoDll;
using Xunit;

namespace MedicalExamJournal.Tests
{
    /// <summary>
    /// The token owner's name as CryptoHelper reads it from a certificate subject.
    /// </summary>
    public class StoredDataTests
    {
        [Fact]
        public void SurnameAndTwoGivenNamesGiveLastFirstAndMiddleName()
        {
            var data = new StoredData();

            Assert.True(data.ParseStoredString("CN=Ivanov Ivan Petrovich, G=Ivan Petrovich, SN=Ivanov"));
            Assert.Equal("Ivanov", data.Lastname);
            Assert.Equal("Ivan", data.Firstname);
            Assert.Equal("Petrovich", data.Patronymic);
        }

        [Fact]
        public void ThreeGivenNamesPutAllButTheFirstIntoThePatronymic()
        {
            var data = new StoredData();

            // Only the first word of G becomes the first name. The remaining words stay together,
            // joined by a space, as the patronymic.
            Assert.True(data.ParseStoredString("SN=Petrova, G=Anna Maria Luisa"));
            Assert.Equal("Anna", data.Firstname);
            Assert.Equal("Maria Luisa", data.Patronymic);
        }

        [Fact]
        public void OneGivenNameLeavesThePatronymicEmpty()
        {
            var data = new StoredData();

            Assert.True(data.ParseStoredString("SN=Sidorov, G=Oleg"));
            Assert.Equal("Sidorov", data.Lastname);
            Assert.Equal("Oleg", data.Firstname);
            Assert.Equal(string.Empty, data.Patronymic);
        }

        /// <summary>
        /// Each subject lacks either SN or G, and a CN field alone does not stand in for the
        /// missing one, so parsing returns false.
        /// </summary>
        [Theory]
        [InlineData("G=Ivan Petrovich, CN=Ivan")]
        [InlineData("SN=Ivanov, CN=Ivanov")]
        public void SubjectWithoutSurnameOrGivenNameIsRejected(string subject)
        {
            Assert.False(new StoredData().ParseStoredString(subject));
        }
    }
}
