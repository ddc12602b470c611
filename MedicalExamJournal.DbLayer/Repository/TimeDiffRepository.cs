/*
 * Keeps a single time-offset record. Reads, updates and the existence check all work on the first
 * TimeDiff row in the table, and only Delete looks a row up by id. Update needs a row to exist,
 * and CheckingOfExistence reports whether one does.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.TimeDif;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class TimeDiffRepository : RepositoryBase, ITimeDiffRepository
    {
        public TimeDiffRepository(IUnitOfWork unitOfWork) : base(unitOfWork)
        { }

        public TimeDiffDTO GetTimeDiffById(long id)
        {
            // The id argument does not narrow the lookup. The first row comes back, or null when
            // the table is empty.
            TimeDiff _timeDiff = Set<TimeDiff>().FirstOrDefault();
            if (_timeDiff == null)
                return null;
            return new TimeDiffDTO
            {
                Id = _timeDiff.Id,
                Minute = _timeDiff.Minute,
                UseSystem = _timeDiff.UseSystem,
            };
        }

        public long Create(TimeDiffDTO _timeDiffDTO)
        {

            TimeDiff _timeDiff = new TimeDiff();
            _timeDiff.Id = _timeDiffDTO.Id;
            _timeDiff.Minute = _timeDiffDTO.Minute;
            _timeDiff.UseSystem = _timeDiffDTO.UseSystem;
            _unitOfWork.RegisterNew<TimeDiff>(_timeDiff);
            _unitOfWork.SaveChanges();
            // Returns the entity's Id as it reads after SaveChanges.
            return _timeDiff.Id;
        }

        public void Update(TimeDiffDTO _timeDiffDTO)
        {
            // Takes the first row. If the table is empty, _timeDiff is null and the next
            // assignment throws. Id is left as stored.
            TimeDiff _timeDiff = Set<TimeDiff>().FirstOrDefault();
            _timeDiff.Minute = _timeDiffDTO.Minute;
            _timeDiff.UseSystem = _timeDiffDTO.UseSystem;
            _unitOfWork.RegisterChanged<TimeDiff>(_timeDiff);
            _unitOfWork.SaveChanges();
        }

        public void Delete(long id)
        {
            TimeDiff _timeDiff = Set<TimeDiff>().FirstOrDefault(x => x.Id == id);
            // Here the row is handed to RegisterDeleted instead of being flagged, as the Tools and
            // TestPav repositories do.
            _unitOfWork.RegisterDeleted<TimeDiff>(_timeDiff);
            _unitOfWork.SaveChanges();
        }
        public bool CheckingOfExistence(TimeDiffDTO _timeDiff)
        {
            bool findelement = false;
            // The argument is not consulted. The result is true exactly when the table holds at
            // least one row.
            TimeDiff _timeDiffinDB = Set<TimeDiff>().FirstOrDefault();
            if (_timeDiffinDB != null)
            {
                findelement = true;
            }
            else
            {
                findelement = false;
            }
            return findelement;
        }
    }
}
