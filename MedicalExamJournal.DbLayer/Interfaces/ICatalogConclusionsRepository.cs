/*
 * Contract for the conclusions catalog: full list, lookup by Id, create, update and delete, plus a
 * filtered count and a filtered page.
 */
using MedicalExamJournal.DomainLayer.Inspection;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ICatalogConclusionsRepository
    {
        List<CatalogConclusionsDTO> GetAllCatalogsConclusion();
        CatalogConclusionsDTO GetCatalogConclusionsById(long id);
        void Create(CatalogConclusionsDTO catalogConclusions);
        void Update(CatalogConclusionsDTO catalogConclusions);
        void Delete(long id);
        /// <summary>
        /// Here the filter is a whole conclusions DTO, not a string as in the other catalog
        /// repositories.
        /// </summary>
        int GetCountFiltered(CatalogConclusionsDTO catalogConclusions);
        List<CatalogConclusionsDTO> GetPartOfDataFiltered(int skip, int limit, CatalogConclusionsDTO catalogConclusions);
    }
}
