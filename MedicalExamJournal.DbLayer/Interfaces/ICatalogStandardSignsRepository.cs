/*
 * Contract for the standard signs catalog: full listing, lookup by Id, create, update and delete,
 * plus a count and a skip/limit page of rows matching a filter string.
 */
using MedicalExamJournal.DomainLayer.Inspection;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ICatalogStandardSignsRepository
    {
        IEnumerable<CatalogStandardSignsDTO> GetAll();
        CatalogStandardSignsDTO GetById(long Id);
        void Create(CatalogStandardSignsDTO catalogStandardSigns);
        void Update(CatalogStandardSignsDTO catalogStandardSigns);
        void Delete(long Id);
        int GetCountFiltered(string filter);
        List<CatalogStandardSignsDTO> GetPartOfDataFiltered(int skip, int limit, string filter);
    }
}
