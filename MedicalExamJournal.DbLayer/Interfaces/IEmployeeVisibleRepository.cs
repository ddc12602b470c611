/*
 * Reads one EmployeeVisibleDTO with no key argument and saves it through a single update-or-create
 * call.
 */
using MedicalExamJournal.DomainLayer.Organization;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IEmployeeVisibleRepository
    {
        EmployeeVisibleDTO GetByMainOrganizationId();
        void UpdateOrCreate(EmployeeVisibleDTO clientVisibleInfo);
    }
}
