/*
 * Registers entities with the context in a chosen state, then commits them together with
 * SaveChanges or discards them with Rollback; the context itself is exposed and settable.
 */
using MedicalExamJournal.DbLayer.Interfaces;

namespace MedicalExamJournal.DbLayer.UnitOfWork
{
    public interface IUnitOfWork
    {
        IDbContext Context { get; set; }

        void RegisterNew<T>(T entity) where T : class;
        void RegisterUnchanged<T>(T entity) where T : class;
        void RegisterChanged<T>(T entity) where T : class;
        void RegisterDeleted<T>(T entity) where T : class;

        void SaveChanges();
        void Rollback();
    }
}
