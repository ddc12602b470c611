/*
 * Contract for medical organizations: full list, lookup by Id, a default-organization getter, and
 * create, which returns a long Id. It also has update, delete and SwapDefault, plus unfiltered and
 * string-filtered count/page pairs.
 */
using MedicalExamJournal.DomainLayer.MedOrganizations;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IMedOrganizationsRepository
    {
        List<MedOrganizationsDTO> GetAllMedOrganizations();
        MedOrganizationsDTO GetMedOrganizataionById(long id);
        /// <summary>
        /// Returns a single organization with no argument, chosen by the implementation.
        /// </summary>
        MedOrganizationsDTO GetDefaultMedOrganization();
        long Create(MedOrganizationsDTO medOrganization);
        void Update(MedOrganizationsDTO editedMedOrganizationsDTO);
        void Delete(long id);
        int GetCount();
        IEnumerable<MedOrganizationsDTO> GetPartOfData(int skip, int limit);
        int GetCountFiltered(string filter);
        List<MedOrganizationsDTO> GetPartOfDataFiltered(int skip, int limit, string filter);
        void SwapDefault(long id);
    }
}
