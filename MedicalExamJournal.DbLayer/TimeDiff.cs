/*
 * Entity holding a Minute offset and a UseSystem flag, soft-deletable, with the users that
 * reference it through Users.IdTimeDiff; the constructor starts that collection empty.
 */
namespace MedicalExamJournal.DbLayer
{
    using System.Collections.Generic;
    
    public class TimeDiff
    {
        public TimeDiff()
        {
            this.Users = new HashSet<Users>();
        }
    
        public long Id { get; set; }
        public bool UseSystem { get; set; }
        public long Minute { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<Users> Users { get; set; }
    }
}
