/*
 * Stores one bool per employee field, like EmployeePrintableDTO, adds IsMale, BirthDay and
 * MainOrganizationHead, and lets IdMainOrganization be null.
 */
using System;

namespace MedicalExamJournal.DomainLayer.Organization
{
  /// <summary>
  /// Видимость информации о сотруднике
  /// </summary>
  public class EmployeeVisibleDTO
  {
    public long Id { get; set; }
    /// <summary>
    /// Nullable, unlike the one in EmployeePrintableDTO, so an instance can exist with no
    /// organization id.
    /// </summary>
    public Nullable<long> IdMainOrganization { get; set; }
    /// <summary>
    /// IsMale and BirthDay are switches here, not the gender and date that EmployeesDTO holds;
    /// every switch starts false.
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
    public bool MainOrganizationHead { get; set; }
    public bool EmployeementCategory { get; set; }

    public bool Deleted { get; set; }
  }
}
