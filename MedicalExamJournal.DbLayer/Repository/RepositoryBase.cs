/*
 * Base for the repositories. It holds the shared unit of work, gives typed queries over its
 * context, and saves changes with a rollback on failure.
 */
namespace MedicalExamJournal.DbLayer.Repository
{
    using Interfaces;
    using System;
    using System.Data.Entity.Validation;
    using System.Linq;
    using System.Linq.Expressions;
    using UnitOfWork;

    public class RepositoryBase:IRepository
    {
        protected readonly IUnitOfWork _unitOfWork;
        public RepositoryBase(IUnitOfWork unitOfWork)
        {
            _unitOfWork = unitOfWork;
        }

        /// <summary>
        /// Queries come straight from the unit of work's context, so every repository that shares
        /// the unit of work reads the same context.
        /// </summary>
        public IQueryable<T> Set<T>() where T : class
        {
            return _unitOfWork.Context.Find<T>();
        }

        public void SaveChanges()
        {
            try
            {
                _unitOfWork.SaveChanges();
            }
            catch (Exception)
            {
                // Rolls back the unit of work before rethrowing, so the caller still gets the
                // original exception and stack trace.
                _unitOfWork.Rollback();
                throw;
            }
        }

        public void RollbackChanges()
        {
            _unitOfWork.Rollback();
        }
    }
}
