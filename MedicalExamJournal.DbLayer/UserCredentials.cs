/*
 * Entity for login credentials: a login, a salt, a hash and an iteration count, an optional
 * thumbprint, and a soft-delete flag. Users link to it through IdUserCredentials, and the
 * constructor starts that collection empty.
 */
namespace MedicalExamJournal.DbLayer
{
    using System.Collections.Generic;
    
    public class UserCredentials
    {
        public UserCredentials()
        {
            this.Users = new HashSet<Users>();
        }
    
        public long Id { get; set; }
        public string Login { get; set; }
        public string Salt { get; set; }
        public string Hash { get; set; }
        public long Iterations { get; set; }
        public string Thumbprint { get; set; }
        public bool Deleted { get; set; }
    
        public virtual ICollection<Users> Users { get; set; }
    }
}
