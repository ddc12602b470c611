/*
 * Stores and reads the settings that say which employee fields are shown, as one flag per field.
 * Both methods work through the unit of work handed to the base class: the getter turns the first
 * non-deleted settings row into a DTO, and UpdateOrCreate writes a DTO back. It overwrites the
 * organization's live row if there is one and inserts a new row if not. When no live row exists,
 * the getter returns a DTO with every field flag switched on.
 */
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer;
using MedicalExamJournal.DomainLayer.Organization;
using System.Data.Entity;
using System.Linq;

namespace MedicalExamJournal.DbLayer.Repository
{
    /// <summary>
    /// Reads go through Set&lt;EmployeeVisible&gt;() and writes through _unitOfWork, and neither is
    /// declared here, so both come from RepositoryBase.
    /// </summary>
    public class EmployeeVisibleRepository : RepositoryBase, IEmployeeVisibleRepository
    {
        /// <summary>
        /// The unit of work is only passed to RepositoryBase; this class keeps no state of its own.
        /// </summary>
        public EmployeeVisibleRepository(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Despite its name, this method takes no organization id and applies no organization
        /// filter.
        /// </summary>
        public EmployeeVisibleDTO GetByMainOrganizationId()
        {
            // Returns the first row whose Deleted is false, whatever its IdMainOrganization. There
            // is no OrderBy, so if several live rows exist, which one is returned depends on the
            // query's natural order.
            EmployeeVisible clientVisible = Set<EmployeeVisible>().Where(x => x.Deleted == false).FirstOrDefault();
            // No live row means nothing has been configured yet, so the caller gets settings
            // rather than null.
            if (clientVisible == null)
            {
                // Every field flag is true and Deleted is false. Id and IdMainOrganization are not
                // set, so they keep their type defaults; a DTO built here carries no organization
                // link until the caller fills it in.
                return new EmployeeVisibleDTO()
                {
                    IsMale = true,
                    BirthDay = true,
                    Pressure = true,
                    Pulse = true,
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
                    Deleted = false,
                    MainOrganizationHead = true,
                    EmployeementCategory = true
                };
            }

            // Copies the entity into a new DTO field by field, so changing the returned DTO does
            // not touch the tracked entity.
            return new EmployeeVisibleDTO()
            {
                Id = clientVisible.Id,
                IdMainOrganization = clientVisible.IdMainOrganization,
                IsMale = clientVisible.IsMale,
                BirthDay = clientVisible.BirthDay,
                Pressure = clientVisible.Pressure,
                Pulse = clientVisible.Pulse,
                Photo = clientVisible.Photo,
                DriversLicenseNumber = clientVisible.DriversLicenseNumber,
                DriversLicenseCategory = clientVisible.DriversLicenseCategory,
                VehicleNumber = clientVisible.VehicleNumber,
                VehicleBrand = clientVisible.VehicleBrand,
                PersonalNumber = clientVisible.PersonalNumber,
                DepartmentName = clientVisible.DepartmentName,
                EmployeementTerm = clientVisible.EmployeementTerm,
                Adress = clientVisible.Adress,
                AdditionalInfo = clientVisible.AdditionalInfo,
                Phone1 = clientVisible.Phone1,
                Phone2 = clientVisible.Phone2,
                Phone3 = clientVisible.Phone3,
                Deleted = clientVisible.Deleted,
                MainOrganizationHead = clientVisible.MainOrganizationHead,
                EmployeementCategory = clientVisible.EmployeementCategory
            };
        }

        /// <summary>
        /// Saves immediately in either branch, so each call is its own save and not part of a
        /// larger batch.
        /// </summary>
        public void UpdateOrCreate(EmployeeVisibleDTO clientVisibleInfo)
        {
            // Unlike the getter, this lookup matches the DTO's IdMainOrganization, and it ignores
            // rows already marked deleted.
            EmployeeVisible clientVisible = Set<EmployeeVisible>().Where(x => x.Deleted == false)
                .Where(x => x.IdMainOrganization == clientVisibleInfo.IdMainOrganization).FirstOrDefault();
            if (clientVisible != null)
            {
                // Deleted is taken from the DTO. For example, passing Deleted = true hides this
                // row from both lookups, so the next UpdateOrCreate for that organization goes to
                // the insert branch and makes a new row.
                clientVisible.Deleted = clientVisibleInfo.Deleted;
                clientVisible.IsMale = clientVisibleInfo.IsMale;
                clientVisible.BirthDay = clientVisibleInfo.BirthDay;
                clientVisible.Pressure = clientVisibleInfo.Pressure;
                clientVisible.Pulse = clientVisibleInfo.Pulse;
                clientVisible.Photo = clientVisibleInfo.Photo;
                clientVisible.DriversLicenseNumber = clientVisibleInfo.DriversLicenseNumber;
                clientVisible.DriversLicenseCategory = clientVisibleInfo.DriversLicenseCategory;
                clientVisible.VehicleNumber = clientVisibleInfo.VehicleNumber;
                clientVisible.VehicleBrand = clientVisibleInfo.VehicleBrand;
                clientVisible.PersonalNumber = clientVisibleInfo.PersonalNumber;
                clientVisible.DepartmentName = clientVisibleInfo.DepartmentName;
                clientVisible.EmployeementTerm = clientVisibleInfo.EmployeementTerm;
                clientVisible.Adress = clientVisibleInfo.Adress;
                clientVisible.AdditionalInfo = clientVisibleInfo.AdditionalInfo;
                clientVisible.Phone1 = clientVisibleInfo.Phone1;
                clientVisible.Phone2 = clientVisibleInfo.Phone2;
                clientVisible.Phone3 = clientVisibleInfo.Phone3;
                clientVisible.MainOrganizationHead = clientVisibleInfo.MainOrganizationHead;
                clientVisible.EmployeementCategory = clientVisibleInfo.EmployeementCategory;
                // The row is registered as changed before SaveChanges so that the unit of work
                // includes these edits in the save.
                _unitOfWork.RegisterChanged<EmployeeVisible>(clientVisible);
                _unitOfWork.SaveChanges();
            }
            else
            {
                // IdMainOrganization is set only here; in the update branch the matched row
                // already has the same value.
                clientVisible = new EmployeeVisible();
                clientVisible.IdMainOrganization = clientVisibleInfo.IdMainOrganization;
                clientVisible.Deleted = clientVisibleInfo.Deleted;
                clientVisible.IsMale = clientVisibleInfo.IsMale;
                clientVisible.BirthDay = clientVisibleInfo.BirthDay;
                clientVisible.Pressure = clientVisibleInfo.Pressure;
                clientVisible.Pulse = clientVisibleInfo.Pulse;
                clientVisible.Photo = clientVisibleInfo.Photo;
                clientVisible.DriversLicenseNumber = clientVisibleInfo.DriversLicenseNumber;
                clientVisible.DriversLicenseCategory = clientVisibleInfo.DriversLicenseCategory;
                clientVisible.VehicleNumber = clientVisibleInfo.VehicleNumber;
                clientVisible.VehicleBrand = clientVisibleInfo.VehicleBrand;
                clientVisible.PersonalNumber = clientVisibleInfo.PersonalNumber;
                clientVisible.DepartmentName = clientVisibleInfo.DepartmentName;
                clientVisible.EmployeementTerm = clientVisibleInfo.EmployeementTerm;
                clientVisible.Adress = clientVisibleInfo.Adress;
                clientVisible.AdditionalInfo = clientVisibleInfo.AdditionalInfo;
                clientVisible.Phone1 = clientVisibleInfo.Phone1;
                clientVisible.Phone2 = clientVisibleInfo.Phone2;
                clientVisible.Phone3 = clientVisibleInfo.Phone3;
                clientVisible.MainOrganizationHead = clientVisibleInfo.MainOrganizationHead;
                clientVisible.EmployeementCategory = clientVisibleInfo.EmployeementCategory;
                // The new row is registered with the unit of work before SaveChanges. Its Id is
                // not copied from the DTO, so any Id the caller sends is ignored on insert.
                _unitOfWork.RegisterNew<EmployeeVisible>(clientVisible);
                _unitOfWork.SaveChanges();
            }
        }
    }
}
