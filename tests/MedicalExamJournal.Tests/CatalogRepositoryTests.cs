/*
 * Checks the catalog repositories against a database from TestDatabase.Fresh, where keys start at
 * 1 and follow creation order; later calls address rows by those numbers. Filters are expected to
 * ignore case and surrounding spaces. Paged reads take rows to skip, then rows to take. Delete
 * hides a row from by-id lookups and from catalog lists, and it marks inspections that reference
 * the row as deleted. Journals and their additions come from the database's own seed rather than
 * from the test.
 */
using System.Linq;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DomainLayer.Inspection;
using Xunit;

namespace MedicalExamJournal.Tests
{
    public class CatalogRepositoryTests
    {
        [Fact]
        public void ComplaintsCatalogKeepsFiltersAndSoftDeletes()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new CatalogComplaintsRepository(unitOfWork);
                repository.Create(new CatalogComplaintsDTO { Description = "Головная боль" });
                repository.Create(new CatalogComplaintsDTO { Description = "Боль в груди" });
                repository.Create(new CatalogComplaintsDTO { Description = "Слабость" });

                // Key 3 is the third Create on a fresh database.
                repository.Update(new CatalogComplaintsDTO { Id = 3, Description = "Общая слабость" });

                Assert.Equal("Общая слабость", repository.GetCatalogComplaintsById(3).Description);
                // The filter is trimmed and compared without case, so it matches the first two
                // descriptions but not the third, which gives 2.
                Assert.Equal(2, repository.GetCountFiltered(" БОЛЬ "));
                // Skipping 1 of the 2 matches leaves only the second in key order, even with 5
                // allowed.
                Assert.Equal("Боль в груди", repository.GetPartOfDataFiltered(1, 5, "боль").Single().Description);

                repository.Delete(1);

                // A deleted row is not returned flagged; the lookup gives null.
                Assert.Null(repository.GetCatalogComplaintsById(1));
                // GetCatalog lists only live rows, in key order.
                Assert.Equal(new long[] { 2, 3 }, repository.GetCatalog().Select(x => x.Id));
            }
        }

        [Fact]
        public void ConclusionsCatalogFiltersOnNameAndDescription()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new CatalogConclusionsRepository(unitOfWork);
                repository.Create(new CatalogConclusionsDTO { Name = "Допущен", Description = "К рейсу допущен" });
                repository.Create(new CatalogConclusionsDTO { Name = "Не допущен", Description = "Отстранен от рейса" });

                repository.Update(new CatalogConclusionsDTO { Id = 2, Name = "Не допущен", Description = "Отстранен от рейса по состоянию" });

                Assert.Equal("Отстранен от рейса по состоянию", repository.GetCatalogConclusionsById(2).Description);
                // Both names contain the name filter and both descriptions contain the description
                // filter, so both rows are expected.
                var filter = new CatalogConclusionsDTO { Name = "допущен", Description = "рейс" };
                Assert.Equal(2, repository.GetCountFiltered(filter));
                Assert.Equal(2, repository.GetPartOfDataFiltered(0, 5, filter).Count);
                filter.Description = "состоянию";
                // The name filter still fits both rows, but only one description contains the new
                // text, so the two fields must both match, not either one.
                Assert.Equal("Не допущен", repository.GetPartOfDataFiltered(0, 5, filter).Single().Name);

                repository.Delete(1);

                Assert.Null(repository.GetCatalogConclusionsById(1));
                // GetAllCatalogsConclusion leaves out the deleted row.
                Assert.Equal(2, repository.GetAllCatalogsConclusion().Single().Id);
            }
        }

        [Fact]
        public void PAVCatalogKeepsFiltersAndSoftDeletes()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new CatalogPAVRepository(unitOfWork);
                repository.Create(new CatalogPAVDTO { Description = "Морфин" });
                repository.Create(new CatalogPAVDTO { Description = "Амфетамин" });

                repository.Update(new CatalogPAVDTO { Id = 2, Description = "Метамфетамин" });

                Assert.Equal("Метамфетамин", repository.GetCatalogPAVById(2).Description);
                // After the update only one description contains the filter, regardless of case.
                Assert.Equal(1, repository.GetCountFiltered("АМФЕТ"));
                // An empty filter matches every row.
                Assert.Equal(2, repository.GetPartOfDataFiltered(0, 5, "").Count);

                repository.Delete(1);

                Assert.Null(repository.GetCatalogPAVById(1));
                Assert.Equal(2, repository.GetCatalog().Single().Id);
            }
        }

        [Fact]
        public void StandardSignsCatalogKeepsFiltersAndSoftDeletes()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new CatalogStandardSignsRepository(unitOfWork);
                repository.Create(new CatalogStandardSignsDTO { Description = "Запах алкоголя изо рта" });
                repository.Create(new CatalogStandardSignsDTO { Description = "Неустойчивость позы" });

                repository.Update(new CatalogStandardSignsDTO { Id = 2, Description = "Неустойчивость позы, нарушение речи" });

                Assert.Equal("Неустойчивость позы, нарушение речи", repository.GetById(2).Description);
                Assert.Equal(1, repository.GetCountFiltered("речи"));
                // Skipping 1 of 2 rows leaves key 2.
                Assert.Equal(2, repository.GetPartOfDataFiltered(1, 5, "").Single().Id);

                repository.Delete(1);

                Assert.Null(repository.GetById(1));
                // GetAll lists deleted signs too, flagged.
                Assert.True(repository.GetAll().Single(x => x.Id == 1).Deleted);
            }
        }

        [Fact]
        public void DeletingAComplaintConclusionOrSignMarksItsInspectionsDeleted()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                // On a fresh database each catalog row made below gets key 1, which the
                // inspections reference.
                var employee = TestDatabase.Employee(unitOfWork, TestDatabase.Client(unitOfWork, "ООО Автобаза"), "Кузнецов");
                var doctor = TestDatabase.Doctor(unitOfWork);
                new CatalogComplaintsRepository(unitOfWork).Create(new CatalogComplaintsDTO { Description = "Головная боль" });
                new CatalogConclusionsRepository(unitOfWork).Create(new CatalogConclusionsDTO { Name = "Допущен", Description = "К рейсу допущен" });
                new CatalogStandardSignsRepository(unitOfWork).Create(new CatalogStandardSignsDTO { Description = "Запах алкоголя" });
                // This inspection references no catalog row, so it is the only one expected to
                // survive the three deletions.
                var kept = TestDatabase.Inspection(unitOfWork, employee, doctor);
                TestDatabase.Inspection(unitOfWork, employee, doctor, x => x.IdCatalogComplaints = 1);
                TestDatabase.Inspection(unitOfWork, employee, doctor, x => x.IdCatalogConclusions = 1);
                TestDatabase.Inspection(unitOfWork, employee, doctor, x => x.IdCatalogStandardSigns = 1);

                // Each Delete is expected to mark the one inspection that references it as
                // deleted.
                new CatalogComplaintsRepository(unitOfWork).Delete(1);
                new CatalogConclusionsRepository(unitOfWork).Delete(1);
                new CatalogStandardSignsRepository(unitOfWork).Delete(1);

                Assert.Equal(kept, new InspectionRepository(unitOfWork).GetAllInspections().Single().Id);
            }
        }

        [Fact]
        public void JournalsAndTheirAdditionsAreRead()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var journals = new CatalogJournalsRepository(unitOfWork);
                var additions = new CatalogAdditionsRepository(unitOfWork);

                // The test adds no journals, so both come from the database's seed, with keys 1
                // and 2.
                var all = journals.GetAllJournals();
                Assert.Equal(2, all.Count);
                Assert.Equal("Послерейсовый медицинский осмотр", journals.GetJournalByID(2).Description);
                Assert.Null(journals.GetJournalByID(3));
                Assert.Equal(2, additions.GetAll().Count());
                foreach (var journal in all)
                {
                    // Each journal's addition description is expected to contain that journal's
                    // full name.
                    Assert.Contains(journal.NameFull, additions.GetByJournalId(journal.Id).Description);
                }
                Assert.NotEqual(additions.GetByJournalId(1).Id, additions.GetByJournalId(2).Id);
                // A journal key with no addition gives null, not an exception.
                Assert.Null(additions.GetByJournalId(3));
            }
        }
    }
}
