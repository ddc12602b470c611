/*
 * Tests InspectionRepository on inspections made by TestDatabase.Inspection, whose defaults the
 * change callback edits before saving. Readings go into numbered fields, and the report joins them
 * in order. IsNormal is derived from the newest readings, the employee's norms, complaints and the
 * substance test. Some reads use a second UnitOfWork opened while the writing one is still open,
 * so the created rows must already be saved. Filtered counts must agree with filtered pages, and
 * deleted inspections must drop out of every read.
 */
using System;
using System.Linq;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.HomePage;
using MedicalExamJournal.DomainLayer.Inspection;
using MedicalExamJournal.DomainLayer.Tools;
using Xunit;

namespace MedicalExamJournal.Tests
{
    public class InspectionRepositoryTests
    {
        [Fact]
        public void CreatedInspectionReadsBackWithItsReport()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var client = TestDatabase.Client(unitOfWork, "ООО Автобаза");
                var employee = TestDatabase.Employee(unitOfWork, client, "Кузнецов");
                var doctor = TestDatabase.Doctor(unitOfWork);
                // A second reading set is added so the report must join two readings.
                var id = TestDatabase.Inspection(unitOfWork, employee, doctor, x => { x.pulse2 = 78; x.pressureUpper2 = 130; x.pressureLower2 = 88; });

                InspectionDTO inspection;
                using (var reading = new UnitOfWork())
                {
                    inspection = new InspectionRepository(reading).GetInspectionById((int)id);
                }

                Assert.Equal(client, inspection.IdClientOrganization);
                var report = inspection.ReportInfo;
                Assert.Equal("Кузнецов Иван Петрович", report.DriverName);
                Assert.Equal("Кузнецов И. П.", report.DriverNameShort);
                Assert.Equal("Смирнова Анна Сергеевна", report.Doctor);
                Assert.Equal("Смирнова А. С.", report.DoctorShort);
                Assert.Equal("ООО Автобаза", report.Organization);
                Assert.Equal("Предрейсовый медицинский осмотр", report.JournalName);
                Assert.Equal("Завершен", report.IsCompleted);
                // The first pulse is the helper's default and the second comes from the change,
                // joined with "; "; PressureLastString keeps only the newest pair.
                Assert.Equal("75; 78", report.PulseString);
                Assert.Equal("125/85; 130/88", report.PressureString);
                Assert.Equal("130/88", report.PressureLastString);
                Assert.Equal("120/80", report.EmployeeNormalPressure);
                // No complaint was referenced, so the report gives its text for none.
                Assert.Equal("отсутствуют", report.Complaints);
                Assert.True(report.IsNormal);
                Assert.Equal("В норме", report.Conclusion);
            }
        }

        [Fact]
        public void VerdictFollowsTheReadingsAgainstTheEmployeesNorms()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var employee = TestDatabase.Employee(unitOfWork, TestDatabase.Client(unitOfWork, "ООО Автобаза"), "Кузнецов");
                var doctor = TestDatabase.Doctor(unitOfWork);
                new CatalogComplaintsRepository(unitOfWork).Create(new CatalogComplaintsDTO { Description = "Головная боль" });
                // The substance test needs a tool type flagged IsTestPav; the test made just after
                // gets key 1, which a later case references.
                var typeTool = new TypeToolsRepository(unitOfWork).Create(new TypeToolsDTO { Name = "Тест на ПАВ", IsTestPav = true });
                new TestPAVRepository(unitOfWork).Create(new TestPAVDTO { Brand = "Мультитест", ExpirationDate = new DateTime(2027, 1, 1), IdTypeTool = typeTool });
                var repository = new InspectionRepository(unitOfWork);
                // Each call makes a new inspection from the defaults plus one change, then reads
                // back only its verdict.
                Func<Action<InspectionDTO>, bool> isNormal = change =>
                    repository.GetInspectionById((int)TestDatabase.Inspection(unitOfWork, employee, doctor, change)).ReportInfo.IsNormal;

                // The helper's defaults alone must give a normal verdict.
                Assert.True(isNormal(x => { }));
                Assert.False(isNormal(x => x.alcohol1 = 0.17));
                // Only the newest alcohol reading counts.
                Assert.True(isNormal(x => { x.alcohol1 = 0.3; x.alcohol3 = 0.1; }));
                // Temperatures both above and below the default reading are expected to fail.
                Assert.False(isNormal(x => x.temperature1 = 37.2));
                Assert.False(isNormal(x => x.temperature1 = 36.0));
                Assert.False(isNormal(x => x.pulse1 = 91));
                // A pulse of 90 passes and 91 fails, so 90 is the highest accepted value.
                Assert.True(isNormal(x => x.pulse1 = 90));
                // Pressure fails on either side: the upper value when it is too high, the lower
                // value when it is too low.
                Assert.False(isNormal(x => x.pressureUpper1 = 141));
                Assert.False(isNormal(x => x.pressureLower1 = 59));
                // Any referenced complaint or substance test makes the verdict abnormal, whatever
                // the readings.
                Assert.False(isNormal(x => x.IdCatalogComplaints = 1));
                Assert.False(isNormal(x => x.IdTestPav = 1));
                // Missing readings count as abnormal rather than being skipped.
                Assert.False(isNormal(x => x.pulse1 = null));
                Assert.False(isNormal(x => { x.pressureUpper1 = null; x.pressureLower1 = null; }));
            }
        }

        [Fact]
        public void FilteredCountAgreesWithTheFilteredPages()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var employee = TestDatabase.Employee(unitOfWork, TestDatabase.Client(unitOfWork, "ООО Автобаза"), "Кузнецов");
                var doctor = TestDatabase.Doctor(unitOfWork);
                TestDatabase.Inspection(unitOfWork, employee, doctor);
                // A later date than the helper's default makes this inspection come first, so
                // pages are newest first.
                TestDatabase.Inspection(unitOfWork, employee, doctor, x => x.InspectionDate = new DateTime(2026, 3, 6, 7, 0, 0));
                // Journal 2 is filtered out by the journal name below.
                TestDatabase.Inspection(unitOfWork, employee, doctor, x => x.IdCatalogJournals = 2);
                // The unfinished inspection is filtered out by the completion text below.
                TestDatabase.Inspection(unitOfWork, employee, doctor, x => x.IsCompleted = 0);
                // A new unit of work reads the journals along with the inspections.
                using (var reading = new UnitOfWork())
                {
                    var repository = new InspectionRepository(reading);
                    // The journal name has spaces around it and is lower case, so the match is
                    // expected to trim and ignore case.
                    var filter = new InspectionDTO { JournalName = " предрейсовый медицинский осмотр ", isCompletedVisible = "Завершен" };
                    filter.ReportInfo.Organization = "автобаза";

                    // Of the four inspections, only the default one and the later-dated one pass
                    // all three filters.
                    Assert.Equal(2, repository.GetCountFiltered(filter));
                    var firstPage = repository.GetPartOfDataFiltered(0, 1, filter).Single();
                    // Skipping 1 and taking 1 gives the second page, the older of the two matches.
                    var secondPage = repository.GetPartOfDataFiltered(1, 1, filter).Single();
                    Assert.Equal(new DateTime(2026, 3, 6, 7, 0, 0), firstPage.InspectionDate);
                    Assert.Equal(new DateTime(2026, 3, 5, 7, 30, 0), secondPage.InspectionDate);

                    filter.AllFlag = true;
                    filter.JournalFlag = true;
                    filter.DateFilter = "05.03.2026";
                    Assert.Equal(3, repository.GetCountFiltered(filter));
                    // With the flags and date set, the count and a large enough page must still
                    // agree, now at 3 of 4.
                    Assert.Equal(3, repository.GetPartOfDataFiltered(0, 10, filter).Count());
                }
            }
        }

        [Fact]
        public void DeletedInspectionIsHidden()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var employee = TestDatabase.Employee(unitOfWork, TestDatabase.Client(unitOfWork, "ООО Автобаза"), "Кузнецов");
                var doctor = TestDatabase.Doctor(unitOfWork);
                var kept = TestDatabase.Inspection(unitOfWork, employee, doctor);
                var deleted = TestDatabase.Inspection(unitOfWork, employee, doctor);
                var repository = new InspectionRepository(unitOfWork);

                repository.Delete(deleted);
                // A deleted inspection is neither deleted again nor updated.
                repository.Delete(deleted);
                // Update on a deleted key is expected to change nothing.
                repository.Update(new InspectionDTO { Id = deleted, IdEmployees = employee, IdUsers = doctor, IdCatalogJournals = 1 });

                Assert.Null(repository.GetInspectionById((int)deleted));
                // GetCount leaves out the deleted inspection, as both listings do.
                Assert.Equal(1, repository.GetCount());
                Assert.Equal(kept, repository.GetAllInspections().Single().Id);
                Assert.Equal(kept, repository.GetPartOfData(0, 10).Single().Id);
            }
        }
    }
}
