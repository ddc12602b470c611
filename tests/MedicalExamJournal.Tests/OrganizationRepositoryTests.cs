/*
 * Exercises the client-organization and medical-organization repositories on a database that
 * TestDatabase.Fresh rebuilds for each test, so every test starts from empty tables. Each test
 * keeps the ids that Create returns and checks the default flag, text filtering, paging, counts
 * and deletion through the repository's own read methods.
 */
using System.Linq;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DomainLayer.ConfigObject;
using MedicalExamJournal.DomainLayer.MedOrganizations;
using Xunit;

namespace MedicalExamJournal.Tests
{
    public class OrganizationRepositoryTests
    {
        /// <summary>
        /// Creating a second client with IsDefault clears the flag on the first, so only one client
        /// stays default. Updating the first client with IsDefault moves the flag back to it.
        /// </summary>
        [Fact]
        public void ClientOrganizationsKeepOneDefaultAndFilter()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new ConfigClientsRepository(unitOfWork);
                var first = repository.Create(new ClientOrganizationsDTO { Title = "ООО Автобаза", IsDefault = true });
                var second = repository.Create(new ClientOrganizationsDTO { Title = "АО Автоколонна", IsDefault = true });
                repository.Create(new ClientOrganizationsDTO { Title = "ИП Сидоров" });

                Assert.False(repository.GetById(first).IsDefault);
                Assert.True(repository.GetById(second).IsDefault);

                repository.Update(new ClientOrganizationsDTO { Id = first, Title = "ООО Автобаза 1", INN = "7701000000", IsDefault = true });

                Assert.Equal("7701000000", repository.GetById(first).INN);
                Assert.Equal(first, repository.GetAllClients().Single(x => x.IsDefault).Id);
                // Surrounding spaces and lowercase still match the two titles that contain the
                // word, so the search text is trimmed and compared without case. The third title
                // has no match.
                Assert.Equal(2, repository.GetCountFiltered(" авто "));
                // The first argument acts as a count of rows to skip. The two matches in title
                // order are the joint-stock client and then the renamed first client, and skipping
                // one leaves the latter. The unfiltered page below fits the same title order over
                // all three clients.
                Assert.Equal("ООО Автобаза 1", repository.GetPartOfDataFiltered(1, 5, "авто").Single().Title);
                Assert.Equal(3, repository.GetCount());
                Assert.Equal("ИП Сидоров", repository.GetPartOfData(1, 1).Single().Title);

                // GetByClientId is given an employee id and returns that employee's organization.
                // Only one employee exists, so the next id has no row and yields null.
                var employee = TestDatabase.Employee(unitOfWork, second, "Кузнецов");
                Assert.Equal(second, repository.GetByClientId(employee).Id);
                Assert.Null(repository.GetByClientId(employee + 1));
            }
        }

        /// <summary>
        /// After the delete, the client is missing from GetById and GetAllClients. The inspection
        /// of its employee also drops out of the inspection list, while the other client's
        /// inspection stays.
        /// </summary>
        [Fact]
        public void DeletingAClientOrganizationMarksItsEmployeesInspectionsDeleted()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var deleted = TestDatabase.Client(unitOfWork, "ООО Автобаза");
                var other = TestDatabase.Client(unitOfWork, "АО Автоколонна");
                var doctor = TestDatabase.Doctor(unitOfWork);
                TestDatabase.Inspection(unitOfWork, TestDatabase.Employee(unitOfWork, deleted, "Кузнецов"), doctor);
                var kept = TestDatabase.Inspection(unitOfWork, TestDatabase.Employee(unitOfWork, other, "Петров"), doctor);
                var repository = new ConfigClientsRepository(unitOfWork);

                repository.Delete(deleted);

                Assert.Null(repository.GetById(deleted));
                Assert.Equal(other, repository.GetAllClients().Single().Id);
                Assert.Equal(kept, new InspectionRepository(unitOfWork).GetAllInspections().Single().Id);
            }
        }

        /// <summary>
        /// Medical organizations follow the same default and filter rules. Here the expected pages
        /// fit creation order: skipping one of the two matching clinics gives the later clinic, and
        /// skipping one of all three gives the second organization created.
        /// </summary>
        [Fact]
        public void MedicalOrganizationsKeepOneDefaultAndFilter()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new MedOrganizationsRepository(unitOfWork);
                var first = repository.Create(new MedOrganizationsDTO { Name = "Поликлиника № 1", Default = true });
                var second = repository.Create(new MedOrganizationsDTO { Name = "Медцентр Здоровье", Default = true });
                repository.Create(new MedOrganizationsDTO { Name = "Поликлиника № 2" });

                Assert.Equal(second, repository.GetDefaultMedOrganization().Id);
                Assert.False(repository.GetMedOrganizataionById(first).Default);

                repository.Update(new MedOrganizationsDTO { Id = first, Name = "Поликлиника № 1", HeadName = "Орлов О. О.", Default = true });

                Assert.Equal(first, repository.GetDefaultMedOrganization().Id);
                Assert.Equal("Орлов О. О.", repository.GetMedOrganizataionById(first).HeadName);
                Assert.Equal(2, repository.GetCountFiltered("поликлиника"));
                Assert.Equal("Поликлиника № 2", repository.GetPartOfDataFiltered(1, 5, "ПОЛИКЛИНИКА").Single().Name);
                Assert.Equal(second, repository.GetPartOfData(1, 1).Single().Id);

                // After the delete, both GetCount and the full list leave out the removed row and
                // report the two that remain.
                repository.Delete(second);

                Assert.Null(repository.GetMedOrganizataionById(second));
                Assert.Equal(2, repository.GetCount());
                Assert.Equal(2, repository.GetAllMedOrganizations().Count);
            }
        }
    }
}
