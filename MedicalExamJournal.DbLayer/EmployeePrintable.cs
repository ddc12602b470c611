/*
 * One row of boolean switches per main organization. Each switch stands for one employee field and
 * records whether that field is marked printable. The row links back to its MainOrganization.
 */
namespace MedicalExamJournal.DbLayer
{
    public class EmployeePrintable
    {
        public long Id { get; set; }
        /// <summary>
        /// Not nullable, unlike the same key in EmployeeVisible, so every row must name a main
        /// organization.
        /// </summary>
        public long IdMainOrganization { get; set; }
        public bool Deleted { get; set; }
        public bool Photo { get; set; }
        public bool DriversLicenseNumber { get; set; }
        public bool DriversLicenseCategory { get; set; }
        public bool VehicleNumber { get; set; }
        public bool VehicleBrand { get; set; }
        public bool PersonalNumber { get; set; }
        public bool DepartmentName { get; set; }
        public bool EmployeementTerm { get; set; }
        public bool Adress { get; set; }
        public bool AdditionalInfo { get; set; }
        public bool Phone1 { get; set; }
        public bool Phone2 { get; set; }
        public bool Phone3 { get; set; }
        /// <summary>
        /// Pressure is one switch here, although Employees stores the value as an upper and a lower
        /// figure.
        /// </summary>
        public bool Pressure { get; set; }
        public bool Pulse { get; set; }
        public bool EmployeementCategory { get; set; }
    
        public virtual MainOrganization MainOrganization { get; set; }
    }
}
