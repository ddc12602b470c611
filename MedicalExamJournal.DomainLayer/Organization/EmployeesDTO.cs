/*
 * Describes one employee: name, gender, birth date, organization and category ids, readings and
 * contact strings. The constructor fills every string with empty text, and Trim then strips
 * whitespace from those strings, so the pair relies on none of them being set to null in between.
 * Initials and FullName build display names from the name parts on each read.
 */
using System;

namespace MedicalExamJournal.DomainLayer.Organization
{
  /// <summary>
  /// Список сотрудников
  /// </summary>
  public class EmployeesDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Фамилия
    /// </summary>
    public string LastName { get; set; }

    /// <summary>
    /// Имя
    /// </summary>
    public string FirstName { get; set; }

    /// <summary>
    /// Отчество
    /// </summary>
    public string Patronymic { get; set; }

    public bool IsMale { get; set; }
    /// <summary>
    /// Has no storage of its own: IsFemale reads and writes the inverse of IsMale, so setting
    /// IsFemale to true makes IsMale false.
    /// </summary>
    public bool IsFemale { get => !IsMale; set { IsMale = !value; } }
    public DateTime BirthDay { get; set; }

    public Nullable<long> IdConfigurationClientOrganizations { get; set; }

    /// <summary>
    /// Nullable, yet the constructor sets both Pressure and Pulse to 0, so a fresh employee reads 0
    /// rather than null.
    /// </summary>
    public Nullable<long> Pressure { get; set; }
    public Nullable<long> Pulse { get; set; }

    public string PhotoPath { get; set; }

    public Nullable<long> IdEmployeeCategories { get; set; }
    public string DriversLicenseNumber { get; set; }
    public string DriversLicenseCategory { get; set; }
    public string VehicleNumber { get; set; }
    public string VehicleBrand { get; set; }
    public string PersonalNumber { get; set; }
    public string DepartmentName { get; set; }
    public Nullable<DateTime> EmployeementTerm { get; set; }
    public string Adress { get; set; }
    public string AdditionalInfo { get; set; }
    public string Phone1 { get; set; }
    public string Phone2 { get; set; }
    public string Phone3 { get; set; }
    
    /// <summary>
    /// Non-nullable bounds next to the nullable Pressure; when unset they read 0.
    /// </summary>
    public long PressureUpper { get; set; }
    public long PressureLower { get; set; }
    public bool Deleted { get; set; }

    private string filter = String.Empty;

    public EmployeesDTO()
    {
      LastName = string.Empty;
      FirstName = string.Empty;
      Patronymic = string.Empty;
      PhotoPath = string.Empty;
      DriversLicenseNumber = string.Empty;
      DriversLicenseCategory = string.Empty;
      VehicleNumber = string.Empty;
      VehicleBrand = string.Empty;
      PersonalNumber = string.Empty;
      DepartmentName = string.Empty;
      Adress = string.Empty;
      AdditionalInfo = string.Empty;
      Phone1 = string.Empty;
      Phone2 = string.Empty;
      Phone3 = string.Empty;
      IsMale = true;
      this.Filter = string.Empty;
      Pressure = 0;
      Pulse = 0;
      IdEmployeeCategories = null;
      // Both dates default to the local time of construction, not to DateTime.MinValue.
      EmployeementTerm = DateTime.Now;
      BirthDay = DateTime.Now;
    }

    /// <summary>
    /// Calls Trim on each string field in turn, so one null field throws NullReferenceException and
    /// leaves the fields before it already trimmed. Filter is not touched.
    /// </summary>
    public void Trim()
    {
      LastName = LastName.Trim();
      FirstName = FirstName.Trim();
      Patronymic = Patronymic.Trim();
      PhotoPath = PhotoPath.Trim();
      DriversLicenseNumber = DriversLicenseNumber.Trim();
      DriversLicenseCategory = DriversLicenseCategory.Trim();
      VehicleNumber = VehicleNumber.Trim();
      VehicleBrand = VehicleBrand.Trim();
      PersonalNumber = PersonalNumber.Trim();
      DepartmentName = DepartmentName.Trim();
      Adress = Adress.Trim();
      AdditionalInfo = AdditionalInfo.Trim();
      Phone1 = Phone1.Trim();
      Phone2 = Phone2.Trim();
      Phone3 = Phone3.Trim();
    }
    public string Initials
    {
      get
      {
        string firstInitial = string.IsNullOrEmpty(FirstName) ? string.Empty : FirstName.Substring(0, 1);
        string patronymicInitial = string.IsNullOrEmpty(Patronymic) ? string.Empty : Patronymic.Substring(0, 1);
        // Missing initials keep their dots: "Doe", "Ann" and an empty Patronymic give "Doe A. .".
        return $"{LastName} {firstInitial}. {patronymicInitial}.";
      }
    }
    public string Filter { get; set; }
    /// <summary>
    /// Joins without trimming, so an empty Patronymic leaves a trailing space.
    /// </summary>
    public string FullName { get => $"{LastName} {FirstName} {Patronymic}"; }
  }
}
