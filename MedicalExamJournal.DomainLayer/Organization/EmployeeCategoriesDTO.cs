using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace MedicalExamJournal.DomainLayer.Organization
{
  /// <summary>
  /// Категории сотрудника
  /// </summary>
  public class EmployeeCategoriesDTO
  {
    /// <summary>
    /// Ключ
    /// </summary>
    public long Id { get; set; }

    /// <summary>
    /// Filled once in the static constructor and only read afterwards; keys are upper case and
    /// matched with exact case.
    /// </summary>
    private static Dictionary<string, Color> colorsPredefined;
    static EmployeeCategoriesDTO()
    {
      colorsPredefined = new Dictionary<string, Color>();
      colorsPredefined.Add("RED", Colors.Red);
      colorsPredefined.Add("GREEN", Colors.Green);
      colorsPredefined.Add("BLUE", Colors.Blue);
      colorsPredefined.Add("YELLOW", Colors.Yellow);
    }

    public string Description { get; set; }
    /// <summary>
    /// Цвет по HEX
    /// </summary>
    public string ColorCodeHex { get; set; }

    /// <summary>
    /// Deleted
    /// </summary>
    public bool Deleted { get; set; }

    /// <summary>
    /// Worked out again on every read, so changing ColorCodeHex shows up at once.
    /// </summary>
    public Color CurrentColor { get => GetColorByName(this.ColorCodeHex); }


    /// <summary>
    /// A new brush is created on every read.
    /// </summary>
    public Brush CurrentBrush { get => new SolidColorBrush(GetColorByName(this.ColorCodeHex)); }


    /// <summary>
    /// Named entries win first; otherwise WPF ColorConverter parses the text, so "#FF0000" or
    /// "Orange" both work. Unparsable text, or no text at all, gives white.
    /// </summary>
    public static Color GetColorByName(string predefinedName)
    {
      if (predefinedName != null && colorsPredefined.ContainsKey(predefinedName))
      {
        return colorsPredefined[predefinedName];
      }
      else
      {
        try
        {
          // A bad string throws here and is swallowed, falling back to white.
          return (Color)ColorConverter.ConvertFromString(predefinedName);
        }
        catch (Exception)
        {
        }
        return Colors.White;
      }
    }
  }
}
