/*
 * Entity for a tool type: a name, a Default value, an IsTestPav flag, and a soft-delete flag. It
 * also holds the PAV tests and tools that point to it, both collections starting empty.
 */
namespace MedicalExamJournal.DbLayer
{
    using System.Collections.Generic;
    
    public class TypeTools
    {
        public TypeTools()
        {
            this.TestPav = new HashSet<TestPav>();
            this.Tools = new HashSet<Tools>();
        }
    
        public long Id { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Stored as a long, not a bool as Default is on Users.
        /// </summary>
        public long Default { get; set; }
        public bool IsTestPav { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<TestPav> TestPav { get; set; }
        public virtual ICollection<Tools> Tools { get; set; }
    }
}
