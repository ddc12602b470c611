/*
 * Abstraction over an Entity Framework context. It covers typed sets and entries, change tracking
 * and saving, and adds Rollback of unsaved changes and attaching an entity in a given state, which
 * the unit of work relies on.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IDbContext : IDisposable
    {
        DbChangeTracker ChangeTracker { get; }
        DbSet<T> Set<T>() where T : class;
        /// <summary>
        /// Returns every row of T as a query, not a single-key lookup as DbSet.Find does.
        /// </summary>
        IQueryable<T> Find<T>() where T : class;
        DbEntityEntry<T> Entry<T>(T entity) where T: class;
        int SaveChanges();
        void Rollback();
        void AttachObjectInState<T>(T item, EntityState state) where T : class;
    }
}
