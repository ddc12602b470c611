/*
 * Reads, pages, filters, creates, updates and soft-deletes inspection records, and turns each one
 * into a DTO with a computed report section. Every read first drops rows whose Deleted flag is
 * set, then maps each entity through MakeInspectionDTO, which copies the stored fields and calls
 * FillInspectionReport to build display strings and a pass/fail verdict. The filtered count and
 * the filtered page map every non-deleted row in memory before filtering, because the filters
 * compare against report text that only exists after mapping. Writes copy DTO fields onto an
 * entity with MakeInspectionByDTO and then go through the unit of work, which is saved at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MedicalExamJournal.DbLayer.Interfaces;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.HomePage;
using System.Data.Entity;
using System.Globalization;

namespace MedicalExamJournal.DbLayer.Repository
{
	/// <summary>
	/// All data access goes through Set&lt;T&gt;() and _unitOfWork from RepositoryBase. Each write
	/// method calls SaveChanges itself, so each call is committed on its own.
	/// </summary>
	public class InspectionRepository : RepositoryBase, IInspectionRepository
	{
		public InspectionRepository(IUnitOfWork unitOfWork) : base(unitOfWork)
		{
		}

		/// <summary>
		/// Returns every non-deleted inspection, newest InspectionDate first, each with its report
		/// section filled.
		/// </summary>
		public List<InspectionDTO> GetAllInspections()
		{
			var inspections = 
				Set<Inspection>()
				.Where(x => x.Deleted == false)
				.OrderByDescending(x => x.InspectionDate)
				.ToList();

			return inspections.Select(inspection => MakeInspectionDTO(inspection)).ToList();
		}

		/// <summary>
		/// Returns null both for an unknown id and for an id whose row is soft-deleted.
		/// </summary>
		public InspectionDTO GetInspectionById(int id)
		{
			var inspection = Set<Inspection>()
				.Where(x => x.Deleted == false)
				.FirstOrDefault(x => x.Id == id);

			if (inspection == null)
			{
				return null;
			}

			return MakeInspectionDTO(inspection);
		}

		/// <summary>
		/// Pages the newest-first list, for example skip 20 and limit 10 give the 21st to 30th
		/// newest inspections. Ordering comes before Skip/Take so the pages are stable by date.
		/// </summary>
		public IEnumerable<InspectionDTO> GetPartOfData(int skip, int limit)
		{
			var inspections = Set<Inspection>()
				.Where(x => x.Deleted == false)
				.OrderByDescending(x => x.InspectionDate)
				.Skip(skip).Take(limit);

			// AsEnumerable makes the mapping run in memory, since MakeInspectionDTO is a plain
			// method with no query translation.
			return inspections.AsEnumerable().Select(inspection => MakeInspectionDTO(inspection)).ToList();
		}

		public int GetCount()
		{
			return Set<Inspection>()
				.Where(x => x.Deleted == false)
				.Count();
		}

		/// <summary>
		/// Counts rows that pass the same five filters as GetPartOfDataFiltered; the count only
		/// matches the filtered pages while both filter chains stay identical.
		/// </summary>
		public int GetCountFiltered(InspectionDTO inspectionDTO)
		{
			var count = 0;
			var inspections = Set<Inspection>()
				.Where(x => x.Deleted == false);
			// Every non-deleted row is mapped before filtering, because Doctor, Organization,
			// IsCompleted and JournalName are computed report strings, not stored columns.
			var toSelect = inspections.AsEnumerable().Select(inspection => MakeInspectionDTO(inspection)).ToList();
			// Doctor and Organization match as case-insensitive substrings, so an empty filter
			// keeps every row. The date filter is a substring of the ru-RU "dd.MM.yyyy HH:mm:ss"
			// text, so "05.03" keeps any timestamp containing it. Completion and journal must
			// match exactly unless AllFlag or JournalFlag is true, which turns that filter off.
			var result = toSelect
				.Where(x => x.ReportInfo.Doctor.ToUpper().Contains(inspectionDTO.ReportInfo.Doctor.Trim().ToUpper()))
				.Where(x => x.ReportInfo.Organization.ToUpper().Contains(inspectionDTO.ReportInfo.Organization.Trim().ToUpper()))
				.Where(x => x.InspectionDate.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.GetCultureInfo("ru-RU")).Contains(inspectionDTO.DateFilter.Trim().ToUpper()))
				.Where(x => x.ReportInfo.IsCompleted.ToUpper() == inspectionDTO.isCompletedVisible.Trim().ToUpper() || inspectionDTO.AllFlag)
				.Where(x => x.ReportInfo.JournalName.ToUpper() == inspectionDTO.JournalName.Trim().ToUpper() || inspectionDTO.JournalFlag);
			count = result.Count();
			return count;
		}
		/// <summary>
		/// Applies the same filters as GetCountFiltered, then orders newest first and pages.
		/// Skip/Take run on the in-memory list after all filtering, so limit counts filtered rows.
		/// </summary>
		public IEnumerable<InspectionDTO> GetPartOfDataFiltered(int skip, int limit, InspectionDTO inspectionDTO)
		{
			var inspections = Set<Inspection>()
				.Where(x => x.Deleted == false);
			var toSelect = inspections.AsEnumerable().Select(inspection => MakeInspectionDTO(inspection)).ToList();
			var result = toSelect
				.Where(x => x.ReportInfo.Doctor.ToUpper().Contains(inspectionDTO.ReportInfo.Doctor.Trim().ToUpper()))
				.Where(x => x.ReportInfo.Organization.ToUpper().Contains(inspectionDTO.ReportInfo.Organization.Trim().ToUpper()))
				.Where(x => x.InspectionDate.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.GetCultureInfo("ru-RU")).Contains(inspectionDTO.DateFilter.Trim().ToUpper()))
				.Where(x => x.ReportInfo.IsCompleted.ToUpper() == inspectionDTO.isCompletedVisible.Trim().ToUpper() || inspectionDTO.AllFlag)
				.Where(x => x.ReportInfo.JournalName.ToUpper() == inspectionDTO.JournalName.Trim().ToUpper() || inspectionDTO.JournalFlag)
				.OrderByDescending(x => x.InspectionDate)
				.Skip(skip).Take(limit);

			// The Skip/Take sequence is returned without ToList, so it is evaluated lazily over
			// the already mapped list each time a caller enumerates it.
			return result;
		}

		/// <summary>
		/// The return value is the entity's Id as it stands after SaveChanges, widened to long.
		/// </summary>
		public long Create(InspectionDTO inspection)
		{
			// MakeInspectionByDTO copies Id and Deleted from the DTO too, so the caller's values
			// for those fields are passed on to RegisterNew.
			var newInspection = new Inspection();
			MakeInspectionByDTO(ref newInspection, inspection);
			_unitOfWork.RegisterNew(newInspection);
			_unitOfWork.SaveChanges();
			return newInspection.Id;
		}

		/// <summary>
		/// Only a non-deleted inspection can be updated; an unknown or deleted id does nothing.
		/// Every mapped field is overwritten from the DTO, including Id and Deleted.
		/// </summary>
		public void Update(InspectionDTO inspection)
		{
			var originalInspection = Set<Inspection>()
				.Where(x => x.Deleted == false)
				.FirstOrDefault(x => x.Id == inspection.Id);
			if (originalInspection == null)
			{
				return;
			}
			// The loaded entity is overwritten in place; IdClientOrganization and ReportInfo on
			// the DTO are not written back, since they are derived.
			MakeInspectionByDTO(ref originalInspection, inspection);
			_unitOfWork.RegisterChanged(originalInspection);
			_unitOfWork.SaveChanges();
		}

		/// <summary>
		/// Soft delete: the row stays and is hidden from every query here through the Deleted flag.
		/// Deleting an id that is already deleted finds no row and does nothing.
		/// </summary>
		public void Delete(long Id)
		{
			var inspection = Set<Inspection>()
				.Where(t => t.Deleted == false)
				.FirstOrDefault(x => x.Id == Id);
			if (inspection == null)
			{
				return;
			}

			inspection.Deleted = true;

			_unitOfWork.RegisterChanged(inspection);
			_unitOfWork.SaveChanges();
		}

		/// <summary>
		/// Copies every stored field one to one, then adds two derived parts. IdClientOrganization
		/// is taken from the linked employee, and ReportInfo holds the display strings that the
		/// filters and reports read.
		/// </summary>
		private InspectionDTO MakeInspectionDTO(Inspection inspection)
		{
			var result = new InspectionDTO();

			result.Id = inspection.Id;
			result.IdUsers = inspection.IdUsers;
			result.IdEmployees = inspection.IdEmployees;
			result.InspectionDate = inspection.InspectionDate;
			result.Description = inspection.Description;
			result.Code = inspection.Code;
			result.IdCatalogJournals = inspection.IdCatalogJournals;
			result.Deleted = inspection.Deleted;
			result.IdCatalogAdditions = inspection.IdCatalogAdditions;
			result.IdCatalogComplaints = inspection.IdCatalogComplaints;
			result.IdCatalogConclusions = inspection.IdCatalogConclusions;
			result.IdCatalogPAV = inspection.IdCatalogPAV;
			result.datetime2 = inspection.datetime2;
			result.pulse2 = inspection.pulse2;
			result.pressureUpper2 = inspection.pressureUpper2;
			result.pressureLower2 = inspection.pressureLower2;
			result.datetime3 = inspection.datetime3;
			result.pulse3 = inspection.pulse3;
			result.pressureUpper3 = inspection.pressureUpper3;
			result.pressureLower3 = inspection.pressureLower3;
			result.IdCatalogStandardSigns = inspection.IdCatalogStandardSigns;
			result.IsCompleted = inspection.IsCompleted;
			result.datetime1 = inspection.datetime1;
			result.alcohol1 = inspection.alcohol1;
			result.alcohol2 = inspection.alcohol2;
			result.alcohol3 = inspection.alcohol3;
			result.pulse1 = inspection.pulse1;
			result.pressureUpper1 = inspection.pressureUpper1;
			result.pressureLower1 = inspection.pressureLower1;
			result.temperature1 = inspection.temperature1;
			result.IdTools = inspection.IdTools;
			result.IdTestPav = inspection.IdTestPav;
			result.StartRepeatTestTime = inspection.StartRepeatTestTime;

			// Without a linked employee there is no organization to take, so the id is left null.
			if (inspection.Employees != null)
			{
				result.IdClientOrganization = inspection.Employees.IdClientOrganizations;
			}
			else
			{
				result.IdClientOrganization = null;
			}
			result.ReportInfo = FillInspectionReport(inspection);

			return result;
		}

		/// <summary>
		/// The mirror of MakeInspectionDTO for the stored fields. Any field added to the entity
		/// must be added to both mappers, or it is lost on the round trip through Update.
		/// </summary>
		private void MakeInspectionByDTO(ref Inspection result, InspectionDTO input)
		{
			result.Id = input.Id;
			result.IdUsers = input.IdUsers;
			result.IdEmployees = input.IdEmployees;
			result.InspectionDate = input.InspectionDate;
			result.Description = input.Description;
			result.Code = input.Code;
			result.IdCatalogJournals = input.IdCatalogJournals;
			result.Deleted = input.Deleted;
			result.IdCatalogAdditions = input.IdCatalogAdditions;
			result.IdCatalogComplaints = input.IdCatalogComplaints;
			result.IdCatalogConclusions = input.IdCatalogConclusions;
			result.IdCatalogPAV = input.IdCatalogPAV;
			result.datetime2 = input.datetime2;
			result.pulse2 = input.pulse2;
			result.pressureUpper2 = input.pressureUpper2;
			result.pressureLower2 = input.pressureLower2;
			result.datetime3 = input.datetime3;
			result.pulse3 = input.pulse3;
			result.pressureUpper3 = input.pressureUpper3;
			result.pressureLower3 = input.pressureLower3;
			result.IdCatalogStandardSigns = input.IdCatalogStandardSigns;
			result.IsCompleted = input.IsCompleted;
			result.datetime1 = input.datetime1;
			result.alcohol1 = input.alcohol1;
			result.alcohol2 = input.alcohol2;
			result.alcohol3 = input.alcohol3;
			result.pulse1 = input.pulse1;
			result.pressureUpper1 = input.pressureUpper1;
			result.pressureLower1 = input.pressureLower1;
			result.temperature1 = input.temperature1;
			result.IdTools = input.IdTools;
			result.IdTestPav = input.IdTestPav;
			result.StartRepeatTestTime = input.StartRepeatTestTime;
		}

		#region Вычисление полей для отчетов
		/// <summary>
		/// Builds the report strings from the inspection's linked entities. Each missing link gives
		/// an empty string or a fixed label instead of a value. The Employees branch supplies every
		/// driver field at once, and the vitals strings, the pressure comparison and the verdict
		/// are delegated to the helpers below.
		/// </summary>
		private InspectionReportDTO FillInspectionReport(Inspection inspection)
		{
			var result = new InspectionReportDTO();
            // Full name is last, first and patronymic joined by spaces; no linked user gives an
            // empty doctor name.
            result.Doctor = (inspection.Users == null) ? "" : inspection.Users.LastName + " " + inspection.Users.FirstName + " " + inspection.Users.Patronymic;
            // Thumbprint falls back to empty at each step: no user, no credentials, or a null
            // thumbprint.
            if (inspection.Users == null)
            {
                result.Thumbprint = string.Empty;
            }
            else
            {
                if (inspection.Users.UserCredentials == null)
                {
                    result.Thumbprint = string.Empty;
                }
                else
                {
                    result.Thumbprint = inspection.Users.UserCredentials.Thumbprint;
                    if (result.Thumbprint == null)
                    {
                        result.Thumbprint = string.Empty;
                    }
                }
            }
            result.DoctorShort = (inspection == null) ? "" : MakeDoctorShortString(inspection);
			result.JournalName = (inspection.CatalogJournals == null) ? "" : inspection.CatalogJournals.Description;

			// IsCompleted 0 and 1 get their own labels; any other value gets a third label.
			result.IsCompleted = (inspection.IsCompleted == 0) ? "Не завершен" : ((inspection.IsCompleted == 1)? "Завершен" : "Не актуален");

			result.Date = inspection.InspectionDate;

			if (inspection.TestPav != null)
			{
				result.TestPAVBrand = inspection.TestPav.Brand;
				// Expiry is shown as day.month.year in ru-RU form.
				result.TestPAVValidThru = inspection.TestPav.ExpirationDate.ToString("dd.MM.yyyy", CultureInfo.GetCultureInfo("ru-RU"));
			}
			else
			{
				result.TestPAVBrand = string.Empty;
				result.TestPAVValidThru = string.Empty;
			}

			if (inspection.Employees != null)
			{
				// Organization comes through the employee's ClientOrganizations1 link, so it needs
				// that link to be loaded along with the employee.
				result.Organization = inspection.Employees.ClientOrganizations1.Name;

				result.DriverName = inspection.Employees.LastName + " " + inspection.Employees.FirstName + " " + inspection.Employees.Patronymic;

				result.Gender = inspection.Employees.IsMale ? "Мужской" : "Женский";

				result.DriverNameShort = MakeDriverNameShortString(inspection);

				if (inspection.Employees.EmployeementTerm != null)
				{
					// Only month and year are shown for the employment term.
					result.DriverEmployeementTerm = inspection.Employees.EmployeementTerm.Value.ToString("MM.yyyy", CultureInfo.GetCultureInfo("ru-RU"));
				}
				else
				{
					result.DriverEmployeementTerm = string.Empty;
				}
				

				result.DriverDepartament = inspection.Employees.DepartmentName;
				result.DriverCategory = inspection.Employees.DriversLicenseCategory;

				result.ModelAuto = inspection.Employees.VehicleBrand;

				result.PulseEmployees = inspection.Employees.Pulse;

				// A birthday left at DateTime.MinValue is shown as the current moment instead.
				result.DriverBirthDay = inspection.Employees.BirthDay != DateTime.MinValue ? inspection.Employees.BirthDay : DateTime.Now;

				result.EmployeeCategories = (inspection.Employees.EmployeeCategories == null) ? "" : inspection.Employees.EmployeeCategories.Description;

				// Each side of the baseline pressure falls back to "-" on its own, so upper 120
				// with no lower gives "120/-".
				string pressureUpper = "-";
				if (inspection.Employees.PressureUpper != null)
				{
					pressureUpper = inspection.Employees.PressureUpper.ToString();
				}
				string pressureLower = "-";
				if (inspection.Employees.PressureLower != null)
				{
					pressureLower = inspection.Employees.PressureLower.ToString();
				}
				result.EmployeeNormalPressure = pressureUpper + "/" + pressureLower;

				string pulse = "-";
				if (inspection.Employees.Pulse != null)
				{
					pulse = inspection.Employees.Pulse.ToString();
				}
				result.EmployeeNormalPulse = pulse;
			}
			else
			{
				result.Organization = "";
				result.DriverName = string.Empty;
				result.Gender = string.Empty;
				result.DriverNameShort = string.Empty;
				result.DriverEmployeementTerm = string.Empty;
				result.DriverDepartament = string.Empty;
				result.DriverCategory = string.Empty;
				result.ModelAuto = string.Empty;
				result.PulseEmployees = 0;
				result.DriverBirthDay = DateTime.Now;
				result.EmployeeCategories = string.Empty;
				result.EmployeeNormalPressure = string.Empty;
				result.EmployeeNormalPulse = string.Empty;

			}

			result.ConclusionName = (inspection.CatalogConclusions == null) ? "" : inspection.CatalogConclusions.Name;
			result.TestPAV = (inspection.TestPav == null || inspection.TestPav.TypeTools == null) ? "" : inspection.TestPav.TypeTools.Name;
			// This label depends only on whether a test is linked by IdTestPav, not on its
			// contents.
			result.TestPAVIsNormal = inspection.IdTestPav == null ? "В норме" : "Вне нормы";
			result.EmployeeCategories = (inspection.Employees == null) ? "" : ((inspection.Employees.EmployeeCategories == null) ? "" : inspection.Employees.EmployeeCategories.Description);
			result.InspectionResult = (inspection.CatalogConclusions == null) ? "" : inspection.CatalogConclusions.Name;
			result.Complaints = (inspection.CatalogComplaints == null) ? "отсутствуют" : inspection.CatalogComplaints.Description;
			result.ConclusionDescription = (inspection.CatalogConclusions == null) ? "" : inspection.CatalogConclusions.Description;

			if (inspection != null)
			{
				// Summary strings for the alcohol, pressure, pulse and temperature readings, plus
				// the latest-reading variants, each built by a helper below.
				result.AlcoholString = MakeAlcoholString(inspection);
				result.PressureString = MakePressureString(inspection);
				// Baseline pressures are copied from the employee, or set to 0 without one.
				result.PressureUpper = inspection.Employees == null ? 0 : inspection.Employees.PressureUpper;
				result.PressureLow = inspection.Employees == null ? 0 : inspection.Employees.PressureLower;
				result.PressureForCompare = GetPressureForCompare(inspection);
				result.PulseString = MakePulseString(inspection);
				result.TemperatureString = MakeTemperatureString(inspection);
				result.PressureLastString = MakePressureLastString(inspection);
				result.PulseLastString = MakePulseLastString(inspection);
				result.AlcoholLastString = MakeAlcoholLastString(inspection);
			}
			else
			{
				result.AlcoholString = string.Empty;
				result.PressureString = string.Empty;
				result.PressureUpper = 0;
				result.PressureLow = 0;
				result.PressureForCompare = string.Empty;
				result.PulseString = string.Empty;
				result.TemperatureString = string.Empty;
				result.PressureLastString = string.Empty;
				result.PulseLastString = string.Empty;
				result.AlcoholLastString = string.Empty;
			}

			result.Addition = inspection.CatalogAdditions == null ? string.Empty : inspection.CatalogAdditions.Description;
			// CheckNormal is called twice with the same input, once for the label and once for the
			// flag.
			result.Conclusion = CheckNormal(inspection) ? "В норме" : "Вне нормы";
			result.IsNormal = CheckNormal(inspection);
            if( inspection.CatalogStandardSigns != null)
            {
                if (inspection.CatalogStandardSigns.Description != null)
                {
                    result.StandardSignDescription = inspection.CatalogStandardSigns.Description;
                }
                else
                {
                    result.StandardSignDescription = string.Empty;
                }
            }
            else
            {
                result.StandardSignDescription = string.Empty;
            }
			return result;
		}

		/// <summary>
		/// Shows the latest complete pressure pair as "upper - lower", checking the third reading,
		/// then the second, then the first. A pair counts only if both sides are set: upper3=130
		/// with no lower3, and upper2=125, lower2=80, gives "125 - 80". With no complete pair the
		/// result is empty.
		/// </summary>
		private string GetPressureForCompare(Inspection inspection)
		{
			var result = string.Empty;
			if (inspection.pressureLower3 != null && inspection.pressureUpper3 != null)
			{
				result += inspection.pressureUpper3 + " - ";
				result += inspection.pressureLower3;
			}
			else if (inspection.pressureLower2 != null && inspection.pressureUpper2 != null)
			{
				result += inspection.pressureUpper2 + " - ";
				result += inspection.pressureLower2;
			}
			else if (inspection.pressureLower1 != null && inspection.pressureUpper1 != null)
			{
				result += inspection.pressureUpper1 + " - ";
				result += inspection.pressureLower1;
			}
			return result;
		}

		/// <summary>
		/// The checks run in a fixed order, and the first failing one returns false. For alcohol,
		/// only the latest non-null reading is checked against 0.16, so alcohol1=0.3 with
		/// alcohol2=0.0 passes. Temperature must lie between 36.1 and 37.1 inclusive. A missing
		/// employee, any complaint or any linked TestPav fails outright. Pulse and pressure must be
		/// within 20 of the employee's baseline.
		/// </summary>
		private bool CheckNormal(Inspection inspection)
		{
			var result = true;

			if (inspection.alcohol3 != null)
			{
				if (inspection.alcohol3 > 0.16 && inspection.alcohol3 != null)
				{
					return false;
				}
			}
			else if (inspection.alcohol2 != null)
			{
				if (inspection.alcohol2 > 0.16 && inspection.alcohol2 != null)
				{
					return false;
				}
			}
			else if (inspection.alcohol1 != null)
			{
				if (inspection.alcohol1 > 0.16 && inspection.alcohol1 != null)
				{
					return false;
				}
			}

			if (inspection.temperature1 != null)
			{
				if ((inspection.temperature1 > 37.1 && inspection.temperature1 != null) || (inspection.temperature1 < 36.1 && inspection.temperature1 != null))
				{
					return false;
				}
			}

			if (inspection.Employees == null)
			{
				return false;
			}

			if (inspection.CatalogComplaints != null)
			{
				return false;
			}

			if (inspection.TestPav != null)
			{
				return false;
			}

			// An employee with no baseline pulse always fails, because there is nothing to compare
			// with.
			if (inspection.Employees.Pulse == null)
			{
				return false;
			}
			else
			{
				// The latest pulse reading is compared, and the others are ignored: baseline 70
				// with pulse1=88 and pulse2=95 uses 95, and |70-95|=25 fails. No pulse reading at
				// all also fails.
				if (inspection.pulse3 != null)
				{
					if (inspection.pulse3 != null)
					{
						if (Math.Abs(Convert.ToInt64(inspection.Employees.Pulse - inspection.pulse3)) <= 20)
						{
							result = true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				else if (inspection.pulse2 != null)
				{
					if (inspection.pulse2 != null)
					{
						if (Math.Abs(Convert.ToInt64(inspection.Employees.Pulse - inspection.pulse2)) <= 20)
						{
							result = true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
				else
				{
					if (inspection.pulse1 != null)
					{
						if (Math.Abs(Convert.ToInt64(inspection.Employees.Pulse - inspection.pulse1)) <= 20)
						{
							result = true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
				}
			}

			// Pressure level 3 is used only when both of its sides are set. Otherwise control
			// falls through to level 2, then to level 1.
			if (inspection.pressureLower3 != null)
			{
				if (inspection.pressureUpper3 != null)
				{
					if (inspection.pressureLower3 != null)
					{
						// Both sides must be within 20: baseline 120/80 against 138/95 gives 18
						// and 15, so the check passes.
						if (Math.Abs(Convert.ToInt64(inspection.Employees.PressureLower - inspection.pressureLower3)) <= 20)
						{
							result = true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
					if (inspection.pressureUpper3 != null)
					{
						if (Math.Abs(Convert.ToInt64(inspection.Employees.PressureUpper - inspection.pressureUpper3)) <= 20)
						{
							result = true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
					return result;
				}
			}

			if (inspection.pressureLower2 != null)
			{
				if (inspection.pressureUpper2 != null)
				{
					if (inspection.pressureLower2 != null)
					{
						if (Math.Abs(Convert.ToInt64(inspection.Employees.PressureLower - inspection.pressureLower2)) <= 20)
						{
							result = true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
					if (inspection.pressureUpper2 != null)
					{
						if (Math.Abs(Convert.ToInt64(inspection.Employees.PressureUpper - inspection.pressureUpper2)) <= 20)
						{
							result = true;
						}
						else
						{
							return false;
						}
					}
					else
					{
						return false;
					}
					return result;
				}
			}

			// Level 1 is entered when its lower side is set; its upper side must then be set too.
			// No usable pressure reading at any level leads to the final false.
			if (inspection.pressureLower1 != null)
			{
				if (Math.Abs(Convert.ToInt64(inspection.Employees.PressureLower - inspection.pressureLower1)) <= 20)
				{
					result = true;
				}
				else
				{
					return false;
				}
				if (inspection.pressureUpper1 != null)
				{
					if (Math.Abs(Convert.ToInt64(inspection.Employees.PressureUpper - inspection.pressureUpper1)) <= 20)
					{
						result = true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
				return result;
			}
			return false;
		}

		/// <summary>
		/// Formats the doctor as surname plus first and patronymic initials, for example "Last F.
		/// P."; empty name parts add no initial, and no user gives an empty string.
		/// </summary>
		private string MakeDoctorShortString(Inspection inspection)
		{
			var result = string.Empty;
			if (inspection.Users != null)
			{
				result += inspection.Users.LastName + " ";
				if (inspection.Users.FirstName.Length > 0)
				{
					result += inspection.Users.FirstName.Substring(0, 1) + ". ";
				}
				if (inspection.Users.Patronymic.Length > 0)
				{
					result += inspection.Users.Patronymic.Substring(0, 1) + ".";
				}
			}
			return result;
		}

		/// <summary>
		/// Same format as MakeDoctorShortString, applied to the linked employee.
		/// </summary>
		private string MakeDriverNameShortString(Inspection inspection)
		{
			var result = string.Empty;
			if (inspection.Employees != null)
			{
				result += inspection.Employees.LastName + " ";
				if (inspection.Employees.FirstName.Length > 0)
				{
					result += inspection.Employees.FirstName.Substring(0, 1) + ". ";
				}
				if (inspection.Employees.Patronymic.Length > 0)
				{
					result += inspection.Employees.Patronymic.Substring(0, 1) + ".";
				}
			}
			return result;
		}

		/// <summary>
		/// Joins the readings present, in order 1 to 3, with "; " before the second and third.
		/// Readings 1 and 3 alone give "r1; r3", and a missing first reading makes the string start
		/// with "; ".
		/// </summary>
		private string MakeAlcoholString(Inspection inspection)
		{
			var result = string.Empty;

			if (inspection.alcohol1 != null)
			{
				result += inspection.alcohol1;
			}
			if (inspection.alcohol2 != null)
			{
				result += "; " + inspection.alcohol2;
			}
			if (inspection.alcohol3 != null)
			{
				result += "; " + inspection.alcohol3;
			}

			return result;
		}

		/// <summary>
		/// Returns the latest non-null reading as text, or empty when there is none.
		/// </summary>
		private string MakeAlcoholLastString(Inspection inspection)
		{
			if (inspection.alcohol3 != null)
			{
				return ((double)inspection.alcohol3).ToString();
			}
			if (inspection.alcohol2 != null)
			{
				return ((double)inspection.alcohol2).ToString();
			}
			if (inspection.alcohol1 != null)
			{
				return ((double)inspection.alcohol1).ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Each side is appended on its own, so 120/80 and then 125/85 give "120/80; 125/85". An
		/// upper value without its lower leaves a trailing "/", as in "120/".
		/// </summary>
		private string MakePressureString(Inspection inspection)
		{
			var result = string.Empty;

			if (inspection.pressureUpper1 != null)
			{
				result += inspection.pressureUpper1 + "/";
			}
			if (inspection.pressureLower1 != null)
			{
				result += inspection.pressureLower1;
			}
			if (inspection.pressureUpper2 != null)
			{
				result += "; " + inspection.pressureUpper2 + "/";
			}
			if (inspection.pressureLower2 != null)
			{
				result += inspection.pressureLower2;
			}
			if (inspection.pressureUpper3 != null)
			{
				result += "; " + inspection.pressureUpper3 + "/";
			}
			if (inspection.pressureLower3 != null)
			{
				result += inspection.pressureLower3;
			}
			return result;
		}

		private string MakePulseString(Inspection inspection)
		{
			var result = string.Empty;

			if (inspection.pulse1 != null)
			{
				result += inspection.pulse1;
			}
			if (inspection.pulse2 != null)
			{
				result += "; " + inspection.pulse2;
			}
			if (inspection.pulse3 != null)
			{
				result += "; " + inspection.pulse3;
			}

			return result;
		}

		/// <summary>
		/// Uses the latest level where either side is set and shows a missing side as 0: upper2=130
		/// with no lower2 gives "130/0". No pressure at all gives "-".
		/// </summary>
		private string MakePressureLastString(Inspection inspection)
		{
			if (inspection.pressureUpper3 != null || inspection.pressureLower3 != null)
			{
				return (inspection.pressureUpper3 ?? 0) + "/" + (inspection.pressureLower3 ?? 0);
			}
			if (inspection.pressureUpper2 != null || inspection.pressureLower2 != null)
			{
				return (inspection.pressureUpper2 ?? 0) + "/" + (inspection.pressureLower2 ?? 0);
			}
			if (inspection.pressureUpper1 != null || inspection.pressureLower1 != null)
			{
				return (inspection.pressureUpper1 ?? 0) + "/" + (inspection.pressureLower1 ?? 0);
			}
			return "-";
		}

		/// <summary>
		/// Returns the latest pulse reading, or empty when none is set.
		/// </summary>
		private string MakePulseLastString(Inspection inspection)
		{
			if (inspection.pulse3 != null)
			{
				return (inspection.pulse3 ?? 0).ToString();
			}
			if (inspection.pulse2 != null)
			{
				return (inspection.pulse2 ?? 0).ToString();
			}
			if (inspection.pulse1 != null)
			{
				return (inspection.pulse1 ?? 0).ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Only the first temperature reading exists, so this is that value as text, or empty.
		/// </summary>
		private string MakeTemperatureString(Inspection inspection)
		{
			var result = string.Empty;
			if (inspection.temperature1 != null)
			{
				result += inspection.temperature1;
			}
			return result;
		}
		#endregion
	}
}
