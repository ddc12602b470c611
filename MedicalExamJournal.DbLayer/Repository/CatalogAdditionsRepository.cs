/*
 * Reads CatalogAdditions rows through the shared unit of work and maps them to
 * CatalogAdditionsDTO. It can also find the first addition whose description contains a given
 * journal's description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.Inspection;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class CatalogAdditionsRepository : RepositoryBase, ICatalogAdditionsRepository
    {
        public CatalogAdditionsRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }
        /// <summary>
        /// Returns every row, deleted ones included, because no Deleted filter is applied.
        /// </summary>
        public IEnumerable<CatalogAdditionsDTO> GetAll()
        {
            var r = Set<CatalogAdditions>().Select(x => new CatalogAdditionsDTO() { Deleted = x.Deleted, Id = x.Id, Description = x.Description }).ToList();
            return r;
        }
        /// <summary>
        /// Loads the journal by id, then returns the first addition whose Description contains the
        /// journal's Description. For example, journal "A" matches addition "A, B". Deleted
        /// additions are not excluded.
        /// </summary>
        public CatalogAdditionsDTO GetByJournalId(long journalId)
        {
            var journal = Set<CatalogJournals>().Where(x => x.Id == journalId).FirstOrDefault();
            if (journal != null)
            {
                var query = Set<CatalogAdditions>()
                    .Where(x => x.Description.Contains(journal.Description))
                    .Select(
                y => new CatalogAdditionsDTO()
                {
                    Id = y.Id,
                    Description = y.Description,
                    Deleted = y.Deleted
                }
                    ).FirstOrDefault();
                return query;
            }
            // Reached when no journal has the given id.
            return null;
        }
    }
}
