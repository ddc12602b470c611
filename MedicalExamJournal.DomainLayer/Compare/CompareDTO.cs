/*
 * Holds the criteria for one comparison query. For each lookup dimension it keeps a display
 * string, a bool Check flag and the selected lookup DTO; then come nullable measurement flags with
 * their values, and date fields with their own flags. The type only stores state, and its sole
 * logic is PressureVisible.
 */
using MedicalExamJournal.DomainLayer.ConfigObject;
using MedicalExamJournal.DomainLayer.HomePage;
using MedicalExamJournal.DomainLayer.Inspection;
using MedicalExamJournal.DomainLayer.Organization;
using System;

namespace MedicalExamJournal.DomainLayer.Compare
{
  public class CompareDTO
  {
    public string EmployeeCategories { get; set; }
    public bool EmployeeCategoriesCheck { get; set; }
    /// <summary>
    /// This and Organizations, Employees, Doctors, CatalogJournals and CatalogConclusions are
    /// public fields rather than properties, so WPF data binding, which resolves only properties,
    /// cannot target them.
    /// </summary>
    public EmployeeCategoriesDTO EmployeeCategoriesDTO;

    public string Organization { get; set; }
    public bool OrganizationCheck { get; set; }
    public ClientOrganizationsDTO Organizations;

    public string Employee { get; set; }
    public bool EmployeeCheck { get; set; }
    public EmployeesDTO Employees;

    public string Doctor { get; set; }
    public bool DoctorCheck { get; set; }
    public UsersDTO Doctors;

    public string CatalogJournal { get; set; }
    public bool CatalogJournalCheck { get; set; }
    public CatalogJournalsDTO CatalogJournals;

    public string CatalogConclusion { get; set; }
    public bool CatalogConclusionCheck { get; set; }
    public CatalogConclusionsDTO CatalogConclusions;

    /// <summary>
    /// Each nullable bool has three states (null, true, false) and pairs with the value property
    /// after it.
    /// </summary>
    public bool? Alcohol { get; set; }
    public double? AlcoholVisible { get; set; }
    public bool? Temperature { get; set; }
    public double? TemperatureVisible { get; set; }
    public bool? Pressure { get; set; }
    public long? PressureLow { get; set; }
    public long? PressureUpper { get; set; }
    /// <summary>
    /// Built on every read from the two bounds, lower first: 80 and 120 give "80 - 120".
    /// Convert.ToString turns a null bound into an empty string, so two nulls give " - ".
    /// </summary>
    public string PressureVisible
    {
      get
      {
        return Convert.ToString(PressureLow) + " - " + Convert.ToString(PressureUpper);
      }
    }
    public bool? Pulse { get; set; }
    public long? PulseVisible { get; set; }
    public bool? PAV { get; set; }
    public string PAVVisible { get; set; }
    public bool? Gender { get; set; }
    public string GenderVisible { get; set; }
    public bool? Inspection { get; set; }
    public string InspectionVisible { get; set; }

    public bool SubdivisionCheck { get; set; }
    public string Subdivision { get; set; }
    public bool CategoryCheck { get; set; }
    public string Category { get; set; }
    public bool ModelAutoCheck { get; set; }
    public string ModelAuto { get; set; }
    public DateTime BeginDate { get; set; }
    public DateTime EndDate { get; set; }
    public DateTime InspectionDate { get; set; }
    public bool CheckBirthDay { get; set; }
    public bool CheckDateBegin { get; set; }
    public bool CheckDateEnd { get; set; }
    public DateTime BirthDay { get; set; }
    public bool CheckDate { get; set; }
    public bool CheckDate2 { get; set; }
  }
}
