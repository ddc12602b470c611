/*
 * Carries one inspection already turned into printable text: names, results and readings as
 * strings, plus Date and DriverBirthDay with read-only properties that format them. Formatting
 * always uses the ru-RU culture, so the output does not change with the thread culture. Nothing
 * here computes a result; callers fill the properties.
 */
using System;

namespace MedicalExamJournal.DomainLayer.HomePage
{
  /// <summary>
  /// Осмотр
  /// </summary>
  public class InspectionReportDTO
  {
    /// <summary>
    /// Backing store for TestPAV; read it only through the property, which substitutes a dash.
    /// </summary>
    string _testPAV;
    /// <summary>
    /// Sets most text fields to empty so readers get "" rather than null. AlcoholString,
    /// PressureString, PulseString, TemperatureString, their Last variants, Gender, ConclusionName
    /// and the other strings not listed here stay null until set.
    /// </summary>
    public InspectionReportDTO()
    {
      this.Doctor = string.Empty;
      this.DoctorShort = string.Empty;
      this.Organization= string.Empty;
      this.JournalName= string.Empty;
      this.DriverName = string.Empty;
      this.DriverNameShort= string.Empty;
      this.DriverEmployeementTerm= string.Empty;
      // Because the getter maps empty to "-", a fresh instance reports TestPAV as "-", not "".
      this.TestPAV= string.Empty;
      this.InspectionResult= string.Empty;
      this.Complaints= string.Empty;
      this.ConclusionDescription = string.Empty;
      this.Addition= string.Empty;
      this.TestPAVBrand= string.Empty;
      this.TestPAVValidThru= string.Empty;
      this.StandardSignDescription= string.Empty;
      this.EmployeeNormalPressure= string.Empty;
      this.EmployeeNormalPulse= string.Empty;
      this.Thumbprint = string.Empty;
    }

    public string Doctor { get; set; }
    public string DoctorShort { get; set; }
   
    // Организация проводивша предрейсовый осмотр
    public string Organization { get; set; }
    
    // Журнал предрейсового осмотра
    public string JournalName { get; set; }

    // Дата и время проведения предрейсового осмотра
    public DateTime Date { get; set; }
    /// <summary>
    /// Two-digit day and month with a four-digit year, separated by dots; an unset Date formats
    /// DateTime.MinValue.
    /// </summary>
    public string DateFormatted { get { return Date.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.GetCultureInfo("ru-RU")); } }
    /// <summary>
    /// HH is the 24-hour clock, so afternoon hours read 13 to 23 with no AM/PM marker.
    /// </summary>
    public string DateTimeFormatted { get { return Date.ToString("dd.MM.yyyy HH:mm:ss", System.Globalization.CultureInfo.GetCultureInfo("ru-RU")); } }
    /// <summary>
    /// Under ru-RU, ddd and MMM give abbreviated weekday and month names in Russian.
    /// </summary>
    public string DateShortFormatted { get { return Date.ToString("ddd, dd MMM. yyyy", System.Globalization.CultureInfo.GetCultureInfo("ru-RU")); } }
    public string TimeFormatted { get { return Date.ToString("HH:mm:ss", System.Globalization.CultureInfo.GetCultureInfo("ru-RU")); } }

    // ФИО, стаж работы.
    public string DriverName { get; set; }
    public string DriverNameShort { get; set; }
    public string DriverEmployeementTerm { get; set; }
    /// <summary>
    /// Never returns null or empty: a null or "" stored in _testPAV reads back as "-".
    /// </summary>
    public string TestPAV { get { if (!string.IsNullOrEmpty(_testPAV)) { return _testPAV; } else { return "-"; } } set { _testPAV = value; } }
    public string TestPAVBrand { get; set; }
    public string TestPAVValidThru { get; set; }

    // Заключение предрейсового осмотра
    // Пропуск в рейс, отстранён от рейса. Если отстранён, то указать причину
    public string InspectionResult { get; set; }
    // Жалобы
    public string Complaints { get; set; }
    // Описание заключения
    public string ConclusionDescription { get; set; }

    public string AlcoholString { get; set; }
    public string AlcoholLastString { get; set; }
    public string PressureString { get; set; }
    public string PressureLastString { get; set; }
    public string PulseString { get; set; }
    public string PulseLastString { get; set; }
    public string TemperatureString { get; set; }
    public string Gender { get; set; }
    public string ConclusionName { get; set; }
    public string DriverDepartament { get; set; }
    public string ModelAuto { get; set; }
    public string DriverCategory { get; set; }
    public DateTime DriverBirthDay { get; set; }
    /// <summary>
    /// Uses the same day.month.year pattern as DateFormatted, applied to DriverBirthDay.
    /// </summary>
    public string DriverBirthDayFormatted { get { return DriverBirthDay.ToString("dd.MM.yyyy", System.Globalization.CultureInfo.GetCultureInfo("ru-RU")); } }
    public string Addition { get; set; }
    public bool IsNormal { get; set; }
    public Nullable<long> PulseEmployees { get; set; }
    public string PressureForCompare { get; set; }
    /// <summary>
    /// Non-nullable, so an unset bound reads 0.
    /// </summary>
    public long PressureLow { get; set; }
    public long PressureUpper { get; set; }

    public string TestPAVIsNormal { get; set; }
    public string Conclusion { get; set; }
    public string EmployeeCategories { get; set; }
    public string StandardSignDescription { get; set; }
    public string EmployeeNormalPressure { get; set; }
    public string EmployeeNormalPulse { get; set; }
    public string IsCompleted { get; set; }
    /// <summary>
    /// ЦП ключа пользователя
    /// </summary>
    public string Thumbprint { get; set; }

  }
}
