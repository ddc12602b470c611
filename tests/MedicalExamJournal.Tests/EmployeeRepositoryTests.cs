/*
 * Exercises EmployeesRepository and the per-organization visible and printable settings on a fresh
 * database. The TestDatabase helpers return new keys, and those keys tie employees to clients and
 * inspections to employees. The tests cover ordering by last name within one organization and
 * filtering that ignores case and spaces. They also check that an employee with an unfinished
 * inspection is left out, that deleting an employee also marks that employee's inspections
 * deleted, and that the settings repositories update their single row instead of adding more.
 */
using System.Linq;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DomainLayer.Organization;
using Xunit;

namespace MedicalExamJournal.Tests
{
    public class EmployeeRepositoryTests
    {
        [Fact]
        public void EmployeesOfAnOrganizationComeInNameOrder()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var client = TestDatabase.Client(unitOfWork, "ООО Автобаза");
                var other = TestDatabase.Client(unitOfWork, "АО Автоколонна");
                TestDatabase.Employee(unitOfWork, client, "Петров");
                var id = TestDatabase.Employee(unitOfWork, client, "Андреев");
                TestDatabase.Employee(unitOfWork, other, "Борисов");
                var repository = new EmployeesRepository(unitOfWork);

                // The employee of the other organization is left out, and the order is by last
                // name rather than creation order.
                Assert.Equal(new[] { "Андреев", "Петров" }, repository.GetEmployeesByOrganizationId(client).Select(x => x.LastName));
                // No pulse was given, so 70 is the value the Employee helper stores by default.
                Assert.Equal(70, repository.GetById(id).Pulse);

                // Editing the DTO read back from GetById keeps every other field, so Update writes
                // them unchanged.
                var employee = repository.GetById(id);
                employee.DepartmentName = "Автоколонна 2";
                repository.Update(employee);

                Assert.Equal("Автоколонна 2", repository.GetById(id).DepartmentName);
                // The filter is lower case while the names are capitalized, and the organization
                // key restricts the search to one client.
                var filter = new EmployeesDTO { Filter = "петров и", IdConfigurationClientOrganizations = client };
                Assert.Equal(1, repository.GetCountFiltered(filter));
                Assert.Equal("Петров", repository.GetPartOfDataFiltered(0, 5, filter).Single().LastName);
            }
        }

        [Fact]
        public void FilterOnACyrillicNamePartReturnsOnlyTheMatches()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var client = TestDatabase.Client(unitOfWork, "ООО Автобаза");
                TestDatabase.Employee(unitOfWork, client, "Андреев", "Олег");
                TestDatabase.Employee(unitOfWork, client, "Иванов", "Сергей");
                TestDatabase.Employee(unitOfWork, client, "Жуков", "Иван");
                var repository = new EmployeesRepository(unitOfWork);

                // The trimmed filter matches one employee's first name and another's last name;
                // the results are ordered by last name.
                Assert.Equal(new[] { "Жуков", "Иванов" }, repository.GetEmployeesByOrganizationIdFiltered(client, " иван ").Select(x => x.LastName));
                // Despite its name this call returns a collection, and Assert.Empty checks that it
                // has no rows.
                Assert.Empty(repository.GetEmployeesByOrganizationIdCountFiltered(client, "Сидор"));
            }
        }

        [Fact]
        public void EmployeeWithAnUnfinishedInspectionIsNotOfferedForANewOne()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var client = TestDatabase.Client(unitOfWork, "ООО Автобаза");
                var doctor = TestDatabase.Doctor(unitOfWork);
                var busy = TestDatabase.Employee(unitOfWork, client, "Андреев");
                var free = TestDatabase.Employee(unitOfWork, client, "Петров");
                // IsCompleted = 0 leaves the inspection unfinished, which keeps this employee out
                // of the list.
                TestDatabase.Inspection(unitOfWork, busy, doctor, x => x.IsCompleted = 0);
                TestDatabase.Inspection(unitOfWork, free, doctor);

                var offered = new EmployeesRepository(unitOfWork).GetEmployeesByOrganizationIdForNewInspection(client);

                // A completed inspection does not stop an employee from being offered.
                Assert.Equal(free, offered.Single().Id);
            }
        }

        [Fact]
        public void DeletingAnEmployeeMarksTheEmployeesInspectionsDeleted()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var client = TestDatabase.Client(unitOfWork, "ООО Автобаза");
                var doctor = TestDatabase.Doctor(unitOfWork);
                var deleted = TestDatabase.Employee(unitOfWork, client, "Андреев");
                var kept = TestDatabase.Inspection(unitOfWork, TestDatabase.Employee(unitOfWork, client, "Петров"), doctor);
                TestDatabase.Inspection(unitOfWork, deleted, doctor);
                var repository = new EmployeesRepository(unitOfWork);

                // Only Id is set on the DTO, so Delete is expected to need nothing else.
                repository.Delete(new EmployeesDTO { Id = deleted });

                Assert.Null(repository.GetById(deleted));
                Assert.Equal(kept, new InspectionRepository(unitOfWork).GetAllInspections().Single().Id);
            }
        }

        [Fact]
        public void VisibleAndPrintableSettingsStartAllOnThenAreStored()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var visible = new EmployeeVisibleRepository(unitOfWork);
                var printable = new EmployeePrintableRepository(unitOfWork);

                // When no row is stored yet, both reads are expected to give settings with every
                // option switched on.
                var shown = visible.GetByMainOrganizationId();
                var printed = printable.GetByMainOrganizationId();
                Assert.True(shown.Photo && shown.BirthDay && shown.MainOrganizationHead && shown.EmployeementCategory);
                Assert.True(printed.Photo && printed.Pressure && printed.Pulse && printed.EmployeementCategory);

                // The saved row belongs to organization 1, which the argument-free reads below are
                // expected to return.
                shown.IdMainOrganization = 1;
                shown.Photo = false;
                visible.UpdateOrCreate(shown);
                printed.IdMainOrganization = 1;
                printed.Pulse = false;
                printable.UpdateOrCreate(printed);

                shown = visible.GetByMainOrganizationId();
                printed = printable.GetByMainOrganizationId();
                Assert.False(shown.Photo);
                Assert.False(printed.Pulse);

                // The second UpdateOrCreate must change the stored row; the counts below check
                // that no second row was added.
                shown.Phone1 = false;
                visible.UpdateOrCreate(shown);
                printed.Phone1 = false;
                printable.UpdateOrCreate(printed);

                Assert.False(visible.GetByMainOrganizationId().Phone1);
                Assert.False(printable.GetByMainOrganizationId().Phone1);
                // Set<T> exposes the table directly, so the assertion counts stored rows rather
                // than DTOs.
                Assert.Equal(1, visible.Set<DbLayer.EmployeeVisible>().Count());
                Assert.Equal(1, printable.Set<DbLayer.EmployeePrintable>().Count());
            }
        }
    }
}
