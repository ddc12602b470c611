/*
 * Exercises the repositories for tool types, tools, test kits and the stored time offset, each on
 * a freshly rebuilt database. The tests create linked rows through the repositories and then check
 * lookups, filtering, paging, counts and deletion. Some tests look rows up by literal ids, so they
 * rely on a fresh table numbering rows 1, 2 and so on in creation order.
 */
using System;
using System.Linq;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DomainLayer.TimeDif;
using MedicalExamJournal.DomainLayer.Tools;
using Xunit;

namespace MedicalExamJournal.Tests
{
    public class ToolRepositoryTests
    {
        [Fact]
        public void ToolTypesToolsAndTestKitsArePagedAndFiltered()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var types = new TypeToolsRepository(unitOfWork);
                var tools = new ToolsRepository(unitOfWork);
                var kits = new TestPAVRepository(unitOfWork);
                var alcometer = types.Create(new TypeToolsDTO { Name = "Алкометр" });
                // IsTestPav marks this type as a test-kit type, and GetPavTypeTools later selects
                // types by this flag.
                var kitType = types.Create(new TypeToolsDTO { Name = "Тест на ПАВ", IsTestPav = true });
                tools.Create(new ToolsDTO { Brand = "Динго", Model = "E-200", SerialNumber = "0451", TermTest = new DateTime(2027, 5, 1), IdTypeTools = alcometer });
                tools.Create(new ToolsDTO { Brand = "Lion", Model = "SD-400", SerialNumber = "0452", TermTest = new DateTime(2027, 6, 1), IdTypeTools = alcometer });
                kits.Create(new TestPAVDTO { Brand = "Мультитест", ConcetrationActive = "300 нг/мл", ExpirationDate = new DateTime(2027, 1, 1), IdTypeTool = kitType });

                // Unlike the other repositories, Update takes the new values and the row id as
                // separate arguments.
                types.Update(new TypeToolsDTO { Name = "Алкотестер" }, alcometer);

                Assert.Equal("Алкотестер", types.GetTypeToolById(alcometer).Name);
                // The type's Tools collection lists both tools that point at it through
                // IdTypeTools.
                Assert.Equal(2, types.GetTypeToolById(alcometer).Tools.Count);
                Assert.Equal(1, types.GetCountFiltered(" пав "));
                // "ТЕСТ" matches both type names, because the renamed alcometer type also contains
                // it. With skip count 1, only the kit type is left.
                Assert.Equal(kitType, types.GetPartOfDataFiltered(1, 5, "ТЕСТ").Single().Id);
                Assert.Equal(kitType, types.GetPartOfData(1, 5).Single().Id);
                Assert.Equal("Lion", tools.GetToolById(2).Brand);
                Assert.Equal(2, tools.GetPartOfData(1, 5).Single().Id);
                // The filter DTO holds a lowercase part of one brand plus the type id, and the
                // search string is empty. Only the first tool matches, and a skip count of 0
                // returns it.
                var toolFilter = new ToolsDTO { Brand = "динго", IdTypeTools = alcometer };
                Assert.Equal(1, tools.GetCountFiltered("", toolFilter));
                Assert.Equal("E-200", tools.GetPartOfDataFiltered(0, 5, "", toolFilter).Single().Model);
                Assert.Equal("300 нг/мл", kits.GetTestPAVById(1).ConcetrationActive);
                var kitFilter = new TestPAVDTO { Brand = "мульти", IdTypeTool = kitType };
                Assert.Equal(1, kits.GetCountFiltered(kitFilter));
                Assert.Equal(1, kits.GetPartOfDataFiltered(0, 5, kitFilter).Single().Id);

                // After one of the two tools is deleted, GetToolById returns null and GetCount
                // reports the single tool left.
                tools.Delete(1);

                Assert.Null(tools.GetToolById(1));
                Assert.Equal(1, tools.GetCount());
            }
        }

        /// <summary>
        /// GetPavTypeTools returns only types flagged IsTestPav, and their TestPavs leave out the
        /// deleted kit. GetByTestPavID returns the type of a given kit, and returns null for an id
        /// that has no kit.
        /// </summary>
        [Fact]
        public void TestKitTypesAreListedWithTheirKits()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var types = new TypeToolsRepository(unitOfWork);
                types.Create(new TypeToolsDTO { Name = "Алкометр" });
                var kitType = types.Create(new TypeToolsDTO { Name = "Тест на ПАВ", IsTestPav = true });
                var kits = new TestPAVRepository(unitOfWork);
                kits.Create(new TestPAVDTO { Brand = "Мультитест", ExpirationDate = new DateTime(2027, 1, 1), IdTypeTool = kitType });
                kits.Create(new TestPAVDTO { Brand = "Иммунохром", ExpirationDate = new DateTime(2027, 2, 1), IdTypeTool = kitType });
                kits.Delete(2);

                var pavType = types.GetPavTypeTools().Single();

                Assert.Equal(kitType, pavType.Id);
                Assert.Equal("Мультитест", pavType.TestPavs.Single().Brand);
                Assert.Equal(kitType, types.GetByTestPavID(1).Id);
                Assert.Null(types.GetByTestPavID(3));
            }
        }

        /// <summary>
        /// Deleting the kit type removes it from lookups and counts. The inspection that used kit 1
        /// drops out of the inspection list, while the inspection without a kit stays.
        /// </summary>
        [Fact]
        public void DeletingATestKitTypeMarksItsInspectionsDeleted()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var employee = TestDatabase.Employee(unitOfWork, TestDatabase.Client(unitOfWork, "ООО Автобаза"), "Кузнецов");
                var doctor = TestDatabase.Doctor(unitOfWork);
                var types = new TypeToolsRepository(unitOfWork);
                var kitType = types.Create(new TypeToolsDTO { Name = "Тест на ПАВ", IsTestPav = true });
                new TestPAVRepository(unitOfWork).Create(new TestPAVDTO { Brand = "Мультитест", ExpirationDate = new DateTime(2027, 1, 1), IdTypeTool = kitType });
                var kept = TestDatabase.Inspection(unitOfWork, employee, doctor);
                TestDatabase.Inspection(unitOfWork, employee, doctor, x => x.IdTestPav = 1);

                types.Delete(kitType);

                Assert.Null(types.GetTypeToolById(kitType));
                Assert.Equal(0, types.GetCount());
                Assert.Equal(kept, new InspectionRepository(unitOfWork).GetAllInspections().Single().Id);
            }
        }

        /// <summary>
        /// CheckingOfExistence reports whether any offset row exists. Update takes no id and
        /// changes the stored row, which is then read back by the id that Create returned.
        /// </summary>
        [Fact]
        public void TimeOffsetIsCreatedUpdatedAndDeleted()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new TimeDiffRepository(unitOfWork);
                Assert.False(repository.CheckingOfExistence(null));

                var id = repository.Create(new TimeDiffDTO { Minute = 180 });

                Assert.True(repository.CheckingOfExistence(null));
                repository.Update(new TimeDiffDTO { Minute = 240, UseSystem = true });
                var stored = repository.GetTimeDiffById(id);
                Assert.Equal(240, stored.Minute);
                Assert.True(stored.UseSystem);

                repository.Delete(id);

                Assert.False(repository.CheckingOfExistence(null));
            }
        }
    }
}
