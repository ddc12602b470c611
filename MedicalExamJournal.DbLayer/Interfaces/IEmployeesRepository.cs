/*
 * Contract for employees: listing by organization Id, plain and for a new inspection, plus lookup
 * by Id, and create, which returns a long Id, plus update and delete. Filtered count/page use an
 * EmployeesDTO as filter.
 */
using MedicalExamJournal.DomainLayer.Organization;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IEmployeesRepository
    {
        IEnumerable<EmployeesDTO> GetEmployeesByOrganizationId(long Id);
        long Create(EmployeesDTO clientInfo);
        EmployeesDTO GetById(long Id);
        void Update(EmployeesDTO clientInfo);
        void Delete(EmployeesDTO clientInfo);
        int GetCountFiltered(EmployeesDTO filter);
        List<EmployeesDTO> GetPartOfDataFiltered(int skip, int limit, EmployeesDTO filter);
        /// <summary>
        /// Despite the CountFiltered in its name, this returns a list of employees, not an int.
        /// </summary>
        List<EmployeesDTO> GetEmployeesByOrganizationIdCountFiltered(long Id, string filter);
        List<EmployeesDTO> GetEmployeesByOrganizationIdFiltered(long Id, string filter);
        IEnumerable<EmployeesDTO> GetEmployeesByOrganizationIdForNewInspection(long Id);
    }
}
