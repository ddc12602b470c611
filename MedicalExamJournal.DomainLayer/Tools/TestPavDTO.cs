using System;
namespace MedicalExamJournal.DomainLayer.Tools
{
  /// <summary>
  /// Тестпав
  /// </summary>
  public class TestPAVDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Название модели
    /// </summary>
    public string Brand { get; set; }

    /// <summary>
    /// Концентрация действующего вещества
    /// </summary>
    public string ConcetrationActive { get; set; }

    /// <summary>
    /// Срок действия
    /// </summary>
    public DateTime ExpirationDate { get; set; }
    /// <summary>
    /// Text form, kept apart from ExpirationDate; nothing here keeps the two in step.
    /// </summary>
    public string ExpirationDateString { get; set; }

    /// <summary>
    /// Тип инструмента
    /// </summary>
    public long IdTypeTool { get; set; }

    /// <summary>
    /// Dleted
    /// </summary>
    public bool Deleted { get; set; }

    /// <summary>
    /// The date stays at the DateTime default until it is set.
    /// </summary>
    public TestPAVDTO()
    {
      Brand = string.Empty;
      ConcetrationActive = string.Empty;
      ExpirationDateString = string.Empty;
    }
  }
}
