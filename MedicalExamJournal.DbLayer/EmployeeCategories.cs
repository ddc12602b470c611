/*
 * Entity for an employee category with a description, a color stored as a hex string and a
 * soft-delete flag.
 */
namespace MedicalExamJournal.DbLayer
{
    using System.Collections.Generic;
    
    public class EmployeeCategories
    {
        public EmployeeCategories()
        {
            // Starts empty so callers can add employees without a null check.
            this.Employees = new HashSet<Employees>();
        }
    
        public long Id { get; set; }
        public string Description { get; set; }
        public string ColorCodeHex { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<Employees> Employees { get; set; }
    }
}
