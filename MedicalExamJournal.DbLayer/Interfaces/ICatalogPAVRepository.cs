/*
 * Contract for the PAV catalog: listing, lookup by Id, create, update and delete, plus a count and
 * a page of rows matching a filter string.
 */
using MedicalExamJournal.DomainLayer.Inspection;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ICatalogPAVRepository
    {
        IEnumerable<CatalogPAVDTO> GetCatalog();
        CatalogPAVDTO GetCatalogPAVById(long id);
        void Create(CatalogPAVDTO catalogPAV);
        void Update(CatalogPAVDTO catalogPAV);
        void Delete(long id);
        int GetCountFiltered(string filter);
        List<CatalogPAVDTO> GetPartOfDataFiltered(int skip, int limit, string filter);
    }
}
