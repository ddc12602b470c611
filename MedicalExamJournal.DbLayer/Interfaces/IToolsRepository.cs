/*
 * Contract for tools: lookup by Id, create, update, delete, unfiltered count/page, and filtered
 * count/page.
 */
using MedicalExamJournal.DomainLayer.Tools;
using System.Collections.Generic;


namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IToolsRepository
    {
        ToolsDTO GetToolById(long id);
        void Create(ToolsDTO toolsDTO);
        void Update(ToolsDTO editToolsDTO);
        int GetCount();
        IEnumerable<ToolsDTO> GetPartOfData(int skip, int limit);
        void Delete(long id);
        /// <summary>
        /// Filtering takes both a text string and a ToolsDTO; the paged call takes the same pair.
        /// </summary>
        int GetCountFiltered(string filter, ToolsDTO tool);
        List<ToolsDTO> GetPartOfDataFiltered(int skip, int limit, string filter, ToolsDTO tool);
    }
}
