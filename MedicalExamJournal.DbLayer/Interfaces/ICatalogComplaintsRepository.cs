/*
 * Contract for the complaints catalog: full listing, lookup by Id, create, update and delete, plus
 * a filtered count and a filtered page of rows.
 */
using MedicalExamJournal.DomainLayer.Inspection;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ICatalogComplaintsRepository
    {
        IEnumerable<CatalogComplaintsDTO> GetCatalog();
        CatalogComplaintsDTO GetCatalogComplaintsById(long id);
        void Create(CatalogComplaintsDTO catalogComplaints);
        void Update(CatalogComplaintsDTO catalogComplaints);
        void Delete(long id);
        int GetCountFiltered(string filter);
        /// <summary>
        /// Takes the same filter string as GetCountFiltered; skip and limit choose which page of
        /// matches comes back.
        /// </summary>
        List<CatalogComplaintsDTO> GetPartOfDataFiltered(int skip, int limit, string filter);
    }
}
