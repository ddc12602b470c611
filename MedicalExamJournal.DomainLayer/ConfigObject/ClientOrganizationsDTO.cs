using System;

namespace MedicalExamJournal.DomainLayer.ConfigObject
{
  /// <summary>
  /// Организации
  /// </summary>
  public class ClientOrganizationsDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }
    /// <summary>
    /// Название
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// Not set to true by the constructor, so a new organisation is never the default.
    /// </summary>
    public bool IsDefault { get; set; }

    /// <summary>
    /// Read-only alias of Title, so a display member can bind to TitleFull without changing Title.
    /// </summary>
    public string TitleFull
    {
      get
      {
        return this.Title;
      }
    }

    /// <summary>
    /// ИНН 
    /// </summary>
    public string INN { get; set; }
    /// <summary>
    /// Адресc
    /// </summary>
    public string Adress { get; set; }
    /// <summary>
    /// Id начальника
    /// </summary>
    public Nullable<long> IdHead { get; set; }
    /// <summary>
    /// Телефон
    /// </summary>
    public string Phone { get; set; }
    /// <summary>
    /// Электронная почта
    /// </summary>
    public string Email { get; set; }
    /// <summary>
    /// Веб адресс
    /// </summary>
    public string Web { get; set; }
    /// <summary>
    /// Контактные данные
    /// </summary>
    public string Contacts { get; set; }

    /// <summary>
    /// Soft-delete flag; rows are marked as deleted rather than removed.
    /// </summary>
    public bool Deleted { get; set; }

    /// <summary>
    /// Strings start empty, not null, so bindings and Trim-style calls do not meet null; IdHead
    /// stays null.
    /// </summary>
    public ClientOrganizationsDTO()
    {
      this.Title = string.Empty;
      this.IsDefault = false;
      this.INN = string.Empty;
      this.Adress = string.Empty;
      this.Phone = string.Empty;
      this.Email = string.Empty;
      this.Web = string.Empty;
      this.Contacts = string.Empty;
      Deleted = false;
    }
  }
}
