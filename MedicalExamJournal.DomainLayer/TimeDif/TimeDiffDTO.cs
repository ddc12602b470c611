namespace MedicalExamJournal.DomainLayer.TimeDif
{
  /// <summary>
  /// DTO сущности TimeDiff
  /// </summary>
  public class TimeDiffDTO
  {
    /// <summary>
    /// ID сущности
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Флаг использования часового пояса системы
    /// </summary>
    public bool UseSystem { get; set; }

    /// <summary>
    /// Offset in minutes; it applies only when UseSystem is false.
    /// </summary>
    public long Minute { get; set; }
  }
}
