namespace MedicalExamJournal.DomainLayer.Inspection
{
  /// <summary>
  /// Осмотр - ПАВ
  /// </summary>
  public class CatalogPAVDTO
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
