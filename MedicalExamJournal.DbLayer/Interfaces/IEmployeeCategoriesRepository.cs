/*
 * Contract for employee categories: list all or filtered by a string, lookup by Id, and create,
 * which returns a long Id, plus update and delete.
 */
using MedicalExamJournal.DomainLayer.Organization;
using System.Collections.Generic;

namespace MedicalExamJournal.DbLayer.Interfaces
{
    public interface IEmployeeCategoriesRepository
    {
        IEnumerable<EmployeeCategoriesDTO> GetAll();
        IEnumerable<EmployeeCategoriesDTO> GetAllFiltered(string filter);
        long Create(EmployeeCategoriesDTO clientInfo);
        EmployeeCategoriesDTO GetById(long Id);
        void Update(EmployeeCategoriesDTO clientInfo);
        /// <summary>
        /// Delete takes the whole DTO rather than an Id.
        /// </summary>
        void Delete(EmployeeCategoriesDTO clientInfo);
  
    }
}
