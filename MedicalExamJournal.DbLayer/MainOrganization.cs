/*
 * Entity for the main organization: its name, address, three phone, contact person and email
 * slots, its head's name and a Default flag. It owns the per-organization EmployeePrintable and
 * EmployeeVisible switch rows and its Users.
 */
namespace MedicalExamJournal.DbLayer
{
    using System.Collections.Generic;
    
    public class MainOrganization
    {
        public MainOrganization()
        {
            // All three collections start empty so callers can add items without null checks.
            this.EmployeePrintable = new HashSet<EmployeePrintable>();
            this.EmployeeVisible = new HashSet<EmployeeVisible>();
            this.Users = new HashSet<Users>();
        }
    
        public long Id { get; set; }
        public string Name { get; set; }
        public bool Deleted { get; set; }
        public string Adress { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Phone3 { get; set; }
        public string ContactPerson1 { get; set; }
        public string ContactPerson2 { get; set; }
        public string ContactPerson3 { get; set; }
        public string Email1 { get; set; }
        public string Email2 { get; set; }
        public string Email3 { get; set; }
        /// <summary>
        /// A flag on each row; nothing here stops more than one row from having it set.
        /// </summary>
        public bool Default { get; set; }
        public string HeadName { get; set; }
    
        public virtual ICollection<EmployeePrintable> EmployeePrintable { get; set; }
        public virtual ICollection<EmployeeVisible> EmployeeVisible { get; set; }
        public virtual ICollection<Users> Users { get; set; }
    }
}
