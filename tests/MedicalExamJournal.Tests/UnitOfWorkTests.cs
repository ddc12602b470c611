/*
 * Checks how the unit of work handles saves that fail and changes that are discarded. Entities are
 * registered directly, and the effect is observed through a catalog repository sharing the same
 * unit of work.
 */
using System;
using System.Linq;
using MedicalExamJournal.DbLayer;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DomainLayer.Inspection;
using Xunit;

namespace MedicalExamJournal.Tests
{
    public class UnitOfWorkTests
    {
        [Fact]
        public void FailedSaveIsRolledBackSoTheNextSaveSucceeds()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new CatalogPAVRepository(unitOfWork);
                unitOfWork.RegisterNew(new CatalogPAV { Description = "Морфин" });
                // No row has this key, so the update touches nothing and the save fails.
                unitOfWork.RegisterChanged(new CatalogPAV { Id = 99, Description = "Кокаин" });

                // SaveChanges throws because of the unmatched update. The next Create stores only
                // its own row, so the entity registered as new earlier was discarded with the
                // failed batch and no longer blocks later saves.
                Assert.Throws<ApplicationException>(() => repository.SaveChanges());

                repository.Create(new CatalogPAVDTO { Description = "Амфетамин" });
                Assert.Equal(new[] { "Амфетамин" }, repository.GetCatalog().Select(x => x.Description));
            }
        }

        [Fact]
        public void RollbackChangesDropsARegisteredChange()
        {
            using (var unitOfWork = TestDatabase.Fresh())
            {
                var repository = new CatalogPAVRepository(unitOfWork);
                repository.Create(new CatalogPAVDTO { Description = "Морфин" });
                var stored = repository.Set<CatalogPAV>().Single();
                stored.Description = "Кокаин";
                unitOfWork.RegisterChanged(stored);

                // RollbackChanges runs before the next Create saves. Afterwards the tracked
                // entity's edited description is back to its stored value in memory, and the
                // stored row still has the original value.
                repository.RollbackChanges();
                repository.Create(new CatalogPAVDTO { Description = "Амфетамин" });

                Assert.Equal("Морфин", stored.Description);
                Assert.Equal("Морфин", repository.GetCatalogPAVById(stored.Id).Description);
            }
        }
    }
}
