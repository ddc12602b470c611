namespace MedicalExamJournal.DomainLayer.Inspection
{
  /// <summary>
  /// Осмотр - заключения
  /// </summary>
  public class CatalogConclusionsDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// Описание
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// Название
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Soft-delete flag; the row stays so older checks still find it.
    /// </summary>
    public bool Deleted { get; set; }
  }
}
