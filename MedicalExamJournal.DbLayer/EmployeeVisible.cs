/*
 * One row of boolean switches per main organization, one switch for each employee field, recording
 * whether that field is shown.
 */
namespace MedicalExamJournal.DbLayer
{
    using System;
    
    public class EmployeeVisible
    {
        public long Id { get; set; }
        /// <summary>
        /// Nullable, so a row may exist without a main organization.
        /// </summary>
        public Nullable<long> IdMainOrganization { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// A switch for the IsMale field, not the gender value itself.
        /// </summary>
        public bool IsMale { get; set; }
        public bool BirthDay { get; set; }
        public bool Pressure { get; set; }
        public bool Pulse { get; set; }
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
        /// Has no matching switch in EmployeePrintable.
        /// </summary>
        public bool MainOrganizationHead { get; set; }
        public bool EmployeementCategory { get; set; }
    
        public virtual MainOrganization MainOrganization { get; set; }
    }
}
