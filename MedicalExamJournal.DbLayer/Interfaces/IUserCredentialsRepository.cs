/*
 * Contract for login credentials: create returning the long Id, lookup by Id, login or thumbprint,
 * update and delete.
 */
using MedicalExamJournal.DomainLayer.ConfigObject;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IUserCredentialsRepository
    {
        long Create(UserCredentialsDTO userCredentials);
        UserCredentialsDTO GetById(long Id);
        UserCredentialsDTO GetByLogin(string login);
        UserCredentialsDTO GetByThumbprint(string thumbprint);
        void Update(UserCredentialsDTO userCredentials);
        void Delete(long Id);
    }
}
