/*
 * Entity for a complaint catalog row with a description and a soft-delete flag, plus the
 * inspections that refer to it.
 */
namespace MedicalExamJournal.DbLayer
{
    using System.Collections.Generic;
    
    public class CatalogComplaints
    {
        public CatalogComplaints()
        {
            this.Inspection = new HashSet<Inspection>();
        }

        public long Id { get; set; }
        public string Description { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<Inspection> Inspection { get; set; }
    }
}
