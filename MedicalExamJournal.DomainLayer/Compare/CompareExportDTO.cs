/*
 * Flat row for exporting one inspection. Lookups arrive as display text, while Alcohol,
 * Temperature and Pulse keep nullable numbers so a missing reading stays null instead of zero;
 * Pressure and PAV are already strings.
 */
using System;

namespace MedicalExamJournal.DomainLayer.Compare
{
  public class CompareExportDTO
  {
    public string Organization { get; set; }
    public string Employee { get; set; }
    public DateTime Date { get; set; }
    public string CatalogJournal { get; set; }
    public string Inspection { get; set; }
    public double? Alcohol { get; set; }
    public string PAV { get; set; }
    public double? Temperature { get; set; }
    public string Pressure { get; set; }
    public long? Pulse { get; set; }
    public string EmployeeCategories { get; set; }
    public string Doctor { get; set; }
    public string Gender { get; set; }
    public DateTime BirthDay { get; set; }
    public string Subdivision { get; set; }
    public string Category { get; set; }
    public string ModelAuto { get; set; }
    public string Conclusion { get; set; }
  }
}
