/*
 * Entity for a client organization with its contact details, a Default flag and a soft-delete
 * flag. It links to Employees in two ways: through one single reference and through one
 * collection.
 */
namespace MedicalExamJournal.DbLayer
{
    using System;
    using System.Collections.Generic;
    
    public class ClientOrganizations
    {
        public ClientOrganizations()
        {
            // The collection starts empty so callers can add employees without a null check.
            Employees1 = new HashSet<Employees>();
        }
    
        public long Id { get; set; }
        public string Name { get; set; }
        public bool Default { get; set; }
        public string INN { get; set; }
        public string Adress { get; set; }
        /// <summary>
        /// Nullable, so a row may have no value here.
        /// </summary>
        public Nullable<long> IdHead { get; set; }
        public string Phone { get; set; }
        public string Email { get; set; }
        public string Web { get; set; }
        public bool Deleted { get; set; }
        public string Contacts { get; set; }
    
        public virtual Employees Employees { get; set; }
        public virtual ICollection<Employees> Employees1 { get; set; }
    }
}
