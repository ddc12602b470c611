/*
 * Contract for PAV test records: lookup by Id, create, update, delete, plus unfiltered count/page
 * and count/page filtered by a TestPAVDTO.
 */
using MedicalExamJournal.DomainLayer.Tools;
using System.Collections.Generic;


namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ITestPAVRepository
    {
        TestPAVDTO GetTestPAVById(long id);
        void Create(TestPAVDTO testPAVDTO);
        void Update(TestPAVDTO editTestPAVDTO);
        void Delete(long id);
        int GetCount();
        IEnumerable<TestPAVDTO> GetPartOfData(int skip, int limit);
        int GetCountFiltered(TestPAVDTO testPAV);
        List<TestPAVDTO> GetPartOfDataFiltered(int skip, int limit, TestPAVDTO testPAV);
    }
}
