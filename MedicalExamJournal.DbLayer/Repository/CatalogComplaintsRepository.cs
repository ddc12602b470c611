/*
 * Reads and writes CatalogComplaints rows through the shared unit of work and maps them to and
 * from CatalogComplaintsDTO. Reads skip soft-deleted rows. Create, Update and Delete each register
 * their entities and call SaveChanges at once, so every call commits on its own. Delete also
 * soft-deletes every inspection that points at the complaint. GetCountFiltered and
 * GetPartOfDataFiltered use the same case-insensitive filter, so their results line up for paging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.Inspection;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class CatalogComplaintsRepository : RepositoryBase, ICatalogComplaintsRepository
    {
        public CatalogComplaintsRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// The projection keeps Deleted, so the Where after it can still filter out soft-deleted
        /// rows.
        /// </summary>
        public IEnumerable<CatalogComplaintsDTO> GetCatalog()
        {
            return Set<CatalogComplaints>().Select(x => new CatalogComplaintsDTO() { Deleted = x.Deleted, Id = x.Id, Description = x.Description }).Where(x => x.Deleted == false).ToList();
        }

        /// <summary>
        /// Returns null both for an unknown id and for a soft-deleted row.
        /// </summary>
        public CatalogComplaintsDTO GetCatalogComplaintsById(long id)
        {
            var r = Set<CatalogComplaints>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (r == null)
            {
                return null;
            }
            var complaint = new CatalogComplaintsDTO()
            {
                Id = r.Id,
                Description = r.Description,
                Deleted = r.Deleted
            };
            return complaint;
        }

        /// <summary>
        /// Copies Id and Deleted from the DTO as given, so a caller can create a row that is
        /// already marked deleted.
        /// </summary>
        public void Create(CatalogComplaintsDTO _catalogComplaints)
        {
            var catalogComplaints = new CatalogComplaints()
            {
                Id = _catalogComplaints.Id,
                Description = _catalogComplaints.Description,
                Deleted = _catalogComplaints.Deleted
            };
            _unitOfWork.RegisterNew(catalogComplaints);
            _unitOfWork.SaveChanges();
        }

        public void Update(CatalogComplaintsDTO _catalogComplaints)
        {
            // Finds only active rows; an unknown or deleted id does nothing.
            var query = Set<CatalogComplaints>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == _catalogComplaints.Id);
            if (query == null)
            {
                return;
            }
            // The Id is the same value used for the lookup, so the key does not change.
            query.Id = _catalogComplaints.Id;
            query.Description = _catalogComplaints.Description;
            // Setting Deleted to true here soft-deletes the row, but unlike Delete it leaves the
            // linked inspections untouched.
            query.Deleted = _catalogComplaints.Deleted;
            _unitOfWork.RegisterChanged(query);
            _unitOfWork.SaveChanges();
        }

        public void Delete(long id)
        {
            // Only active rows; a missing or already deleted id does nothing.
            var query = Set<CatalogComplaints>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (query == null)
            {
                return;
            }
            query.Deleted = true;
            // All inspections that reference this complaint are loaded and marked deleted. Each
            // one is registered before the single SaveChanges below, so the complaint and its
            // inspections commit together.
            List<Inspection> ins = Set<Inspection>().Where(x => x.IdCatalogComplaints == query.Id).ToList();
            foreach (var q in ins)
            {
                q.Deleted = true;
                _unitOfWork.RegisterChanged(q);
            }

            _unitOfWork.RegisterChanged(query);
            _unitOfWork.SaveChanges();
        }
        /// <summary>
        /// The filter is trimmed and upper-cased, so a search for " pain " counts rows whose
        /// Description contains "PAIN" in any case. An empty filter counts every active row, and a
        /// null filter throws on Trim.
        /// </summary>
        public int GetCountFiltered(string filter)
        {
            var filterUpper = filter.Trim().ToUpper();
            // Because the static type is IEnumerable, the following Where runs in memory over the
            // loaded active rows rather than in the query.
            IEnumerable<CatalogComplaints> r = Set<CatalogComplaints>().Where(x => x.Deleted == false);
            var q = r.Where(x => x.Description.ToUpper().Contains(filterUpper));

            var count = q.Count();

            return count;
        }

        /// <summary>
        /// Uses the same filter as GetCountFiltered. Because the ordered sequence is held as an
        /// IEnumerable, the filter and the paging run in memory.
        /// </summary>
        public List<CatalogComplaintsDTO> GetPartOfDataFiltered(int skip, int limit, string filter)
        {
            var filterUpper = filter.Trim().ToUpper();
            // Ordering by Id gives each page a stable position, so skip 20 and limit 10 return the
            // 21st to 30th matching rows.
            IEnumerable<CatalogComplaints> orderedContext = Set<CatalogComplaints>().OrderBy(c => c.Id);

            var query = orderedContext
                    .Where(x => !x.Deleted)
                    .Where(
                    x =>
                        x.Description.ToUpper().Contains(filterUpper)
                    )
                    .Skip(skip)
                    .Take(limit);

            // Deleted is not copied and keeps its default of false, which matches here because
            // deleted rows were filtered out.
            var res = query.Select(x => new CatalogComplaintsDTO()
            {
                Id = x.Id,
                Description = x.Description
            });
            return res.ToList();
        }
    }
}
