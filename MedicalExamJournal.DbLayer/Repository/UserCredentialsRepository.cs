/*
 * Maps login credential rows to and from UserCredentialsDTO. Queries go through Set<T>() from
 * RepositoryBase and writes go through the unit of work. Each write registers an entity and saves
 * at once, so every call is its own save. All lookups skip rows with Deleted set. GetById and
 * GetByLogin return null on a miss, while GetByThumbprint returns an unfilled DTO. Removal is a
 * soft delete that only flips Deleted.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.ConfigObject;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class UserCredentialsRepository : RepositoryBase, IUserCredentialsRepository
    {
        /// <summary>
        /// Passes the unit of work to RepositoryBase; the writes below use it through _unitOfWork.
        /// </summary>
        public UserCredentialsRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Copies every DTO field, Id included, into a new entity, marks it Added and saves right
        /// away. The returned Id is read from the entity after the save, so it reflects any key the
        /// database assigned during the insert.
        /// </summary>
        public long Create(UserCredentialsDTO userCredentials)
        {
            var newUserCredentials = new UserCredentials();

            newUserCredentials.Id = userCredentials.Id;
            newUserCredentials.Login = userCredentials.Login;
            newUserCredentials.Salt = userCredentials.Salt;
            newUserCredentials.Hash = userCredentials.Hash;
            newUserCredentials.Iterations = userCredentials.Iterations;
            newUserCredentials.Thumbprint = userCredentials.Thumbprint;
            newUserCredentials.Deleted = userCredentials.Deleted;

            // RegisterNew only attaches the entity in Added state; nothing is written until
            // SaveChanges on the next line. A failure there reaches the caller as an
            // ApplicationException wrapping the cause.
            _unitOfWork.RegisterNew(newUserCredentials);
            _unitOfWork.SaveChanges();

            return newUserCredentials.Id;
        }

        /// <summary>
        /// Soft-deleted rows are skipped. When no live row has this Id, the result is null.
        /// </summary>
        public UserCredentialsDTO GetById(long Id)
        {
            var userCredentialsDTO = new UserCredentialsDTO();
            // Where and FirstOrDefault run as one query; the soft-delete filter is applied before
            // the Id match.
            var returnedUserCredential = Set<UserCredentials>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == Id);

            if (returnedUserCredential == null) { return null; }

            userCredentialsDTO.Id = returnedUserCredential.Id;
            userCredentialsDTO.Login = returnedUserCredential.Login;
            userCredentialsDTO.Salt = returnedUserCredential.Salt;
            userCredentialsDTO.Hash = returnedUserCredential.Hash;
            userCredentialsDTO.Iterations = returnedUserCredential.Iterations;
            userCredentialsDTO.Thumbprint = returnedUserCredential.Thumbprint;
            userCredentialsDTO.Deleted = returnedUserCredential.Deleted;

            return userCredentialsDTO;
        }


        /// <summary>
        /// Exact match on Login among live rows, returning null on a miss. If several live rows
        /// share a login, FirstOrDefault returns one of them with no defined order. A soft-deleted
        /// account's login no longer resolves.
        /// </summary>
        public UserCredentialsDTO GetByLogin(string login)
        {
            var userCredentialsDTO = new UserCredentialsDTO();
            var returnedRecord = Set<UserCredentials>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Login == login);

            if (returnedRecord == null) { return null; }
            
            userCredentialsDTO.Id              = returnedRecord.Id;
            userCredentialsDTO.Login           = returnedRecord.Login;
            userCredentialsDTO.Salt            = returnedRecord.Salt;
            userCredentialsDTO.Hash            = returnedRecord.Hash;
            userCredentialsDTO.Iterations      = returnedRecord.Iterations;
            userCredentialsDTO.Thumbprint      = returnedRecord.Thumbprint;
            userCredentialsDTO.Deleted         = returnedRecord.Deleted;

            return userCredentialsDTO;
        }

        /// <summary>
        /// Unlike GetById and GetByLogin, a miss returns a new, unfilled DTO rather than null.
        /// Callers must inspect its fields instead of testing for null.
        /// </summary>
        public UserCredentialsDTO GetByThumbprint(string thumbprint)
        {
            var userCredentialsDTO = new UserCredentialsDTO();
            var returnedRecord     = Set<UserCredentials>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Thumbprint == thumbprint);

            if (returnedRecord == null) { return userCredentialsDTO; }
            
            userCredentialsDTO.Id              = returnedRecord.Id;
            userCredentialsDTO.Login           = returnedRecord.Login;
            userCredentialsDTO.Salt            = returnedRecord.Salt;
            userCredentialsDTO.Hash            = returnedRecord.Hash;
            userCredentialsDTO.Iterations      = returnedRecord.Iterations;
            userCredentialsDTO.Thumbprint      = returnedRecord.Thumbprint;
            userCredentialsDTO.Deleted         = returnedRecord.Deleted;

            return userCredentialsDTO;
        }

        /// <summary>
        /// Only live rows can be updated; a missing or soft-deleted Id does nothing. Because Deleted
        /// is copied from the DTO, a true value soft-deletes the row here.
        /// </summary>
        public void Update(UserCredentialsDTO userCredentials)
        {
            // The row found here is tracked by the context, so the field copies below become
            // pending changes on it.
            var storedUserCredentials = Set<UserCredentials>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == userCredentials.Id);
            if (storedUserCredentials == null)
            {
                return;
            }
            // Writes back the same Id the row was matched on, so the key itself does not change.
            storedUserCredentials.Id = userCredentials.Id;
            storedUserCredentials.Login = userCredentials.Login;
            storedUserCredentials.Salt = userCredentials.Salt;
            storedUserCredentials.Hash = userCredentials.Hash;
            storedUserCredentials.Iterations = userCredentials.Iterations;
            storedUserCredentials.Thumbprint = userCredentials.Thumbprint;
            storedUserCredentials.Deleted = userCredentials.Deleted;

            // RegisterChanged moves the tracked entity to Modified before the save on the next
            // line.
            _unitOfWork.RegisterChanged(storedUserCredentials);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Soft delete: the row stays in the table with Deleted set to true and drops out of every
        /// lookup above. Deleting an already deleted Id does nothing, because the lookup finds no
        /// row.
        /// </summary>
        public void Delete(long Id)
        {
            var userCredentials = Set<UserCredentials>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == Id);
            if (userCredentials == null)
            {
                return;
            }
            // Only the flag changes; any Users rows keep their IdUserCredentials pointing at this
            // row.
            userCredentials.Deleted = true;

            _unitOfWork.RegisterChanged(userCredentials);
            _unitOfWork.SaveChanges();
        }
    }
}
