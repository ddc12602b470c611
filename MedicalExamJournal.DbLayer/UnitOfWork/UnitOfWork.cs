/*
 * Owns one MedicalExamJournalExtender context, created in the constructor. Each Register call
 * forwards to AttachObjectInState with the matching EntityState. SaveChanges then commits
 * everything registered since the last save in one context save. Rollback discards pending
 * changes, and Dispose releases the context.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using System;

namespace MedicalExamJournal.DbLayer.UnitOfWork
{
    using System;
    using System.Data.Entity;
    using System.Text;

    public class UnitOfWork : IUnitOfWork, IDisposable
    {
        public IDbContext Context { get; set; }

        public UnitOfWork()
        {
            Context = new MedicalExamJournalExtender();
        }

        public void RegisterNew<T>(T entity) where T : class
        {
            Context.AttachObjectInState<T>(entity, EntityState.Added);
        }

        public void RegisterUnchanged<T>(T entity) where T : class
        {
            Context.AttachObjectInState<T>(entity, EntityState.Unchanged);
        }

        public void RegisterChanged<T>(T entity) where T : class
        {
            Context.AttachObjectInState<T>(entity, EntityState.Modified);
        }

        public void RegisterDeleted<T>(T entity) where T : class
        {
            Context.AttachObjectInState<T>(entity, EntityState.Deleted);
        }

        public void SaveChanges()
        {
            var sbErrorList = new StringBuilder();

            try
            {
                Context.SaveChanges();
            }
            catch (Exception e)
            {
                // Any failure from the context surfaces as ApplicationException; the original
                // exception, such as a validation or update error, is kept as InnerException and
                // holds the cause.
                throw new ApplicationException(sbErrorList.ToString(), e);
            }
        }

        public void Rollback()
        {
            Context.Rollback();
        }

        public void Dispose()
        {
            // Guards against a Context that was set to null through the public setter.
            if (Context != null)
                Context.Dispose();
        }
    }
}
