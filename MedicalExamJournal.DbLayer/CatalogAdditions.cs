/*
 * Entity for a catalog row holding a description and a soft-delete flag, plus the set of
 * inspections that refer to it.
 */
namespace MedicalExamJournal.DbLayer
{
    using System.Collections.Generic;
    
    public class CatalogAdditions
    {
        public CatalogAdditions()
        {
            this.Inspection = new HashSet<Inspection>();
        }

        public long Id { get; set; }
        public string Description { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<Inspection> Inspection { get; set; }
    }
}
