/*
 * Entity for an application user: name parts, address and three phone fields, a photo path,
 * Default and Deleted flags, mail settings, and the inspections the user appears in. Three
 * optional foreign keys point to MainOrganization, TimeDiff and UserCredentials, each paired with
 * a navigation property.
 */
namespace MedicalExamJournal.DbLayer
{
    using System;
    using System.Collections.Generic;
    
    public class Users
    {
        public Users()
        {
            this.Inspection = new HashSet<Inspection>();
        }
    
        public long Id { get; set; }
        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string Patronymic { get; set; }
        /// <summary>
        /// Nullable, so a user can exist without an organization; the MainOrganization navigation
        /// is then null.
        /// </summary>
        public Nullable<long> IdMainOrganization { get; set; }
        public bool Default { get; set; }
        public bool Deleted { get; set; }
        public string Adress { get; set; }
        public string PhotoPath { get; set; }
        public string Phone1 { get; set; }
        public string Phone2 { get; set; }
        public string Phone3 { get; set; }
        /// <summary>
        /// Optional like IdMainOrganization; a null value leaves the TimeDiff navigation empty.
        /// </summary>
        public Nullable<long> IdTimeDiff { get; set; }
        /// <summary>
        /// Optional link to a UserCredentials row; a null value means no credentials are attached.
        /// </summary>
        public Nullable<long> IdUserCredentials { get; set; }
        public string MailLogin { get; set; }
        public string MailPassword { get; set; }
        public string MailHost { get; set; }
        public bool MailSSL { get; set; }
        /// <summary>
        /// MailPort is a long, so it is never null; MailSSL likewise always holds a value.
        /// </summary>
        public long MailPort { get; set; }
    
        public virtual ICollection<Inspection> Inspection { get; set; }
        public virtual MainOrganization MainOrganization { get; set; }
        public virtual TimeDiff TimeDiff { get; set; }
        public virtual UserCredentials UserCredentials { get; set; }
    }
}
