namespace MedicalExamJournal.DomainLayer.Inspection
{
  /// <summary>
  /// Осмотр - дополнения
  /// </summary>
  public class CatalogAdditionsDTO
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
    /// Soft-delete flag; the row stays so older checks still find it.
    /// </summary>
    public bool Deleted { get; set; }
  }
}
