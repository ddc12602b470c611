/*
 * A data-access repository for employee categories. It reads active rows (those with Deleted
 * unset), creates and updates them, and maps each one to EmployeeCategoriesDTO with Id,
 * Description and ColorCodeHex. Deletion goes through RegisterDeleted instead of setting the
 * Deleted flag that the reads test. The filtered listing loads every active category and matches
 * its description in memory, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DomainLayer.Organization;
using MedicalExamJournal.DbLayer.UnitOfWork;

namespace MedicalExamJournal.DbLayer.Repository
{
    public class EmployeeCategoriesRepository : RepositoryBase, IEmployeeCategoriesRepository
    {
        public EmployeeCategoriesRepository(IUnitOfWork unitOfWork) : base(unitOfWork) { }

        public IEnumerable<EmployeeCategoriesDTO> GetAll()
        {
            // The projection is part of the query, and ToList runs it at once, so the returned
            // sequence is not deferred.
            var EmpCategories = Set<EmployeeCategories>().Where(x => x.Deleted == false);
            return EmpCategories.Select(x => new EmployeeCategoriesDTO
            {
                Id = x.Id,
                Description = x.Description,
                ColorCodeHex = x.ColorCodeHex
            }).ToList();
        }

        /// <summary>
        /// Создание категории сотрудников
        /// </summary>
        /// <returns>Id созданной категории сотрудников</returns>
        public long Create(EmployeeCategoriesDTO clientInfo)
        {
            // Unlike the client repository, the Id is copied from the DTO, so the caller's Id
            // value goes into the new entity.
            var employeeCategory = new EmployeeCategories
            {
                Id = clientInfo.Id,
                Description = clientInfo.Description,
                ColorCodeHex = clientInfo.ColorCodeHex
            };
            _unitOfWork.RegisterNew<EmployeeCategories>(employeeCategory);
            _unitOfWork.SaveChanges();
            // The Id is read after SaveChanges, so it reflects whatever the save assigned or kept.
            return employeeCategory.Id;
        }

        public EmployeeCategoriesDTO GetById(long Id)
        {
            var employeeCategory = Set<EmployeeCategories>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == Id);
            if (employeeCategory == null)
            {
                return null;
            }
            return new EmployeeCategoriesDTO
            {
                Id = employeeCategory.Id,
                Description = employeeCategory.Description,
                ColorCodeHex = employeeCategory.ColorCodeHex
            };
        }

        /// <summary>
        /// Обновление категории сотрудников
        /// </summary>
        public void Update(EmployeeCategoriesDTO clientInfo)
        {
            // A missing or soft-deleted category is ignored without an error, and only Description
            // and ColorCodeHex are changed.
            var employeeCategory = Set<EmployeeCategories>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == clientInfo.Id);
            if (employeeCategory == null)
            {
                return;
            }
            employeeCategory.Description = clientInfo.Description;
            employeeCategory.ColorCodeHex = clientInfo.ColorCodeHex;
            _unitOfWork.RegisterChanged<EmployeeCategories>(employeeCategory);
            _unitOfWork.SaveChanges();
        }


        /// <summary>
        /// Only the DTO's Id is used to find the row. An unknown or already-deleted Id returns
        /// without doing anything.
        /// </summary>
        public void Delete(EmployeeCategoriesDTO clientInfo)
        {
            var employeeCategory = Set<EmployeeCategories>().Where(x => x.Deleted == false).FirstOrDefault(x => x.Id == clientInfo.Id);

            if (employeeCategory == null)
            {
                return;
            }

            // Removal is registered through RegisterDeleted instead of setting Deleted, so this
            // row is handled differently from the soft-deleted rows the reads skip.
            _unitOfWork.RegisterDeleted<EmployeeCategories>(employeeCategory);
            _unitOfWork.SaveChanges();
        }

        public IEnumerable<EmployeeCategoriesDTO> GetAllFiltered(string filter)
        {
            // Every active category is loaded first, so the text match below runs in memory.
            var categories =  this.Set<EmployeeCategories>()
                .Where(x => x.Deleted == false)
                .ToList();

            // The filter is upper-cased but not trimmed, and a null filter throws here. An empty
            // filter matches every category that has a description.
            var UpperFilter = filter.ToUpper();

            // Categories with a null Description are skipped before ToUpper is called, so they
            // never appear in filtered results. For example, "drv" matches "Drivers".
            var Filtered = categories.Where(x => x.Description != null && x.Description.ToUpper().Contains(UpperFilter));

            return  Filtered
                .Select(x => new EmployeeCategoriesDTO
                {
                    Id = x.Id,
                    Description = x.Description,
                    ColorCodeHex = x.ColorCodeHex
                }).ToList();
        }
    }
}
