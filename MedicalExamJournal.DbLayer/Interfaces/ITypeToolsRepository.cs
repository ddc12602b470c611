/*
 * Contract for tool types: full list, lookup by Id, create returning a long Id, update, delete,
 * and unfiltered and filtered count/page pairs. It also offers PAV-specific queries.
 */
using MedicalExamJournal.DomainLayer.Tools;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ITypeToolsRepository
    {
        List<TypeToolsDTO> GetAllTypeTools();
        TypeToolsDTO GetTypeToolById(long id);
        long Create(TypeToolsDTO typeToolsDTO);
        /// <summary>
        /// Update receives the target Id as its own argument, next to the edited DTO.
        /// </summary>
        void Update(TypeToolsDTO editedTypeToolsDTO, long Id);
        void Delete(long id);
        int GetCount();
        IEnumerable<TypeToolsDTO> GetPartOfData(int skip, int limit);
        int GetCountFiltered(string filter);
        List<TypeToolsDTO> GetPartOfDataFiltered(int skip, int limit, string filter);
        IEnumerable<TypeToolsDTO> GetPavTypeTools();
        /// <summary>
        /// Finds a tool type from a TestPav Id rather than from its own Id.
        /// </summary>
        TypeToolsDTO GetByTestPavID(long testPAVId);
    }
}
