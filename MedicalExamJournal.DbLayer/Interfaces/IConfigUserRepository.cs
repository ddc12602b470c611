/*
 * Contract for application users: lookups by Id, credentials Id, login or organization, plus a
 * default-or-first getter. It also covers create (returning the long Id), update, delete and
 * SwapDefault, with unfiltered and filtered count/page pairs for paged lists.
 */
using MedicalExamJournal.DomainLayer.ConfigObject;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IConfigUserRepository
    {
        List<UsersDTO> GetAllUsers();
        UsersDTO GetUserById(long Id);
        UsersDTO GetUserDefaultOrFirst();
        /// <summary>
        /// Keyed on the credentials Id, which links a user to a UserCredentials row.
        /// </summary>
        UsersDTO GetUserByCredentialsId(long Id);
        UsersDTO GetUserByLogin(string Login);
        List<UsersDTO> GetUsersByOrganizationId(long Id);
        long Create(UsersDTO users);
        void Update(UsersDTO editUsers);
        void Delete(long id);
        int GetCount();
        IEnumerable<UsersDTO> GetPartOfData(int skip, int limit);
        void SwapDefault(long id);
        int GetCountFiltered(string filter);
        List<UsersDTO> GetPartOfDataFiltered(int skip, int limit, string filter);
    }
}
