/*
 * Entity for an employee: name, birth date, driver's license and vehicle data, contacts, and
 * pressure and pulse values. It has optional links to a category and to a client organization, and
 * it holds the employee's inspections.
 */
namespace MedicalExamJournal.DbLayer
{
    using System;
    using System.Collections.Generic;
    
    public class Employees
    {
        public Employees()
        {
            // Both collections start empty so callers can add items without null checks.
            this.ClientOrganizations = new HashSet<ClientOrganizations>();
            this.Inspection = new HashSet<Inspection>();
        }
    
        public long Id { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Patronymic { get; set; }
        public bool IsMale { get; set; }
        public System.DateTime BirthDay { get; set; }
        /// <summary>
        /// Pulse may be absent, but PressureUpper and PressureLower further down are required
        /// longs.
        /// </summary>
        public Nullable<long> Pulse { get; set; }
        public string PhotoPath { get; set; }
        public string DriversLicenseNumber { get; set; }
        public string DriversLicenseCategory { get; set; }
        public string VehicleNumber { get; set; }
        public string VehicleBrand { get; set; }
        public string PersonalNumber { get; set; }
        public string DepartmentName { get; set; }
        public Nullable<System.DateTime> EmployeementTerm { get; set; }
        public string Adress { get; set; }
        public string AdditionalInfo { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Phone3 { get; set; }
        public Nullable<long> IdEmployeeCategories { get; set; }
        public long PressureUpper { get; set; }
        public long PressureLower { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// Foreign key for the single ClientOrganizations1 reference below. A null value leaves the
        /// employee without a client organization.
        /// </summary>
        public Nullable<long> IdClientOrganizations { get; set; }
    
        /// <summary>
        /// ClientOrganizations is a collection and ClientOrganizations1 is a single reference. They
        /// are the opposite ends of Employees1 and Employees in ClientOrganizations.
        /// </summary>
        public virtual ICollection<ClientOrganizations> ClientOrganizations { get; set; }
        public virtual ClientOrganizations ClientOrganizations1 { get; set; }
        public virtual EmployeeCategories EmployeeCategories { get; set; }
        public virtual ICollection<Inspection> Inspection { get; set; }
    }
}
