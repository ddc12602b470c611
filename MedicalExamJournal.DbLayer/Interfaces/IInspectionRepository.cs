/*
 * Contract for inspections: full list, lookup by Id, unfiltered and DTO-filtered count/page pairs
 * for paged views, and create, which returns a long Id, plus update and delete by Id.
 */
using MedicalExamJournal.DomainLayer.HomePage;
using System.Collections.Generic;


namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IInspectionRepository
    {
        List<InspectionDTO> GetAllInspections();
        InspectionDTO GetInspectionById(int id);
        IEnumerable<InspectionDTO> GetPartOfData(int skip, int limit);
        int GetCount();
        int GetCountFiltered(InspectionDTO inspectionDTO);
        IEnumerable<InspectionDTO> GetPartOfDataFiltered(int skip, int limit, InspectionDTO inspectionDTO);
        long Create(InspectionDTO inspection);
        void Update(InspectionDTO inspection);
        void Delete(long Id);
    }

}
