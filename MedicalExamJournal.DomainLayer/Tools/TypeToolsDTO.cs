using System.Collections.Generic;
namespace MedicalExamJournal.DomainLayer.Tools
{
  /// <summary>
  /// Тип прибора
  /// </summary>
  public class TypeToolsDTO
  {
    /// <summary>
    /// Collections start empty, so they can be added to at once.
    /// </summary>
    public TypeToolsDTO()
    {
      Name = string.Empty;
      TestPavs = new List<TestPAVDTO>();
      Tools = new List<ToolsDTO>();
    }

    /// <summary>
    /// Id типа прибора
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Название типа прибора
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Stored as a number, not a bool.
    /// </summary>
    public long Default { get; set; }

    public bool IsTestPav { get; set; }

    /// <summary>
    /// Dleted
    /// </summary>
    public bool Deleted { get; set; }

    public System.Collections.Generic.ICollection<TestPAVDTO> TestPavs { get; set; }

    public System.Collections.Generic.ICollection<ToolsDTO> Tools { get; set; }
    /// <summary>
    /// Shows Name where the object is printed without a template, for example in a list.
    /// </summary>
    public override string ToString()
    {
      return this.Name;
    }
  }
}
