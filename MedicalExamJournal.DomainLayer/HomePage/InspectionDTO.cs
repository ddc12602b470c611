using System;

namespace MedicalExamJournal.DomainLayer.HomePage
{
  /// <summary>
  /// DTO сущности Inspection
  /// </summary>
  public class InspectionDTO
  {
    /// <summary>
    /// Id осмотра
    /// </summary>
    public long Id { get; set; }
    
    /// <summary>
    /// Doctor's user Id; it is not nullable.
    /// </summary>
    public long IdUsers { get; set; }

    /// <summary>
    /// Информация о работнике
    /// </summary>
    public long IdEmployees { get; set; }
    
    /// <summary>
    /// Дата проведения осмотра
    /// </summary>
    public DateTime InspectionDate { get; set; }

    public string DateFilter { get; set; }

    /// <summary>
    /// Примечание осмотра
    /// </summary>
    public string Description { get; set; }
    public string Code { get; set; }

    /// <summary>
    /// Id журнала осмотров
    /// </summary>
    public long IdCatalogJournals { get; set; }

    public bool Deleted { get; set; }

    /// <summary>
    /// Id Осмотра - дополнения
    /// </summary>
    public Nullable<long> IdCatalogAdditions { get; set; }
    /// <summary>
    /// Id осмотра - жалобы
    /// </summary>
    public Nullable<long> IdCatalogComplaints { get; set; }
    /// <summary>
    /// Id осмотра - заключения
    /// </summary>
    public Nullable<long> IdCatalogConclusions { get; set; }
    /// <summary>
    /// Id ПАВ
    /// </summary>
    public Nullable<long> IdCatalogPAV { get; set; }
    /// <summary>
    /// Id Организации
    /// </summary>
    public Nullable<long> IdClientOrganization { get; set; }

    /// <summary>
    /// Fields with suffix 2 and 3 hold the repeat measurements; a null datetime means that repeat
    /// was not taken.
    /// </summary>
    public Nullable<DateTime> datetime2 { get; set; }
    public Nullable<long> pulse2 { get; set; }
    public Nullable<long> pressureUpper2 { get; set; }
    public Nullable<long> pressureLower2 { get; set; }

    public Nullable<DateTime> datetime3 { get; set; }
    public Nullable<long> pulse3 { get; set; }
    public Nullable<long> pressureUpper3 { get; set; }
    public Nullable<long> pressureLower3 { get; set; }

    /// <summary>
    /// Id стандартных признаков
    /// </summary>
    public Nullable<long> IdCatalogStandardSigns { get; set; }
    
    /// <summary>
    /// Stored as a number, with isCompletedVisible holding its text for display; the constructor
    /// leaves both without a relation to each other.
    /// </summary>
    public long IsCompleted { get; set; }
    public string isCompletedVisible { get; set; }
    public Nullable<DateTime> datetime1 { get; set; }
    public Nullable<double> alcohol1 { get; set; }
    public Nullable<double> alcohol2 { get; set; }
    public Nullable<double> alcohol3 { get; set; }
    public Nullable<long> pulse1 { get; set; }
    public Nullable<long> pressureUpper1 { get; set; }
    public Nullable<long> pressureLower1 { get; set; }

    public Nullable<double> temperature1 { get; set; }
    public Nullable<long> IdTools { get; set; }
    public Nullable<long> IdTestPav { get; set; }

    /// <summary>
    /// Nullable: null when no repeat test has started.
    /// </summary>
    public Nullable<DateTime> StartRepeatTestTime { get; set; }

    public string JournalName { get; set; }

    /// <summary>
    /// ReportInfo is created here so report code can set its fields without a null check.
    /// </summary>
    public InspectionDTO()
    {
      ReportInfo = new InspectionReportDTO();
      this.DateFilter = string.Empty;
      this.isCompletedVisible = string.Empty;
      this.JournalName = string.Empty;
    }

    /// <summary>
    /// Информация для построения отчета
    /// </summary>
    public InspectionReportDTO ReportInfo { get; set; }
    /// <summary>
    /// AllFlag and JournalFlag start false.
    /// </summary>
    public bool AllFlag { get; set; }
    public bool JournalFlag { get; set; }

  }
}
