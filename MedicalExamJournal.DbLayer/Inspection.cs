/*
 * Entity for one inspection record. It ties a user and an employee to a date, a journal and
 * optional catalog entries. It can hold up to three numbered sets of measurements.
 */
namespace MedicalExamJournal.DbLayer
{
    using System;
    
    public class Inspection
    {
        public long Id { get; set; }
        public long IdUsers { get; set; }
        public long IdEmployees { get; set; }
        /// <summary>
        /// Required, while the three numbered datetime fields below may be null.
        /// </summary>
        public System.DateTime InspectionDate { get; set; }
        public string Description { get; set; }
        public string Code { get; set; }
        /// <summary>
        /// The journal key is required; the other catalog keys (additions, complaints, conclusions,
        /// PAV, standard signs) may be null.
        /// </summary>
        public long IdCatalogJournals { get; set; }
        public bool Deleted { get; set; }
        public Nullable<long> IdCatalogAdditions { get; set; }
        public Nullable<long> IdCatalogComplaints { get; set; }
        public Nullable<long> IdCatalogConclusions { get; set; }
        public Nullable<long> IdCatalogPAV { get; set; }
        /// <summary>
        /// Readings are numbered 1 to 3, and each set has its own time, pulse and upper and lower
        /// pressure. Only set 1 also carries a temperature.
        /// </summary>
        public Nullable<System.DateTime> datetime2 { get; set; }
        public Nullable<long> pulse2 { get; set; }
        public Nullable<long> pressureUpper2 { get; set; }
        public Nullable<long> pressureLower2 { get; set; }
        public Nullable<System.DateTime> datetime3 { get; set; }
        public Nullable<long> pulse3 { get; set; }
        public Nullable<long> pressureUpper3 { get; set; }
        public Nullable<long> pressureLower3 { get; set; }
        public Nullable<long> IdCatalogStandardSigns { get; set; }
        /// <summary>
        /// Stored as a long, not a bool; nothing here limits which values it takes.
        /// </summary>
        public long IsCompleted { get; set; }
        public Nullable<System.DateTime> datetime1 { get; set; }
        /// <summary>
        /// Three alcohol readings, one for each numbered set, each nullable.
        /// </summary>
        public Nullable<double> alcohol1 { get; set; }
        public Nullable<double> alcohol2 { get; set; }
        public Nullable<double> alcohol3 { get; set; }
        public Nullable<long> pulse1 { get; set; }
        public Nullable<long> pressureUpper1 { get; set; }
        public Nullable<long> pressureLower1 { get; set; }
        public Nullable<double> temperature1 { get; set; }
        /// <summary>
        /// Optional keys for the Tools and TestPav navigations below.
        /// </summary>
        public Nullable<long> IdTools { get; set; }
        public Nullable<long> IdTestPav { get; set; }
        public Nullable<System.DateTime> StartRepeatTestTime { get; set; }
    
        public virtual CatalogAdditions CatalogAdditions { get; set; }
        public virtual CatalogComplaints CatalogComplaints { get; set; }
        public virtual CatalogConclusions CatalogConclusions { get; set; }
        public virtual CatalogJournals CatalogJournals { get; set; }
        public virtual CatalogPAV CatalogPAV { get; set; }
        public virtual CatalogStandardSigns CatalogStandardSigns { get; set; }
        public virtual Employees Employees { get; set; }
        public virtual TestPav TestPav { get; set; }
        public virtual Tools Tools { get; set; }
        public virtual Users Users { get; set; }
    }
}
