/*
 * Extends the generated MedicalExamJournalDBEntities context to implement IDbContext for the unit
 * of work. ChangeTracker and Entry are explicit implementations that forward to the base members.
 * Find hands out the whole set as a query. Rollback undoes unsaved tracked changes in memory.
 * AttachObjectInState moves an entity into a requested state.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using System.Data.Entity;
using System.Linq;

namespace MedicalExamJournal.DbLayer.UnitOfWork
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class MedicalExamJournalExtender : MedicalExamJournalDBEntities, IDbContext
    {
        #region Implementation of IDbContext

        DbChangeTracker IDbContext.ChangeTracker
        {
            get
            {
                return ChangeTracker;
            }
        }

        DbEntityEntry<T> IDbContext.Entry<T>(T c)
        {
            return Entry(c);
        }

        #endregion

        public IQueryable<T> Find<T>() where T : class
        {
            return Set<T>();
        }

        /// <summary>
        /// Drops the tracked changes that were not saved: added entities are detached, modified and
        /// deleted ones get their original values back and become unchanged.
        /// </summary>
        public void Rollback()
        {
            // ToList snapshots the entries first, because detaching Added entries changes the
            // tracker's collection while the loop runs.
            foreach (var entry in ChangeTracker.Entries().ToList())
            {
                if (entry.State == EntityState.Added)
                {
                    entry.State = EntityState.Detached;
                }
                else if (entry.State == EntityState.Modified || entry.State == EntityState.Deleted)
                {
                    // Restoring the original values before setting Unchanged matters; flipping the
                    // state alone would keep the edited values in memory. Unchanged and Detached
                    // entries are left as they are.
                    entry.CurrentValues.SetValues(entry.OriginalValues);
                    entry.State = EntityState.Unchanged;
                }
            }
        }

        public void AttachObjectInState<T>(T item, EntityState state) where T : class
        {
            var entry = Entry(item);

            if (entry == null)
            {
                Set<T>().Attach(item);
                entry = Entry(item);
            }

            // Setting State on a detached entry attaches it in that state. For example,
            // RegisterNew on a fresh entity goes from Detached to Added. The check skips the write
            // when the entry is already in the requested state.
            if (entry.State != state)
                entry.State = state;
        }
    }
}
