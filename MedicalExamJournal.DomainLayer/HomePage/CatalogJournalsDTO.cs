namespace MedicalExamJournal.DomainLayer.HomePage
{
  /// <summary>
  /// Журнал обследований
  /// </summary>
  public class CatalogJournalsDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// Описание
    /// </summary>
    public string Description { get; set; }
    public bool Deleted { get; set; }

    /// <summary>
    /// Writes through to Description, so setting NameFull changes Description too.
    /// </summary>
    public string NameFull
    {
      get { return this.Description; }
      set { this.Description = value; }
    }
  }
}
