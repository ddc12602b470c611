/*
 * Minimal generic repository: queryable sets by entity type, saving, and rollback of pending
 * changes.
 */
using System.Linq;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IRepository
    {
        IQueryable<T> Set<T>() where T : class;
        void SaveChanges();
        void RollbackChanges();
    }
}
