namespace MedicalExamJournal.DomainLayer.MedOrganizations
{
  /// <summary>
  /// Медицинская организация
  /// </summary>
  public class MedOrganizationsDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// Название
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// Адрес
    /// </summary>
    public string Adress { get; set; }
    public string Phone1 { get; set; }
    public string Phone2 { get; set; }
    public string Phone3 { get; set; }
    public string ContactPerson1 { get; set; }
    public string ContactPerson2 { get; set; }
    public string ContactPerson3 { get; set; }
    public string Email1 { get; set; }
    public string Email2 { get; set; }
    public string Email3 { get; set; }
    /// <summary>
    /// Soft-delete flag.
    /// </summary>
    public bool Deleted { get; set; }
    /// <summary>
    /// At most one live organization is meant to be the default.
    /// </summary>
    public bool Default { get; set; }
    /// <summary>
    /// ФИО руководителя
    /// </summary>
    public string HeadName { get; set; }
  }
}
