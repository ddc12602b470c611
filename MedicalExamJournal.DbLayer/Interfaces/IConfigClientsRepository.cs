/*
 * Contract for client organizations: full list, unfiltered and filtered count/page pairs for paged
 * views, and lookup by either Id or ClientId. Create returns the new record's long Id.
 * SwapDefault, Update and Delete complete the set.
 */
using MedicalExamJournal.DomainLayer.ConfigObject;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IConfigClientsRepository
    {
        List<ClientOrganizationsDTO> GetAllClients();
        int GetCount();
        List<ClientOrganizationsDTO> GetPartOfData(int skip, int limit);
        int GetCountFiltered(string filter);
        List<ClientOrganizationsDTO> GetPartOfDataFiltered(int skip, int limit, string filter);
        ClientOrganizationsDTO GetById(long Id);
        /// <summary>
        /// A second lookup keyed on ClientId, separate from the Id used by GetById.
        /// </summary>
        ClientOrganizationsDTO GetByClientId(long ClientId);
        long Create(ClientOrganizationsDTO clientInfo);
        void Update(ClientOrganizationsDTO editedClient);
        void Delete(long id);
        void SwapDefault(long id);
    }
}
