/*
 * Entity for a journal catalog row with a description and a soft-delete flag, plus the inspections
 * recorded in it.
 */
namespace MedicalExamJournal.DbLayer
{
    using System.Collections.Generic;
    
    public class CatalogJournals
    {
        public CatalogJournals()
        {
            this.Inspection = new HashSet<Inspection>();
        }

        public long Id { get; set; }
        public string Description { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<Inspection> Inspection { get; set; }
    }
}
