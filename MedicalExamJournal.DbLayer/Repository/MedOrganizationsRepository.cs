/*
 * Reads and writes MainOrganization rows, copying them field by field to and from
 * MedOrganizationsDTO and saving each write through the shared unit of work. Rows are
 * soft-deleted: reads skip rows whose Deleted flag is set, and Delete only sets that flag. Create
 * and Update keep at most one row flagged Default by first calling SwapDefault, which clears the
 * flag on all other non-deleted rows, before they save their own row. GetCount with GetPartOfData,
 * and GetCountFiltered with GetPartOfDataFiltered, are meant to be used in pairs for paging, since
 * each pair filters the same rows.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.MedOrganizations;
using System.Collections.Generic;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class MedOrganizationsRepository : RepositoryBase, IMedOrganizationsRepository
    {
        public MedOrganizationsRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Returns every non-deleted organization with all its fields, unordered and unpaged.
        /// </summary>
        public List<MedOrganizationsDTO> GetAllMedOrganizations()
        {
            var result =
                Set<MainOrganization>()
                .Where(x => x.Deleted == false)
                .ToList();

            var resultDTO = result
                .Select(t => new MedOrganizationsDTO()
                {
                    Id = t.Id,
                    Name = t.Name,
                    Adress = t.Adress,
                    Phone1 = t.Phone1,
                    Phone2 = t.Phone2,
                    Phone3 = t.Phone3,
                    ContactPerson1 = t.ContactPerson1,
                    ContactPerson2 = t.ContactPerson2,
                    ContactPerson3 = t.ContactPerson3,
                    Email1 = t.Email1,
                    Email2 = t.Email2,
                    Email3 = t.Email3,
                    Deleted = t.Deleted,
                    Default = t.Default,
                    HeadName = t.HeadName
                })
                .Where(t => t.Deleted == false)
                .ToList();

            return resultDTO;
        }

        /// <summary>
        /// Returns null when the id is unknown or the row is soft-deleted, so a deleted row cannot
        /// be fetched by id.
        /// </summary>
        public MedOrganizationsDTO GetMedOrganizataionById(long id)
        {
            var result = Set<MainOrganization>()
                .Where(t => t.Deleted == false)
                .FirstOrDefault(x => x.Id == id);
            if(result == null)
            {
                return null;
            }

            var resultDTO = new MedOrganizationsDTO()
            {
                Id = result.Id,
                Name = result.Name,
                Adress = result.Adress,
                Phone1 = result.Phone1,
                Phone2 = result.Phone2,
                Phone3 = result.Phone3,
                ContactPerson1 = result.ContactPerson1,
                ContactPerson2 = result.ContactPerson2,
                ContactPerson3 = result.ContactPerson3,
                Email1 = result.Email1,
                Email2 = result.Email2,
                Email3 = result.Email3,
                Deleted = result.Deleted,
                Default = result.Default,
                HeadName = result.HeadName
            };

            return resultDTO;
        }

        /// <summary>
        /// Clears Default on every non-deleted row that has it set, whatever the id argument is.
        /// The change is saved row by row, so the store may briefly have no default row before the
        /// caller saves the new one.
        /// </summary>
        public void SwapDefault(long id)
        {
            var resultList = Set<MainOrganization>()
                .Where(t => t.Deleted == false)
                .Where(x => x.Default == true)
                .ToList();
            foreach(var item in resultList)
            {
                item.Default = false;
                // SaveChanges is called once per cleared row. With two flagged rows, that means
                // two separate saves.
                _unitOfWork.RegisterChanged(item);
                _unitOfWork.SaveChanges();
            }
        }

        public long Create (MedOrganizationsDTO medOrganizationsDTO)
        {
            var newMedOrganization = new MainOrganization();
            newMedOrganization.Name = medOrganizationsDTO.Name;
            newMedOrganization.Adress = medOrganizationsDTO.Adress;
            newMedOrganization.Phone1 = medOrganizationsDTO.Phone1;
            newMedOrganization.Phone2 = medOrganizationsDTO.Phone2;
            newMedOrganization.Phone3 = medOrganizationsDTO.Phone3;
            newMedOrganization.ContactPerson1 = medOrganizationsDTO.ContactPerson1;
            newMedOrganization.ContactPerson2 = medOrganizationsDTO.ContactPerson2;
            newMedOrganization.ContactPerson3 = medOrganizationsDTO.ContactPerson3;
            newMedOrganization.Email1 = medOrganizationsDTO.Email1;
            newMedOrganization.Email2 = medOrganizationsDTO.Email2;
            newMedOrganization.Email3 = medOrganizationsDTO.Email3;
            // The old default is cleared and saved before the new row is registered. The new row
            // is therefore not in the set SwapDefault clears, and ends up the only default.
            if (medOrganizationsDTO.Default)
            {
                SwapDefault(medOrganizationsDTO.Id);
                newMedOrganization.Default = medOrganizationsDTO.Default;
            }
            else
            {
                newMedOrganization.Default = false;
            }
            newMedOrganization.HeadName = medOrganizationsDTO.HeadName;
            _unitOfWork.RegisterNew(newMedOrganization);
            _unitOfWork.SaveChanges();

            // Id is read only after SaveChanges, once the row has been written.
            return newMedOrganization.Id;
        }

        public void Update (MedOrganizationsDTO editedMedOrganizationsDTO)
        {
            // An unknown or already soft-deleted id does nothing.
            var resultChanged = Set<MainOrganization>()
                .Where(t => t.Deleted == false)
                .FirstOrDefault(x => x.Id == editedMedOrganizationsDTO.Id);
            if (resultChanged == null)
            {
                return;
            }

            resultChanged.Name = editedMedOrganizationsDTO.Name;
            resultChanged.Adress = editedMedOrganizationsDTO.Adress;
            resultChanged.Phone1 = editedMedOrganizationsDTO.Phone1;
            resultChanged.Phone2 = editedMedOrganizationsDTO.Phone2;
            resultChanged.Phone3 = editedMedOrganizationsDTO.Phone3;
            resultChanged.ContactPerson1 = editedMedOrganizationsDTO.ContactPerson1;
            resultChanged.ContactPerson2 = editedMedOrganizationsDTO.ContactPerson2;
            resultChanged.ContactPerson3 = editedMedOrganizationsDTO.ContactPerson3;
            resultChanged.Email1 = editedMedOrganizationsDTO.Email1;
            resultChanged.Email2 = editedMedOrganizationsDTO.Email2;
            resultChanged.Email3 = editedMedOrganizationsDTO.Email3;
            // SwapDefault also clears the edited row if it was already default and saves that
            // change. The flag is then set again here and written by the final SaveChanges.
            if (editedMedOrganizationsDTO.Default)
            {
                SwapDefault(editedMedOrganizationsDTO.Id);
                resultChanged.Default = editedMedOrganizationsDTO.Default;
            }
            else
            {
                resultChanged.Default = false;
            }
            // Deleted is copied from the DTO, so Update can also soft-delete a row. Rows already
            // deleted are filtered out above, so Update cannot restore them.
            resultChanged.Deleted = editedMedOrganizationsDTO.Deleted;
            resultChanged.HeadName = editedMedOrganizationsDTO.HeadName;
            _unitOfWork.RegisterChanged(resultChanged);
            _unitOfWork.SaveChanges();
        }

        public void Delete (long id)
        {
            // An id that is missing or already deleted does nothing.
            var resultDel = Set<MainOrganization>()
                .Where(t => t.Deleted == false)
                .FirstOrDefault(x => x.Id == id);
            if (resultDel == null)
            {
                return;
            }
            // The row is kept and only flagged, so its id stays valid in the table but every read
            // method here skips it.
            resultDel.Deleted = true;
            _unitOfWork.RegisterChanged(resultDel);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Counts the non-deleted rows, the ones GetPartOfData pages through.
        /// </summary>
        public int GetCount ()
        {
            return Set<MainOrganization>().Count(x => x.Deleted == false);
        }

        /// <summary>
        /// Pages are taken in Id order after dropping deleted rows. For example, skip 20 and limit
        /// 10 gives the 21st to 30th non-deleted rows by Id. The DTO's Deleted field is not set
        /// here.
        /// </summary>
        public IEnumerable<MedOrganizationsDTO> GetPartOfData (int skip, int limit)
        {
            var result = Set<MainOrganization>().Where(x => x.Deleted == false)
                .OrderBy(c => c.Id)
                .Where(x => x.Deleted == false)
                .Skip(skip).Take(limit);
            var resultDTO = result.Select(x => new MedOrganizationsDTO()
            {
                Id = x.Id,
                Name = x.Name,
                Adress = x.Adress,
                Phone1 = x.Phone1,
                Phone2 = x.Phone2,
                Phone3 = x.Phone3,
                ContactPerson1 = x.ContactPerson1,
                ContactPerson2 = x.ContactPerson2,
                ContactPerson3 = x.ContactPerson3,
                Email1 = x.Email1,
                Email2 = x.Email2,
                Email3 = x.Email3,
                Default = x.Default,
                HeadName = x.HeadName
            }).ToList();
            return resultDTO;
        }

        /// <summary>
        /// The filter is trimmed and upper-cased, and Name is upper-cased too, so the match ignores
        /// case. For example, " clin " becomes "CLIN" and matches a Name such as "City Clinic". A
        /// null filter throws at Trim.
        /// </summary>
        public int GetCountFiltered (string filter)
        {
            var filterUpper = filter.Trim().ToUpper();
            // Typing the query as IEnumerable makes the Name filter and Count run in memory over
            // all non-deleted rows, not in the store.
            IEnumerable<MainOrganization> result = Set<MainOrganization>()
                .Where(x => x.Deleted == false);
            var resultFiltered = result.Where(x => x.Name.ToUpper().Contains(filterUpper));
            var count = resultFiltered.Count();
            return count;
        }

        /// <summary>
        /// Uses the same trim, upper-case and Contains rule as GetCountFiltered, so the counts and
        /// pages agree. Skip and limit apply after filtering, for example skip 0 and limit 5 gives
        /// the first five matches by Id.
        /// </summary>
        public List<MedOrganizationsDTO> GetPartOfDataFiltered (int skip, int limit, string filter)
        {
            var filterUpper = filter.Trim().ToUpper();
            // Because the ordered query is held as IEnumerable, the whole table is enumerated in
            // Id order. Filtering, Skip and Take then run in memory.
            IEnumerable<MainOrganization> result = Set<MainOrganization>().OrderBy(c => c.Id);
            var resultFiltered = result
                .Where(x => x.Deleted == false)
                .Where(x => x.Name.ToUpper().Contains(filterUpper));
            var resultCuted = resultFiltered
                .Skip(skip)
                .Take(limit);
            var resultDTO = resultCuted.Select(x => new MedOrganizationsDTO()
            {
                Id = x.Id,
                Name = x.Name,
                Adress = x.Adress,
                Phone1 = x.Phone1,
                Phone2 = x.Phone2,
                Phone3 = x.Phone3,
                ContactPerson1 = x.ContactPerson1,
                ContactPerson2 = x.ContactPerson2,
                ContactPerson3 = x.ContactPerson3,
                Email1 = x.Email1,
                Email2 = x.Email2,
                Email3 = x.Email3,
                Default = x.Default,
                HeadName = x.HeadName
            }).ToList();

            return resultDTO;
        }

        /// <summary>
        /// Returns null when no non-deleted row is flagged. If several are flagged, FirstOrDefault
        /// takes whichever comes first, since no order is applied.
        /// </summary>
        public MedOrganizationsDTO GetDefaultMedOrganization()
        {
            var result = Set<MainOrganization>()
                .Where(t => t.Deleted == false)
                .FirstOrDefault(x => x.Default == true);
            if(result == null)
            {
                return null;
            }

            var resultDTO = new MedOrganizationsDTO()
            {
                Id = result.Id,
                Name = result.Name,
                Adress = result.Adress,
                Phone1 = result.Phone1,
                Phone2 = result.Phone2,
                Phone3 = result.Phone3,
                ContactPerson1 = result.ContactPerson1,
                ContactPerson2 = result.ContactPerson2,
                ContactPerson3 = result.ContactPerson3,
                Email1 = result.Email1,
                Email2 = result.Email2,
                Email3 = result.Email3,
                Deleted = result.Deleted,
                Default = result.Default,
                HeadName = result.HeadName
            };

            return resultDTO;
        }
    }
}
