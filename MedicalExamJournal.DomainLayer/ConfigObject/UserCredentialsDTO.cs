namespace MedicalExamJournal.DomainLayer.ConfigObject
{
  /// <summary>
  /// Учетные данные пользователя
  /// </summary>
  public class UserCredentialsDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// Логин
    /// </summary>
    public string Login { get; set; }
    /// <summary>
    /// Соль
    /// </summary>
    public string Salt { get; set; }
    /// <summary>
    /// Hash-код пароля
    /// </summary>
    public string Hash { get; set; }
    /// <summary>
    /// Количество итераций для hash-кода
    /// </summary>
    public long Iterations { get; set; }
    /// <summary>
    /// ЦП ключа пользователя
    /// </summary>
    public string Thumbprint { get; set; }

    /// <summary>
    /// Soft-delete flag.
    /// </summary>
    public bool Deleted { get; set; }
  }
}
