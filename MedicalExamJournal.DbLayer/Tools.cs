/*
 * Entity for a tool: brand, model, serial number, a TermTest date, and a required TypeTools link
 * through IdTypeTools. It also has a soft-delete flag and the inspections that use the tool.
 */
namespace MedicalExamJournal.DbLayer
{
    using System;
    using System.Collections.Generic;
    
    public class Tools
    {
        public Tools()
        {
            this.Inspection = new HashSet<Inspection>();
        }
    
        public long Id { get; set; }
        public string Brand { get; set; }
        public string Model { get; set; }
        public string SerialNumber { get; set; }
        /// <summary>
        /// Non-nullable DateTime, so every tool row carries a value here.
        /// </summary>
        public System.DateTime TermTest { get; set; }
        public long IdTypeTools { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<Inspection> Inspection { get; set; }
        public virtual TypeTools TypeTools { get; set; }
    }
}
