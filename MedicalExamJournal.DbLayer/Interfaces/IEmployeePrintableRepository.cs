/*
 * Reads one EmployeePrintableDTO with no key argument and saves it through a single
 * update-or-create call.
 */
using MedicalExamJournal.DomainLayer.Organization;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IEmployeePrintableRepository
    {
        EmployeePrintableDTO GetByMainOrganizationId();
        void UpdateOrCreate(EmployeePrintableDTO clientPrintableInfo);
    }
}
