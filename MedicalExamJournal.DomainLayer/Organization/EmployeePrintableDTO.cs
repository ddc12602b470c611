/*
 * Holds one on/off switch per employee field, mirroring the EmployeesDTO columns, for the
 * organization given by the non-nullable IdMainOrganization. Every switch defaults to false, so a
 * new instance selects nothing.
 */
namespace MedicalExamJournal.DomainLayer.Organization
{
  public class EmployeePrintableDTO
  {
    public long Id { get; set; }
    public long IdMainOrganization { get; set; }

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

    public bool Deleted { get; set; }
    /// <summary>
    /// Pressure and Pulse are flags here, not the readings that EmployeesDTO stores.
    /// </summary>
    public bool Pressure { get; set; }
    public bool Pulse { get; set; }
    public bool EmployeementCategory { get; set; }
  }
}
