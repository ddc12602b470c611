/*
 * Exercises the user and credential repositories on a freshly rebuilt database. Users created
 * through ConfigUserRepository get a linked credentials row that can be found by thumbprint. The
 * tests also cover the default-user flag, and show that deleting a user hides that user's
 * inspections.
 */
using System.Linq;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DomainLayer.ConfigObject;
using MedicalExamJournal.DomainLayer.MedOrganizations;
using Xunit;

namespace MedicalExamJournal.Tests
{
    public class UserRepositoryTests
    {
        /// <summary>
        /// Creating a user with a thumbprint also creates credentials with a non-empty login. The
        /// user can then be found by that login, by the credentials id and by the linked
        /// organization.
        /// </summary>
        [Fact]
        public void CreatedUserIsFoundByLoginCredentialsAndOrganization()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var organization = new MedOrganizationsRepository(unitOfWork).Create(new MedOrganizationsDTO { Name = "Поликлиника № 1" });
                var users = new ConfigUserRepository(unitOfWork);
                var id = users.Create(new UsersDTO { LastName = "Смирнова", FirstName = "Анна", IdMainOrganization = organization, Thumbprint = "AB12" });
                users.Create(new UsersDTO { LastName = "Орлов", FirstName = "Олег" });

                var credentials = new UserCredentialsRepository(unitOfWork).GetByThumbprint("AB12");

                Assert.NotEqual(0, credentials.Id);
                Assert.False(string.IsNullOrEmpty(credentials.Login));
                Assert.Equal(id, users.GetUserByLogin(credentials.Login).Id);
                Assert.Equal(id, users.GetUserByCredentialsId(credentials.Id).Id);
                Assert.Equal("AB12", users.GetUserById(id).Thumbprint);
                Assert.Equal(id, users.GetUsersByOrganizationId(organization).Single().Id);
                Assert.Equal(1, users.GetCountFiltered("смирн"));
                // The empty search matches both users, and the result fits creation order:
                // skipping one row leaves the user created second.
                Assert.Equal("Орлов", users.GetPartOfDataFiltered(1, 5, "").Single().LastName);
            }
        }

        /// <summary>
        /// The default flag moves to whichever user was last saved with it. Updating a DTO fetched
        /// by GetUserById also saves its new thumbprint.
        /// </summary>
        [Fact]
        public void DefaultUserMovesToTheLastMarked()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var users = new ConfigUserRepository(unitOfWork);
                var first = users.Create(new UsersDTO { LastName = "Смирнова", IsDefault = true });
                var second = users.Create(new UsersDTO { LastName = "Орлов", IsDefault = true });

                Assert.False(users.GetUserById(first).IsDefault);
                Assert.True(users.GetUserById(second).IsDefault);
                Assert.Equal(second, users.GetUserDefaultOrFirst().Id);

                var user = users.GetUserById(first);
                user.IsDefault = true;
                user.Thumbprint = "CD34";
                users.Update(user);

                Assert.Equal(first, users.GetAllUsers().Single(x => x.IsDefault).Id);
                Assert.Equal("CD34", users.GetUserById(first).Thumbprint);
            }
        }

        /// <summary>
        /// Neither doctor is marked default, so after the delete GetUserDefaultOrFirst falls back
        /// to the only user left. Only the inspection by the remaining doctor stays listed.
        /// </summary>
        [Fact]
        public void DeletingAUserMarksTheUsersInspectionsDeleted()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var employee = TestDatabase.Employee(unitOfWork, TestDatabase.Client(unitOfWork, "ООО Автобаза"), "Кузнецов");
                var deleted = TestDatabase.Doctor(unitOfWork, "Смирнова");
                var other = TestDatabase.Doctor(unitOfWork, "Орлова");
                TestDatabase.Inspection(unitOfWork, employee, deleted);
                var kept = TestDatabase.Inspection(unitOfWork, employee, other);
                var users = new ConfigUserRepository(unitOfWork);

                users.Delete(deleted);

                Assert.Null(users.GetUserById(deleted));
                Assert.Equal(1, users.GetCount());
                Assert.Equal(other, users.GetUserDefaultOrFirst().Id);
                Assert.Equal(kept, new InspectionRepository(unitOfWork).GetAllInspections().Single().Id);
            }
        }

        [Fact]
        public void CredentialsAreFoundUpdatedAndSoftDeleted()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new UserCredentialsRepository(unitOfWork);
                var id = repository.Create(new UserCredentialsDTO { Login = "smirnova", Salt = "s", Hash = "h", Iterations = 1000, Thumbprint = "AB12" });

                Assert.Equal(1000, repository.GetByLogin("smirnova").Iterations);
                Assert.Equal(id, repository.GetByThumbprint("AB12").Id);
                Assert.Null(repository.GetByLogin("orlov"));
                // On a miss the two lookups differ: GetByLogin returns null, while GetByThumbprint
                // returns an object whose Id is 0.
                Assert.Equal(0, repository.GetByThumbprint("FFFF").Id);

                var credentials = repository.GetById(id);
                credentials.Thumbprint = "CD34";
                repository.Update(credentials);

                Assert.Equal(id, repository.GetByThumbprint("CD34").Id);

                // After the delete, the login no longer resolves.
                repository.Delete(id);

                Assert.Null(repository.GetByLogin("smirnova"));
            }
        }
    }
}
