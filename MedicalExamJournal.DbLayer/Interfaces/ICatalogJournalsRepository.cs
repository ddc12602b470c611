/*
 * Read access to the journals catalog: every journal as a list, or one journal by its Id.
 */
using MedicalExamJournal.DomainLayer.HomePage;
using System.Collections.Generic;


namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface ICatalogJournalsRepository
    {
        List<CatalogJournalsDTO> GetAllJournals();
        CatalogJournalsDTO GetJournalByID(long _id);
    }
}
