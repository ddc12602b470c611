using System;

namespace MedicalExamJournal.DomainLayer.ConfigObject
{
  /// <summary>
  /// Информация о пользователе, прошедем авторизацию
  /// </summary>
  public class UsersDTO
  {
    /// <summary>
    /// Every text field except Thumbprint and MailPasswordRepet starts empty, so FullName works on
    /// a new user.
    /// </summary>
    public UsersDTO()
    {
      this.LastName = string.Empty;
      this.FirstName = string.Empty;
      this.Patronymic = string.Empty;
      this.Adress = string.Empty;
      this.Phone1 = string.Empty;
      this.Phone2 = string.Empty;
      this.Phone3 = string.Empty;
      this.PhotoPath = string.Empty;
      this.MailLogin = string.Empty;
      this.MailPassword = string.Empty;
      this.MailHost = string.Empty;
    }
    /// <summary>
    /// id
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// Фамилия
    /// </summary>
    public string LastName { get; set; }
    /// <summary>
    /// Имя
    /// </summary>
    public string FirstName { get; set; }
    /// <summary>
    /// Отчество
    /// </summary>
    public string Patronymic { get; set; }
    public bool IsDefault { get; set; }
    public string Adress { get; set; }
    public string PhotoPath { get; set; }
    /// <summary>
    /// Телефон 1
    /// </summary>
    public string Phone1 { get; set; }
    /// <summary>
    /// Телефон 2
    /// </summary>
    public string Phone2 { get; set; }
    /// <summary>
    /// Телефон 3
    /// </summary>
    public string Phone3 { get; set; }
    /// <summary>
    /// Id основной организации
    /// </summary>
    public Nullable<long> IdMainOrganization { get; set; }

    public Nullable<long> IdTimeDiff { get; set; }

    /// <summary>
    /// Ключ
    /// </summary>
    public Nullable<long> IdUserCredentials { get; set; }

    public string MailLogin { get; set; }
    public string MailPassword { get; set; }
    /// <summary>
    /// Not initialised by the constructor, so it starts null unlike MailPassword.
    /// </summary>
    public string MailPasswordRepet { get; set; }
    public string MailHost { get; set; }
    public bool MailSSL { get; set; }
    public long MailPort { get; set; }
    /// <summary>
    /// Полное имя
    /// </summary>
    public string FullName
    {
      // Returns an empty string if any of the three name parts is null, never a partial name.
      get
      {
        if (LastName != null && FirstName != null && Patronymic!=null)
        {
          return $"{LastName} {FirstName} {Patronymic}";
        }
        else
        {
          return "";
        }
          
      }
      // The setter ignores its value so two-way bindings can write without error; the name can
      // only change through its parts.
      set { }

    }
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
