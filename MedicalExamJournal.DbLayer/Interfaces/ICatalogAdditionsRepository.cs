/*
 * Read-only access to catalog additions: the full list, or the single entry tied to a journal Id.
 */
using MedicalExamJournal.DomainLayer.Inspection;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ICatalogAdditionsRepository
    {
        IEnumerable<CatalogAdditionsDTO> GetAll();
        CatalogAdditionsDTO GetByJournalId(long journalId);
    }
}
