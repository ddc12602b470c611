/*
 * Stores and reads one set of boolean print flags, kept as EmployeePrintable rows and handed out
 * as EmployeePrintableDTO, with one flag per employee field such as photo, licence, vehicle,
 * phones, pressure and pulse. Reading takes the first live row or, when there is none, returns a
 * DTO with every flag on. Writing either updates the live row for the DTO's IdMainOrganization or
 * adds a new row. Each write registers its entity with the shared unit of work through
 * RegisterChanged or RegisterNew, then calls SaveChanges within the same call.
 */
namespace MedicalExamJournal.DbLayer.Repository
{
    using System.Linq;
    using MedicalExamJournal.DbLayer.Interfaces;
    using MedicalExamJournal.DbLayer.UnitOfWork;
    using MedicalExamJournal.DomainLayer.Organization;

    public class EmployeePrintableRepository : RepositoryBase, IEmployeePrintableRepository
    {
        public EmployeePrintableRepository(IUnitOfWork unitOfWork) 
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Takes no organization id and returns the first row whose Deleted is false, whatever its
        /// IdMainOrganization. When there are several live rows, the query sets no order among
        /// them.
        /// </summary>
        public EmployeePrintableDTO GetByMainOrganizationId()
        {
            var employeePrintable = this.Set<EmployeePrintable>()
                .Where(x => x.Deleted == false)
                .FirstOrDefault();

            // With no live row the caller still gets a usable DTO: every flag is true, Deleted is
            // false, and Id and IdMainOrganization keep their defaults. Nothing is written to the
            // store on this path.
            if (employeePrintable == null)
            {
                return new EmployeePrintableDTO
                {
                    Deleted = false,
                    Photo = true,
                    DriversLicenseNumber = true,
                    DriversLicenseCategory = true,
                    VehicleNumber = true,
                    VehicleBrand = true,
                    PersonalNumber = true,
                    DepartmentName = true,
                    EmployeementTerm = true,
                    Adress = true,
                    AdditionalInfo = true,
                    Phone1 = true,
                    Phone2 = true,
                    Phone3 = true,
                    Pressure = true,
                    Pulse = true,
                    EmployeementCategory = true
                };
            }

            // Copies every column, Id and IdMainOrganization included, so passing the DTO back to
            // UpdateOrCreate finds a live row with the same IdMainOrganization.
            return new EmployeePrintableDTO
            {
                Id = employeePrintable.Id,
                IdMainOrganization = employeePrintable.IdMainOrganization,
                Photo = employeePrintable.Photo,
                DriversLicenseNumber = employeePrintable.DriversLicenseNumber,
                DriversLicenseCategory = employeePrintable.DriversLicenseCategory,
                VehicleNumber = employeePrintable.VehicleNumber,
                VehicleBrand = employeePrintable.VehicleBrand,
                PersonalNumber = employeePrintable.PersonalNumber,
                DepartmentName = employeePrintable.DepartmentName,
                EmployeementTerm = employeePrintable.EmployeementTerm,
                Adress = employeePrintable.Adress,
                AdditionalInfo = employeePrintable.AdditionalInfo,
                Phone1 = employeePrintable.Phone1,
                Phone2 = employeePrintable.Phone2,
                Phone3 = employeePrintable.Phone3,
                Deleted = employeePrintable.Deleted,
                Pressure = employeePrintable.Pressure,
                Pulse = employeePrintable.Pulse,
                EmployeementCategory = employeePrintable.EmployeementCategory
            };
        }

        /// <summary>
        /// A null DTO is not rejected: it leads to the last block, which adds a new all-true row,
        /// so each call with null adds one more row.
        /// </summary>
        public void UpdateOrCreate(EmployeePrintableDTO clientPrintableInfo)
        {
            if (clientPrintableInfo != null)
            {
                // Only live rows are matched on IdMainOrganization. A soft-deleted row with the
                // same id is not reused, and the new-row path runs instead.
                var employeePrintable = this.Set<EmployeePrintable>()
                    .Where(x => x.Deleted == false)
                    .FirstOrDefault(x => x.IdMainOrganization == clientPrintableInfo.IdMainOrganization);

                if (employeePrintable != null)
                {
                    // The update copies only the flags. Id, IdMainOrganization and Deleted stay as
                    // stored, so this path cannot soft-delete the row.
                    employeePrintable.Photo = clientPrintableInfo.Photo;
                    employeePrintable.DriversLicenseNumber = clientPrintableInfo.DriversLicenseNumber;
                    employeePrintable.DriversLicenseCategory = clientPrintableInfo.DriversLicenseCategory;
                    employeePrintable.VehicleNumber = clientPrintableInfo.VehicleNumber;
                    employeePrintable.VehicleBrand = clientPrintableInfo.VehicleBrand;
                    employeePrintable.PersonalNumber = clientPrintableInfo.PersonalNumber;
                    employeePrintable.DepartmentName = clientPrintableInfo.DepartmentName;
                    employeePrintable.EmployeementTerm = clientPrintableInfo.EmployeementTerm;
                    employeePrintable.Adress = clientPrintableInfo.Adress;
                    employeePrintable.AdditionalInfo = clientPrintableInfo.AdditionalInfo;
                    employeePrintable.Phone1 = clientPrintableInfo.Phone1;
                    employeePrintable.Phone2 = clientPrintableInfo.Phone2;
                    employeePrintable.Phone3 = clientPrintableInfo.Phone3;
                    employeePrintable.Pressure = clientPrintableInfo.Pressure;
                    employeePrintable.Pulse = clientPrintableInfo.Pulse;
                    employeePrintable.EmployeementCategory = clientPrintableInfo.EmployeementCategory;
                    // The entity is marked changed and written at once; the return keeps the
                    // insert below from also running.
                    this._unitOfWork.RegisterChanged(employeePrintable);
                    this._unitOfWork.SaveChanges();

                    return;
                }

                // Unlike the update path, a new row takes Deleted from the DTO. A DTO with Deleted
                // true therefore yields a row that the live-row lookups in this class skip.
                employeePrintable = new EmployeePrintable
                {
                    IdMainOrganization = clientPrintableInfo.IdMainOrganization,
                    Deleted = clientPrintableInfo.Deleted,
                    Photo = clientPrintableInfo.Photo,
                    DriversLicenseNumber = clientPrintableInfo.DriversLicenseNumber,
                    DriversLicenseCategory = clientPrintableInfo.DriversLicenseCategory,
                    VehicleNumber = clientPrintableInfo.VehicleNumber,
                    VehicleBrand = clientPrintableInfo.VehicleBrand,
                    PersonalNumber = clientPrintableInfo.PersonalNumber,
                    DepartmentName = clientPrintableInfo.DepartmentName,
                    EmployeementTerm = clientPrintableInfo.EmployeementTerm,
                    Adress = clientPrintableInfo.Adress,
                    AdditionalInfo = clientPrintableInfo.AdditionalInfo,
                    Phone1 = clientPrintableInfo.Phone1,
                    Phone2 = clientPrintableInfo.Phone2,
                    Phone3 = clientPrintableInfo.Phone3,
                    Pressure = clientPrintableInfo.Pressure,
                    Pulse = clientPrintableInfo.Pulse,
                    EmployeementCategory = clientPrintableInfo.EmployeementCategory
                };
                this._unitOfWork.RegisterNew(employeePrintable);
                this._unitOfWork.SaveChanges();

                return;
            }

            // Uses the same all-true defaults as the fallback DTO in GetByMainOrganizationId, but
            // persists them. IdMainOrganization is not set and keeps its default.
            var clientPrintable = new EmployeePrintable
            {
                Deleted = false,
                Photo = true,
                DriversLicenseNumber = true,
                DriversLicenseCategory = true,
                VehicleNumber = true,
                VehicleBrand = true,
                PersonalNumber = true,
                DepartmentName = true,
                EmployeementTerm = true,
                Adress = true,
                AdditionalInfo = true,
                Phone1 = true,
                Phone2 = true,
                Phone3 = true,
                Pressure = true,
                Pulse = true,
                EmployeementCategory = true
            };
            this._unitOfWork.RegisterNew(clientPrintable);
            this._unitOfWork.SaveChanges();
        }
    }
}
