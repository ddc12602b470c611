using System;
namespace MedicalExamJournal.DomainLayer.Tools
{
  /// <summary>
  /// Прибор
  /// </summary>
  public class ToolsDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Марка
    /// </summary>
    public string Brand { get; set; }

    /// <summary>
    /// Модель
    /// </summary>
    public string Model { get; set; }

    /// <summary>
    /// Серийный номер
    /// </summary>
    public string SerialNumber { get; set; }

    /// <summary>
    /// Срок поверки
    /// </summary>
    public DateTime TermTest { get; set; }
    /// <summary>
    /// Text form used by the filters, kept apart from TermTest.
    /// </summary>
    public string TermTestString { get; set; }

    /// <summary>
    /// Тип прибора
    /// </summary>
    public long IdTypeTools { get; set; }

    /// <summary>
    /// Deleted
    /// </summary>
    public bool Deleted { get; set; }

    /// <summary>
    /// Strings start empty so the filters can Trim them; the date stays at the DateTime default.
    /// </summary>
    public ToolsDTO()
    {
      Brand = string.Empty;
      Model = string.Empty;
      SerialNumber = string.Empty;
      TermTestString = string.Empty;
    }
  }
}
