/*
 * Gives Entity Framework access to the journal's database, with each DbSet property exposing one
 * table for querying and change tracking. The model is not built from these classes. It comes from
 * the mapping named in the configured connection string.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace MedicalExamJournal.DbLayer
{
    public class MedicalExamJournalDBEntities : DbContext
    {
        /// <summary>
        /// The "name=" form makes Entity Framework look up only that entry in the application
        /// config. If the entry is missing, creating the context fails rather than falling back to
        /// a default database.
        /// </summary>
        public MedicalExamJournalDBEntities()
            : base("name=MedicalExamJournalDBEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing refuses code-first model building, so the context works only when the
            // connection string supplies model metadata.
            throw new UnintentionalCodeFirstException();
        }
    
        public virtual DbSet<CatalogAdditions> CatalogAdditions { get; set; }
        public virtual DbSet<CatalogComplaints> CatalogComplaints { get; set; }
        public virtual DbSet<CatalogConclusions> CatalogConclusions { get; set; }
        public virtual DbSet<CatalogJournals> CatalogJournals { get; set; }
        public virtual DbSet<CatalogPAV> CatalogPAV { get; set; }
        public virtual DbSet<CatalogStandardSigns> CatalogStandardSigns { get; set; }
        public virtual DbSet<ClientOrganizations> ClientOrganizations { get; set; }
        public virtual DbSet<EmployeeCategories> EmployeeCategories { get; set; }
        public virtual DbSet<EmployeePrintable> EmployeePrintable { get; set; }
        public virtual DbSet<Employees> Employees { get; set; }
        public virtual DbSet<EmployeeVisible> EmployeeVisible { get; set; }
        public virtual DbSet<Inspection> Inspection { get; set; }
        public virtual DbSet<MainOrganization> MainOrganization { get; set; }
        public virtual DbSet<TestPav> TestPav { get; set; }
        public virtual DbSet<TimeDiff> TimeDiff { get; set; }
        public virtual DbSet<Tools> Tools { get; set; }
        public virtual DbSet<TypeTools> TypeTools { get; set; }
        public virtual DbSet<UserCredentials> UserCredentials { get; set; }
        public virtual DbSet<Users> Users { get; set; }
    }
}
