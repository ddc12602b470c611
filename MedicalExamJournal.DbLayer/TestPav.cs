/*
 * Entity for PAV test stock: brand, the ConcetrationActive text, an expiration date, a required
 * link to a TypeTools row through IdTypeTools, a soft-delete flag, and the inspections that
 * reference it.
 */
namespace MedicalExamJournal.DbLayer
{
    using System;
    using System.Collections.Generic;
    
    public class TestPav
    {
        public TestPav()
        {
            // Starts the collection empty, so a new instance can take inspections without a null
            // check.
            this.Inspection = new HashSet<Inspection>();
        }
    
        public long Id { get; set; }
        public string Brand { get; set; }
        public string ConcetrationActive { get; set; }
        public System.DateTime ExpirationDate { get; set; }
        public long IdTypeTools { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<Inspection> Inspection { get; set; }
        public virtual TypeTools TypeTools { get; set; }
    }
}
