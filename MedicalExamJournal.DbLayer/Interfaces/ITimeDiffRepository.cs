/*
 * Contract for time offset records: lookup by Id, create returning a long Id, update, delete, and
 * a bool existence check for a given DTO.
 */
using MedicalExamJournal.DomainLayer.ConfigObject;
using MedicalExamJournal.DomainLayer.TimeDif;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ITimeDiffRepository
    {
        TimeDiffDTO GetTimeDiffById(long id);
        long Create(TimeDiffDTO timeDiff);
        void Update(TimeDiffDTO editTimeDiff);
        void Delete(long id);
        bool CheckingOfExistence(TimeDiffDTO timeDiff);
    }
}
