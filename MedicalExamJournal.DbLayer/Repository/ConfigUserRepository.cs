/*
 * Reads and writes user records, turning each stored user into a UsersDTO in which a missing
 * credentials row becomes an empty Thumbprint. Users are soft-deleted through a Deleted flag,
 * which every read query here filters on. Create and Update save a UserCredentials row before the
 * user, because the user row stores that row's Id as IdUserCredentials. After a user is saved with
 * IsDefault set, SwapDefault clears the Default flag on every other non-deleted user. Delete also
 * flags that user's Inspection rows as deleted in the same save.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DomainLayer.ConfigObject;
using System.Collections.Generic;
using MedicalExamJournal.DbLayer.UnitOfWork;
using System.Linq;
using System;

namespace MedicalExamJournal.DbLayer.Repository
{
    /// <summary>
    /// All data access goes through Set&lt;T&gt;() and the _unitOfWork, both from RepositoryBase;
    /// writes are registered there and are only persisted by SaveChanges.
    /// </summary>
    public class ConfigUserRepository : RepositoryBase, IConfigUserRepository
    {
        public ConfigUserRepository(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Returns every non-deleted user in the order the database gives them back, with no
        /// paging.
        /// </summary>
        public List<UsersDTO> GetAllUsers()
        {
            // The Deleted filter is part of the store query; the DTO mapping below runs in memory
            // on the loaded list.
            var result = Set<Users>().Where(x => x.Deleted == false).ToList();
            return result.Select(x => new UsersDTO()
            {
                Id = x.Id,
                FirstName = x.FirstName,
                LastName = x.LastName,
                Patronymic = x.Patronymic,
                Adress = x.Adress,
                Phone1 = x.Phone1,
                Phone2 = x.Phone2,
                Phone3 = x.Phone3,
                PhotoPath = x.PhotoPath,
                Deleted = x.Deleted,
                IsDefault = x.Default,
                IdMainOrganization = x.IdMainOrganization,
                IdTimeDiff = x.IdTimeDiff,
                MailLogin = x.MailLogin,
                MailPassword = x.MailPassword,
                MailHost = x.MailHost,
                MailSSL = x.MailSSL,
                MailPort = x.MailPort,
                Thumbprint = x.UserCredentials == null ? string.Empty : x.UserCredentials.Thumbprint
            }).Where(x => !x.Deleted).ToList();
        }

        /// <summary>
        /// Returns null both for an unknown Id and for a user that is soft-deleted.
        /// </summary>
        public UsersDTO GetUserById(long Id)
        {
            var result = Set<Users>().Where(x => x.Id == Id).Where(x => x.Deleted == false).FirstOrDefault();
            if (result != null)
            {
                return new UsersDTO()
                {
                    Id = result.Id,
                    FirstName = result.FirstName,
                    LastName = result.LastName,
                    Patronymic = result.Patronymic,
                    Adress = result.Adress,
                    Phone1 = result.Phone1,
                    Phone2 = result.Phone2,
                    Phone3 = result.Phone3,
                    PhotoPath = result.PhotoPath,
                    Deleted = result.Deleted,
                    IsDefault = result.Default,
                    IdMainOrganization = result.IdMainOrganization,
                    IdTimeDiff = result.IdTimeDiff,
                    MailLogin = result.MailLogin,
                    MailPassword = result.MailPassword,
                    MailHost = result.MailHost,
                    MailSSL = result.MailSSL,
                    MailPort = result.MailPort,
                    Thumbprint = result.UserCredentials == null ? string.Empty : result.UserCredentials.Thumbprint
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Loads every non-deleted user, then keeps those whose IdMainOrganization equals Id; this
        /// second filter runs in memory, not in the database.
        /// </summary>
        public List<UsersDTO> GetUsersByOrganizationId(long Id)
        {
            var result = Set<Users>().Where(x => x.Deleted == false).ToList();
            var organizationUsers = result.Where(user => user.IdMainOrganization.Equals(Id) && !user.Deleted);
            return organizationUsers.Select(x => new UsersDTO()
            {
                Id = x.Id,
                LastName = x.LastName,
                FirstName = x.FirstName,
                Patronymic = x.Patronymic,
                Adress = x.Adress,
                Phone1 = x.Phone1,
                Phone2 = x.Phone2,
                Phone3 = x.Phone3,
                PhotoPath = x.PhotoPath,
                Deleted = x.Deleted,
                IsDefault = x.Default,
                IdMainOrganization = x.IdMainOrganization,
                IdTimeDiff = x.IdTimeDiff,
                MailLogin = x.MailLogin,
                MailPassword = x.MailPassword,
                MailHost = x.MailHost,
                MailSSL = x.MailSSL,
                MailPort = x.MailPort,
                Thumbprint = x.UserCredentials == null ? string.Empty : x.UserCredentials.Thumbprint
            }).ToList();
        }

        /// <summary>
        /// Returns the Id of the saved user; three or more SaveChanges calls run, so an exception
        /// partway can leave the credentials row saved without a user.
        /// </summary>
        public long Create(UsersDTO _usersDTO)
        {
            var _user = new Users();

            // The Id is copied from the DTO rather than left for the store to assign.
            _user.Id = _usersDTO.Id;
            _user.IdMainOrganization = _usersDTO.IdMainOrganization;
            _user.LastName = _usersDTO.LastName;
            _user.FirstName = _usersDTO.FirstName;
            _user.Patronymic = _usersDTO.Patronymic;
            _user.Adress = _usersDTO.Adress;
            _user.Phone1 = _usersDTO.Phone1;
            _user.Phone2 = _usersDTO.Phone2;
            _user.Phone3 = _usersDTO.Phone3;
            _user.PhotoPath = _usersDTO.PhotoPath;
            _user.Deleted = _usersDTO.Deleted;
            _user.MailLogin = _usersDTO.MailLogin;
            _user.MailPassword = _usersDTO.MailPassword;
            _user.MailHost = _usersDTO.MailHost;
            _user.MailSSL = _usersDTO.MailSSL;
            _user.MailPort = _usersDTO.MailPort;
            _user.Default = _usersDTO.IsDefault;
            _user.IdTimeDiff = _usersDTO.IdTimeDiff;
            // Every new user gets a credentials row with a random Guid string as Login; salt and
            // hash stay empty and Iterations is 0, so only the Thumbprint carries data.
            var userCredentials = new UserCredentials()
            {
                Login = Guid.NewGuid().ToString(), //уникальный ключ пользователя (как логин. Не обязательно использовать Guid)
                Salt = "", //соль
                Hash = "", //hash-код пароля (должен содержать соль)
                Iterations = 0, //количество итераций для хэш-кода
                Thumbprint = _usersDTO.Thumbprint,
                Deleted = false
            };
            // This save comes first because userCredentials.Id is read right after it and stored
            // on the user as the link to this row.
            _unitOfWork.RegisterNew<UserCredentials>(userCredentials);
            _unitOfWork.SaveChanges();

            _user.IdUserCredentials = userCredentials.Id;
            // The user is only registered here, after IdUserCredentials is set, so it is never
            // saved without that link.
            _unitOfWork.RegisterNew<Users>(_user);
            _unitOfWork.SaveChanges();

            // SwapDefault only loads users whose Default flag is already stored as true, so it has
            // to run after the user's own save above.
            if (_usersDTO.IsDefault)
            {
                SwapDefault(_user.Id);
            }

            return _user.Id;
        }

        /// <summary>
        /// Id and IdMainOrganization are not copied from editUsers, so an update can never move a
        /// user to another organization.
        /// </summary>
        public void Update(UsersDTO editUsers)
        {
            // An unknown or deleted Id does nothing.
            var _user = Set<Users>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == editUsers.Id);
            if (_user == null)
            {
                return;
            }
            _user.LastName = editUsers.LastName;
            _user.FirstName = editUsers.FirstName;
            _user.Patronymic = editUsers.Patronymic;
            _user.Adress = editUsers.Adress;
            _user.Phone1 = editUsers.Phone1;
            _user.Phone2 = editUsers.Phone2;
            _user.Phone3 = editUsers.Phone3;
            _user.PhotoPath = editUsers.PhotoPath;
            // Setting Deleted to true here hides the user from the reads, but, unlike Delete, it
            // leaves that user's inspections untouched.
            _user.Deleted = editUsers.Deleted;
            _user.MailLogin = editUsers.MailLogin;
            _user.MailPassword = editUsers.MailPassword;
            _user.MailHost = editUsers.MailHost;
            _user.MailSSL = editUsers.MailSSL;
            _user.MailPort = editUsers.MailPort;
            _user.IdTimeDiff = editUsers.IdTimeDiff;
            _user.Default = editUsers.IsDefault;

            // Users stored without credentials get a new row here, built like the one in Create,
            // and it is saved first so its Id can be linked.
            if(_user.UserCredentials == null)
            {
                var userCredentials = new UserCredentials()
                {
                    Login = Guid.NewGuid().ToString(), //уникальный ключ пользователя (как логин. Не обязательно использовать Guid)
                    Salt = "", //соль
                    Hash = "", //hash-код пароля (должен содержать соль)
                    Iterations = 0, //количество итераций для хэш-кода
                    Thumbprint = editUsers.Thumbprint,
                    Deleted = false
                };
                _unitOfWork.RegisterNew<UserCredentials>(userCredentials);
                _unitOfWork.SaveChanges();

                _user.IdUserCredentials = userCredentials.Id;
            }
            else
            {
                // Only the Thumbprint of an existing credentials row changes; its Login stays the
                // same, so GetUserByLogin still finds the user.
                _user.UserCredentials.Thumbprint = editUsers.Thumbprint;
            }

            // One save writes the user's fields and the new credentials link together.
            _unitOfWork.RegisterChanged<Users>(_user);
            _unitOfWork.SaveChanges();

            // Clearing IsDefault does not pick another default user; the flag is simply stored as
            // false for this user.
            if (editUsers.IsDefault)
            {
                SwapDefault(_user.Id);
            }
        }

        /// <summary>
        /// Soft delete: nothing is removed; the user and its inspections are only flagged and then
        /// vanish from the queries here.
        /// </summary>
        public void Delete(long id)
        {
            // An unknown or already deleted Id does nothing.
            var user = Set<Users>().Where(t => t.Deleted == false).FirstOrDefault(x => x.Id == id);
            if (user == null)
            {
                return;
            }
            user.Deleted = true;
            // Every Inspection with this IdUsers is flagged, including rows already flagged, and
            // all changes go out in the single save below.
            var result = Set<Inspection>().Where(x => x.IdUsers == user.Id).ToList();
            foreach (var inspection in result)
            {
                inspection.Deleted = true;
                _unitOfWork.RegisterChanged<Inspection>(inspection);
            }
            _unitOfWork.RegisterChanged<Users>(user);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Counts the non-deleted users, the rows the paged queries return.
        /// </summary>
        public int GetCount()
        {
            return Set<Users>().Count(x => x.Deleted == false);
        }

        /// <summary>
        /// Pages are cut after ordering by Id, so with skip 20 and limit 10 the call returns the
        /// 21st to 30th non-deleted users by ascending Id.
        /// </summary>
        public IEnumerable<UsersDTO> GetPartOfData(int skip, int limit)
        {
            // Because the query stays on Set<Users>() until ToList, ordering, paging and
            // projection all run in one store query.
            var query = Set<Users>().Where(x => x.Deleted == false)
                .OrderBy(c => c.Id)
                .Where(x => x.Deleted == false)                
                .Skip(skip)
                .Take(limit)
                .Select(x => new UsersDTO()
                {
                    Id = x.Id,
                    LastName = x.LastName,
                    FirstName = x.FirstName,
                    Patronymic = x.Patronymic,
                    Adress = x.Adress,
                    Phone1 = x.Phone1,
                    Phone2 = x.Phone2,
                    Phone3 = x.Phone3,
                    PhotoPath = x.PhotoPath,
                    Deleted = x.Deleted,
                    IsDefault = x.Default,
                    IdMainOrganization = x.IdMainOrganization,
                    IdTimeDiff = x.IdTimeDiff,
                    MailLogin = x.MailLogin,
                    MailPassword = x.MailPassword,
                    MailHost = x.MailHost,
                    MailSSL = x.MailSSL,
                    MailPort = x.MailPort,
                    Thumbprint = x.UserCredentials == null ? string.Empty : x.UserCredentials.Thumbprint
                }).ToList();

            return query;
        }

        /// <summary>
        /// Counts the rows GetPartOfDataFiltered pages through, using the same match, so page
        /// counts agree with the pages.
        /// </summary>
        public int GetCountFiltered(string filter)
        {            
            // A null filter throws here; an empty or blank filter becomes "" and Contains("") is
            // true, so every non-deleted user is counted.
            var filterUpper = filter.Trim().ToUpper();
            // The variable is typed IEnumerable<Users>, so the name filter below binds to
            // Enumerable.Where and runs in memory over all non-deleted users.
            IEnumerable<Users> query = Set<Users>().Where(x => x.Deleted == false);                
                
            // Matches anywhere in "LastName FirstName Patronymic", ignoring case: the filter "
            // smith " becomes "SMITH" and matches a LastName of "Smith" or "Blacksmith".
            var query2 = query.Where(x => (x.LastName + " " + x.FirstName + " " + x.Patronymic)
                .ToUpper().Contains(filterUpper));

            var result = query2.Count();

            return result;
        }

        /// <summary>
        /// Same match as GetCountFiltered; results keep ascending Id order, so skip and limit
        /// select stable pages.
        /// </summary>
        public List<UsersDTO> GetPartOfDataFiltered(int skip, int limit, string filter)
        {
            var filterUpper = filter.Trim().ToUpper();
            // Only the ordering is typed as IEnumerable<Users> before the filters, so the deleted
            // filter, the name filter and Skip/Take all run in memory over the whole ordered
            // table.
            IEnumerable<Users> query = Set<Users>().OrderBy(c => c.Id);

            var query2 = query.Where(x => x.Deleted == false)
                  .Where(x => (x.LastName + " " + x.FirstName + " " + x.Patronymic)
                  .ToUpper().Contains(filterUpper));

            // Skipping happens after filtering, so skip counts matching users only: skip 10 and
            // limit 5 give the 11th to 15th matches.
            var query3 = query2
                  .Skip(skip)
                  .Take(limit);

            return query3.Select(x => new UsersDTO()
            {
                Id = x.Id,
                LastName = x.LastName,
                FirstName = x.FirstName,
                Patronymic = x.Patronymic,
                Adress = x.Adress,
                Phone1 = x.Phone1,
                Phone2 = x.Phone2,
                Phone3 = x.Phone3,
                PhotoPath = x.PhotoPath,
                Deleted = x.Deleted,
                IsDefault = x.Default,
                IdMainOrganization = x.IdMainOrganization,
                IdTimeDiff = x.IdTimeDiff,
                MailLogin = x.MailLogin,
                MailPassword = x.MailPassword,
                MailHost = x.MailHost,
                MailSSL = x.MailSSL,
                MailPort = x.MailPort,
                Thumbprint = x.UserCredentials == null ? string.Empty : x.UserCredentials.Thumbprint
            }).ToList();
        }

        /// <summary>
        /// Login is compared with the Guid string that Create and Update store on the credentials
        /// row; returns null when no non-deleted user matches.
        /// </summary>
        public UsersDTO GetUserByLogin(string Login)
        {
            var result = Set<Users>().Where(x => x.UserCredentials.Login == Login).Where(x => x.Deleted == false).FirstOrDefault();
            if (result != null)
            {
                return new UsersDTO()
                {
                    Id = result.Id,
                    FirstName = result.FirstName,
                    LastName = result.LastName,
                    Patronymic = result.Patronymic,
                    Adress = result.Adress,
                    Phone1 = result.Phone1,
                    Phone2 = result.Phone2,
                    Phone3 = result.Phone3,
                    PhotoPath = result.PhotoPath,
                    Deleted = result.Deleted,
                    IsDefault = result.Default,
                    IdMainOrganization = result.IdMainOrganization,
                    IdTimeDiff = result.IdTimeDiff,
                    MailLogin = result.MailLogin,
                    MailPassword = result.MailPassword,
                    MailHost = result.MailHost,
                    MailSSL = result.MailSSL,
                    MailPort = result.MailPort,
                    Thumbprint = result.UserCredentials == null ? string.Empty : result.UserCredentials.Thumbprint
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Looks the user up through its linked credentials row, the reverse of IdUserCredentials;
        /// returns null when no non-deleted user is linked to that Id.
        /// </summary>
        public UsersDTO GetUserByCredentialsId(long Id)
        {
            var result = Set<Users>().Where(x => x.UserCredentials.Id == Id).Where(x => x.Deleted == false).FirstOrDefault();
            if (result != null)
            {
                return new UsersDTO()
                {
                    Id = result.Id,
                    FirstName = result.FirstName,
                    LastName = result.LastName,
                    Patronymic = result.Patronymic,
                    Adress = result.Adress,
                    Phone1 = result.Phone1,
                    Phone2 = result.Phone2,
                    Phone3 = result.Phone3,
                    PhotoPath = result.PhotoPath,
                    Deleted = result.Deleted,
                    IsDefault = result.Default,
                    IdMainOrganization = result.IdMainOrganization,
                    IdTimeDiff = result.IdTimeDiff,
                    MailLogin = result.MailLogin,
                    MailPassword = result.MailPassword,
                    MailHost = result.MailHost,
                    MailSSL = result.MailSSL,
                    MailPort = result.MailPort,
                    Thumbprint = result.UserCredentials == null ? string.Empty : result.UserCredentials.Thumbprint
                };
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Makes id the only default among non-deleted users, as long as that user is already
        /// stored with Default true; if not, every default flag is cleared and none is set.
        /// </summary>
        public void SwapDefault(long id)
        {
            // Only users that are currently default are loaded, so non-default users are never
            // written.
            var all = Set<Users>().Where(t => t.Deleted == false).Where(x => x.Default).ToList();
            foreach (var item in all)
            {
                if (item.Id == id)
                {
                    item.Default = true;
                }
                else
                {
                    item.Default = false;
                }
                _unitOfWork.RegisterChanged<Users>(item);
                // Each flag change is saved on its own inside the loop, so an error partway leaves
                // the earlier changes stored.
                _unitOfWork.SaveChanges();
            }
        }

        /// <summary>
        /// Ordering descending by the bool puts Default true before false, so FirstOrDefault takes
        /// a default user whenever one exists.
        /// </summary>
        public UsersDTO GetUserDefaultOrFirst()
        {
            // Returns the non-deleted default user, else the first non-deleted user the database
            // gives back; null when there are no users.
            var result = Set<Users>().Where(x => x.Deleted == false).OrderByDescending(x => x.Default).FirstOrDefault();
            if (result != null)
            {
                return new UsersDTO()
                {
                    Id = result.Id,
                    FirstName = result.FirstName,
                    LastName = result.LastName,
                    Patronymic = result.Patronymic,
                    Adress = result.Adress,
                    Phone1 = result.Phone1,
                    Phone2 = result.Phone2,
                    Phone3 = result.Phone3,
                    PhotoPath = result.PhotoPath,
                    Deleted = result.Deleted,
                    IsDefault = result.Default,
                    IdMainOrganization = result.IdMainOrganization,
                    IdTimeDiff = result.IdTimeDiff,
                    MailLogin = result.MailLogin,
                    MailPassword = result.MailPassword,
                    MailHost = result.MailHost,
                    MailSSL = result.MailSSL,
                    MailPort = result.MailPort,
                    Thumbprint = result.UserCredentials == null ? string.Empty : result.UserCredentials.Thumbprint
                };
            }
            else
            {
                return null;
            }
        }
    }
}
