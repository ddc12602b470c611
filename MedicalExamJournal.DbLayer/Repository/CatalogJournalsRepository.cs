/*
 * Reads journal catalog rows and turns them into CatalogJournalsDTO objects. The list method
 * returns every row, including ones flagged Deleted, and fills only Id and NameFull. The by-id
 * lookup fills Id, Description and Deleted instead.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.HomePage;
using System.Collections.Generic;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class CatalogJournalsRepository : RepositoryBase, ICatalogJournalsRepository
    {
        public CatalogJournalsRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {

        }

        public List<CatalogJournalsDTO> GetAllJournals()
        {
            var result = Set<CatalogJournals>().ToList();
            // The full table is loaded by ToList before mapping, so the projection runs in memory.
            // Description is copied into NameFull, not into Description.
            var resultDTO = result.Select(x => new CatalogJournalsDTO()
            {
                Id = x.Id,
                NameFull = x.Description
            }).ToList();

            return resultDTO;
        }

        public CatalogJournalsDTO GetJournalByID(long _id)
        {
            var result = Set<CatalogJournals>()
                .Where(x => x.Id == _id)
                .FirstOrDefault();

            // An unknown id gives null rather than an exception, so callers must check the result.
            if (result != null)
            {
                var resultDTO = new CatalogJournalsDTO()
                {
                    Deleted = result.Deleted,
                    Description = result.Description,
                    Id = result.Id
                };
                return resultDTO;
            }
            else
            {
                return null;
            }
        }
    }
}
