/*
 * Reads and writes Employees records, mapping them to and from EmployeesDTO, where the DTO's
 * IdConfigurationClientOrganizations carries the entity's IdClientOrganizations. Reads skip rows
 * whose Deleted is true, and the list reads sort by last name, first name, then patronymic.
 * Several reads pull the sorted rows into memory and apply the organization and name filters
 * there. Each writing method registers its entities with the shared unit of work and calls
 * SaveChanges once. Delete is soft: it flags the employee and its inspections instead of removing
 * them, and GetCountFiltered and GetPartOfDataFiltered apply the same filter, so counts match
 * pages.
 */
namespace MedicalExamJournal.DbLayer.Repository
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using MedicalExamJournal.DbLayer.Interfaces;
    using MedicalExamJournal.DbLayer.UnitOfWork;
    using MedicalExamJournal.DomainLayer.Organization;

    public class EmployeesRepository : RepositoryBase, IEmployeesRepository
    {
        public EmployeesRepository(IUnitOfWork unitOfWork) 
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Lists the live employees of organization Id that are free for a new inspection. Anyone
        /// who has an inspection with IsCompleted equal to 0 is left out; an empty list comes back
        /// when none qualify.
        /// </summary>
        public IEnumerable<EmployeesDTO> GetEmployeesByOrganizationIdForNewInspection(long Id)
        {
            // Collects the employee ids of inspections whose IsCompleted is 0. The result is not
            // turned into a list here; it is only used by the Contains test in the employee query
            // below.
            var notSupportedEmployees = Set<Inspection>().Where(x => x.IsCompleted == 0).Select(x => x.IdEmployees);
            // ToList ends the store query, so the organization match below runs in memory over
            // every remaining live employee. Where keeps the name order set here.
            IEnumerable<Employees> query = this.Set<Employees>()
                .Where(x => x.Deleted == false  && !notSupportedEmployees.Contains(x.Id))
                .OrderBy(x => x.LastName)
                .ThenBy(x => x.FirstName)
                .ThenBy(x => x.Patronymic)
                .ToList();

            query = query.Where(employee => employee.IdClientOrganizations.Equals(Id));

            // The mapped DTOs leave IdConfigurationClientOrganizations unset, unlike GetById.
            // ToList hands the caller a finished list rather than a deferred query.
            return query
            .Select(clientInfo => new EmployeesDTO
            {
                Id = clientInfo.Id,
                LastName = clientInfo.LastName,
                FirstName = clientInfo.FirstName,
                Patronymic = clientInfo.Patronymic,
                IsMale = clientInfo.IsMale,
                BirthDay = clientInfo.BirthDay,
                PressureUpper = clientInfo.PressureUpper,
                PressureLower = clientInfo.PressureLower,
                Pulse = clientInfo.Pulse,
                PhotoPath = clientInfo.PhotoPath,
                IdEmployeeCategories = clientInfo.IdEmployeeCategories,
                DriversLicenseNumber = clientInfo.DriversLicenseNumber,
                DriversLicenseCategory = clientInfo.DriversLicenseCategory,
                VehicleNumber = clientInfo.VehicleNumber,
                VehicleBrand = clientInfo.VehicleBrand,
                PersonalNumber = clientInfo.PersonalNumber,
                DepartmentName = clientInfo.DepartmentName,
                EmployeementTerm = clientInfo.EmployeementTerm,
                Adress = clientInfo.Adress,
                AdditionalInfo = clientInfo.AdditionalInfo,
                Phone1 = clientInfo.Phone1,
                Phone2 = clientInfo.Phone2,
                Phone3 = clientInfo.Phone3
            })
            .ToList();
        }

        /// <summary>
        /// Same as the method above, without the open-inspection exclusion. It returns all live
        /// employees of organization Id sorted by name, or an empty list when none match.
        /// </summary>
        public IEnumerable<EmployeesDTO> GetEmployeesByOrganizationId(long Id)
        {
            var liveEmployees = this.Set<Employees>()
                .Where(x => x.Deleted == false)
                .OrderBy(x => x.LastName)
                .ThenBy(x => x.FirstName)
                .ThenBy(x => x.Patronymic)
                .ToList();

            var query = liveEmployees
                .Where(employee => employee.IdClientOrganizations.Equals(Id));

            return query
            .Select(clientInfo => new EmployeesDTO
            {
                Id = clientInfo.Id,
                LastName = clientInfo.LastName,
                FirstName = clientInfo.FirstName,
                Patronymic = clientInfo.Patronymic,
                IsMale = clientInfo.IsMale,
                BirthDay = clientInfo.BirthDay,
                PressureUpper = clientInfo.PressureUpper,
                PressureLower = clientInfo.PressureLower,
                Pulse = clientInfo.Pulse,
                PhotoPath = clientInfo.PhotoPath,
                IdEmployeeCategories = clientInfo.IdEmployeeCategories,
                DriversLicenseNumber = clientInfo.DriversLicenseNumber,
                DriversLicenseCategory = clientInfo.DriversLicenseCategory,
                VehicleNumber = clientInfo.VehicleNumber,
                VehicleBrand = clientInfo.VehicleBrand,
                PersonalNumber = clientInfo.PersonalNumber,
                DepartmentName = clientInfo.DepartmentName,
                EmployeementTerm = clientInfo.EmployeementTerm,
                Adress = clientInfo.Adress,
                AdditionalInfo = clientInfo.AdditionalInfo,
                Phone1 = clientInfo.Phone1,
                Phone2 = clientInfo.Phone2,
                Phone3 = clientInfo.Phone3
            })
            .ToList();
        }

        /// <summary>
        /// Id is copied from the DTO, and Deleted is not set here, so the entity keeps whatever
        /// default Employees gives it. The DTO's IdConfigurationClientOrganizations becomes the
        /// entity's IdClientOrganizations.
        /// </summary>
        public long Create(EmployeesDTO clientInfo)
        {
            var employee = new Employees
            {
                Id = clientInfo.Id,
                IdClientOrganizations = clientInfo.IdConfigurationClientOrganizations,
                LastName = clientInfo.LastName,
                FirstName = clientInfo.FirstName,
                Patronymic = clientInfo.Patronymic,
                IsMale = clientInfo.IsMale,
                BirthDay = clientInfo.BirthDay,
                PressureUpper = clientInfo.PressureUpper,
                PressureLower = clientInfo.PressureLower,
                Pulse = clientInfo.Pulse,
                PhotoPath = clientInfo.PhotoPath,
                IdEmployeeCategories = clientInfo.IdEmployeeCategories,
                DriversLicenseNumber = clientInfo.DriversLicenseNumber,
                DriversLicenseCategory = clientInfo.DriversLicenseCategory,
                VehicleNumber = clientInfo.VehicleNumber,
                VehicleBrand = clientInfo.VehicleBrand,
                PersonalNumber = clientInfo.PersonalNumber,
                DepartmentName = clientInfo.DepartmentName,
                EmployeementTerm = clientInfo.EmployeementTerm,
                Adress = clientInfo.Adress,
                AdditionalInfo = clientInfo.AdditionalInfo,
                Phone1 = clientInfo.Phone1,
                Phone2 = clientInfo.Phone2,
                Phone3 = clientInfo.Phone3
            };
            _unitOfWork.RegisterNew(employee);
            _unitOfWork.SaveChanges();
            // Reads Id after SaveChanges, so whatever value the save leaves in the entity is what
            // the caller receives.
            return employee.Id;
        }

        /// <summary>
        /// Returns null both for an unknown Id and for a soft-deleted employee, so a caller cannot
        /// tell the two apart.
        /// </summary>
        public EmployeesDTO GetById(long Id)
        {
            var employee = this.Set<Employees>()
                .Where(x => x.Deleted == false)
                .FirstOrDefault(x => x.Id == Id);

            if (employee == null)
            {
                return null;
            }

            // This is the only read in the class that fills IdConfigurationClientOrganizations,
            // which makes its DTO fit for passing straight to Update.
            return new EmployeesDTO
            {
                Id = employee.Id,
                IdConfigurationClientOrganizations = employee.IdClientOrganizations,
                LastName = employee.LastName,
                FirstName = employee.FirstName,
                Patronymic = employee.Patronymic,
                IsMale = employee.IsMale,
                BirthDay = employee.BirthDay,
                PressureUpper = employee.PressureUpper,
                PressureLower = employee.PressureLower,
                Pulse = employee.Pulse,
                PhotoPath = employee.PhotoPath,
                IdEmployeeCategories = employee.IdEmployeeCategories,
                DriversLicenseNumber = employee.DriversLicenseNumber,
                DriversLicenseCategory = employee.DriversLicenseCategory,
                VehicleNumber = employee.VehicleNumber,
                VehicleBrand = employee.VehicleBrand,
                PersonalNumber = employee.PersonalNumber,
                DepartmentName = employee.DepartmentName,
                EmployeementTerm = employee.EmployeementTerm,
                Adress = employee.Adress,
                AdditionalInfo = employee.AdditionalInfo,
                Phone1 = employee.Phone1,
                Phone2 = employee.Phone2,
                Phone3 = employee.Phone3
            };
        }

        /// <summary>
        /// Does nothing when the employee is missing or soft-deleted. Otherwise every field is
        /// overwritten from the DTO, the organization included, so the DTO must carry all values,
        /// not only changed ones. Id and Deleted stay as stored.
        /// </summary>
        public void Update(EmployeesDTO clientInfo)
        {
            var employee = this.Set<Employees>().Where(x => x.Deleted == false)
                .FirstOrDefault(x => x.Id == clientInfo.Id);

            if (employee == null)
            {
                return;
            }

            employee.LastName = clientInfo.LastName;
            employee.FirstName = clientInfo.FirstName;
            employee.Patronymic = clientInfo.Patronymic;
            employee.IsMale = clientInfo.IsMale;
            employee.BirthDay = clientInfo.BirthDay;
            employee.IdClientOrganizations = clientInfo.IdConfigurationClientOrganizations;
            employee.PressureUpper = clientInfo.PressureUpper;
            employee.PressureLower = clientInfo.PressureLower;
            employee.Pulse = clientInfo.Pulse;
            employee.PhotoPath = clientInfo.PhotoPath;
            employee.IdEmployeeCategories = clientInfo.IdEmployeeCategories;
            employee.DriversLicenseNumber = clientInfo.DriversLicenseNumber;
            employee.DriversLicenseCategory = clientInfo.DriversLicenseCategory;
            employee.VehicleNumber = clientInfo.VehicleNumber;
            employee.VehicleBrand = clientInfo.VehicleBrand;
            employee.PersonalNumber = clientInfo.PersonalNumber;
            employee.DepartmentName = clientInfo.DepartmentName;
            employee.EmployeementTerm = clientInfo.EmployeementTerm;
            employee.Adress = clientInfo.Adress;
            employee.AdditionalInfo = clientInfo.AdditionalInfo;
            employee.Phone1 = clientInfo.Phone1;
            employee.Phone2 = clientInfo.Phone2;
            employee.Phone3 = clientInfo.Phone3;

            _unitOfWork.RegisterChanged(employee);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Unlike the reads, this lookup ignores Deleted, so deleting an already deleted employee
        /// runs again and re-flags the employee and every inspection.
        /// </summary>
        public void Delete(EmployeesDTO clientInfo)
        {
            var clientInDb = this.Set<Employees>().FirstOrDefault(x => x.Id == clientInfo.Id);
            if (clientInDb == null)
            {
                return;
            }

            // All inspections of the employee are loaded, whether or not they are already deleted,
            // before any flag changes.
            var clientInspectionsInDb = this.Set<Inspection>().Where(x => x.IdEmployees == clientInDb.Id).ToList();
            clientInDb.Deleted = true;

            // Each inspection is flagged and registered on its own. Nothing is saved until the
            // single SaveChanges below, which writes the employee and all its inspections in one
            // call.
            foreach (var inspection in clientInspectionsInDb)
            {
                inspection.Deleted = true;
                _unitOfWork.RegisterChanged(inspection);
            }

            _unitOfWork.RegisterChanged(clientInDb);
            _unitOfWork.SaveChanges();
        }

        /// <summary>
        /// Counts live employees of filter.IdConfigurationClientOrganizations whose name, built as
        /// "LastName FirstName Patronymic" and upper-cased, contains filter.Filter trimmed and
        /// upper-cased. Example: Filter " iva " becomes "IVA" and matches "IVANOV PETR SERGEEVICH".
        /// An empty Filter matches every name, giving the organization's whole live headcount.
        /// </summary>
        public int GetCountFiltered(EmployeesDTO filter)
        {
            // query is typed IEnumerable, so the name and organization Where calls on the next
            // statement and Count run in memory. The sort does not change the count.
            IEnumerable<Employees> query = this.Set<Employees>()
                .OrderBy(x => x.LastName)
                .ThenBy(x => x.FirstName)
                .ThenBy(x => x.Patronymic)
                .Where(x => x.Deleted == false);
            query = query.Where(x => (x.LastName + " " + x.FirstName + " " + x.Patronymic).ToUpper()
                .Contains(filter.Filter.ToUpper().Trim()))
                .Where(x => x.IdClientOrganizations == filter.IdConfigurationClientOrganizations);
            return query.Count();
        }

        /// <summary>
        /// Returns one page of the matches that GetCountFiltered counts, using the same name and
        /// organization filters and the same order. Skip and Take run after filtering, so skip=20
        /// and limit=10 give matches 21 to 30, and a skip past the end gives an empty list.
        /// </summary>
        public List<EmployeesDTO> GetPartOfDataFiltered(int skip, int limit, EmployeesDTO filter)
        {
            // AsEnumerable comes before the Deleted check, so the store returns every employee,
            // sorted, and even the soft-delete filter runs in memory.
            var query = this.Set<Employees>()
                .OrderBy(x => x.LastName)
                .ThenBy(x => x.FirstName)
                .ThenBy(x => x.Patronymic)
                .AsEnumerable()
                .Where(x => x.Deleted == false);

            var page = query.Where(x => (x.LastName + " " + x.FirstName + " " + x.Patronymic)
                .ToUpper().Contains(filter.Filter.ToUpper().Trim()))
                .Where(x => x.IdClientOrganizations == filter.IdConfigurationClientOrganizations)
                .Skip(skip)
                .Take(limit);

            var result = page.Select(employeeInfo => new EmployeesDTO
            {
                Id = employeeInfo.Id,
                LastName = employeeInfo.LastName,
                FirstName = employeeInfo.FirstName,
                Patronymic = employeeInfo.Patronymic,
                IsMale = employeeInfo.IsMale,
                BirthDay = employeeInfo.BirthDay,
                PressureUpper = employeeInfo.PressureUpper,
                PressureLower = employeeInfo.PressureLower,
                Pulse = employeeInfo.Pulse,
                PhotoPath = employeeInfo.PhotoPath,
                IdEmployeeCategories = employeeInfo.IdEmployeeCategories,
                DriversLicenseNumber = employeeInfo.DriversLicenseNumber,
                DriversLicenseCategory = employeeInfo.DriversLicenseCategory,
                VehicleNumber = employeeInfo.VehicleNumber,
                VehicleBrand = employeeInfo.VehicleBrand,
                PersonalNumber = employeeInfo.PersonalNumber,
                DepartmentName = employeeInfo.DepartmentName,
                EmployeementTerm = employeeInfo.EmployeementTerm,
                Adress = employeeInfo.Adress,
                AdditionalInfo = employeeInfo.AdditionalInfo,
                Phone1 = employeeInfo.Phone1,
                Phone2 = employeeInfo.Phone2,
                Phone3 = employeeInfo.Phone3
            })
            .ToList();

            return result;
        }

        /// <summary>
        /// Despite its name this returns the list, not a count: the same employees that
        /// GetEmployeesByOrganizationIdFiltered gives for these arguments.
        /// </summary>
        public List<EmployeesDTO> GetEmployeesByOrganizationIdCountFiltered(long Id, string filter)
        {
            // Forwards both arguments unchanged, so the two methods share one query and the same
            // behaviour for any filter value.
            return GetEmployeesByOrganizationIdFiltered(Id, filter);
        }

        /// <summary>
        /// The filter is trimmed and upper-cased once, before the query. A null filter throws here,
        /// before the store is read, and an empty one matches every live employee of the
        /// organization.
        /// </summary>
        public List<EmployeesDTO> GetEmployeesByOrganizationIdFiltered(long Id, string filter)
        {
            var filterUpper = filter.Trim().ToUpper();
            IEnumerable<Employees> liveEmployees = this.Set<Employees>()
                .OrderBy(x => x.LastName)
                .ThenBy(x => x.FirstName)
                .ThenBy(x => x.Patronymic)
                .Where(x => x.Deleted == false);

            // Typing liveEmployees as IEnumerable makes this Where and everything after it run in memory. The
            // database sends all live employees, sorted, and the name and organization filters are
            // applied here.
            IEnumerable<Employees> nameMatches = liveEmployees.Where(x => (x.LastName + " " + x.FirstName + " " + x.Patronymic).ToUpper()
                .Contains(filterUpper));

            // The organization match follows the name match. Both run in memory, so their order
            // does not change the result, and Where keeps the name sort.
            var query = nameMatches.Where(employee => employee.IdClientOrganizations.Equals(Id));

            // Gives the same DTO shape as the other list reads, without
            // IdConfigurationClientOrganizations. ToList makes the caller get a fixed list.
            return query
            .Select(clientInfo => new EmployeesDTO
            {
                Id = clientInfo.Id,
                LastName = clientInfo.LastName,
                FirstName = clientInfo.FirstName,
                Patronymic = clientInfo.Patronymic,
                IsMale = clientInfo.IsMale,
                BirthDay = clientInfo.BirthDay,
                PressureUpper = clientInfo.PressureUpper,
                PressureLower = clientInfo.PressureLower,
                Pulse = clientInfo.Pulse,
                PhotoPath = clientInfo.PhotoPath,
                IdEmployeeCategories = clientInfo.IdEmployeeCategories,
                DriversLicenseNumber = clientInfo.DriversLicenseNumber,
                DriversLicenseCategory = clientInfo.DriversLicenseCategory,
                VehicleNumber = clientInfo.VehicleNumber,
                VehicleBrand = clientInfo.VehicleBrand,
                PersonalNumber = clientInfo.PersonalNumber,
                DepartmentName = clientInfo.DepartmentName,
                EmployeementTerm = clientInfo.EmployeementTerm,
                Adress = clientInfo.Adress,
                AdditionalInfo = clientInfo.AdditionalInfo,
                Phone1 = clientInfo.Phone1,
                Phone2 = clientInfo.Phone2,
                Phone3 = clientInfo.Phone3
            })
            .ToList();
        }

    }
}
