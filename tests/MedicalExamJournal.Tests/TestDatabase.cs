using System;
using System.IO;
using MedicalExamJournal.DbLayer;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.ConfigObject;
using MedicalExamJournal.DomainLayer.HomePage;
using MedicalExamJournal.DomainLayer.Organization;
using Xunit;

// The tests share one database file, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MedicalExamJournal.Tests
{
    /// <summary>
    /// Lays a new database file from the shipped script where the configuration points
    /// (|DataDirectory|, the tests' folder) and opens a unit of work on it, as the program does;
    /// then makes the rows an inspection needs through the repositories.
    /// </summary>
    internal static class TestDatabase
    {
        public static UnitOfWork Fresh()
        {
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            File.Delete(Path.Combine(folder, "MedicalExamJournalDB.db"));
            using (var context = new MedicalExamJournalDBEntities())
            {
                context.Database.ExecuteSqlCommand(File.ReadAllText(Path.Combine(folder, "MedicalExamJournalDB.sql")));
            }
            return new UnitOfWork();
        }

        public static long Client(UnitOfWork unitOfWork, string title)
        {
            return new ConfigClientsRepository(unitOfWork).Create(new ClientOrganizationsDTO { Title = title });
        }

        /// <summary>
        /// An employee whose own pulse is 70 and pressure 120/80.
        /// </summary>
        public static long Employee(UnitOfWork unitOfWork, long clientId, string lastName, string firstName = "Иван")
        {
            return new EmployeesRepository(unitOfWork).Create(new EmployeesDTO
            {
                LastName = lastName,
                FirstName = firstName,
                Patronymic = "Петрович",
                IdConfigurationClientOrganizations = clientId,
                Pulse = 70,
                PressureUpper = 120,
                PressureLower = 80
            });
        }

        public static long Doctor(UnitOfWork unitOfWork, string lastName = "Смирнова")
        {
            return new ConfigUserRepository(unitOfWork).Create(new UsersDTO { LastName = lastName, FirstName = "Анна", Patronymic = "Сергеевна" });
        }

        /// <summary>
        /// A completed inspection in the first seeded journal with readings inside the employee's
        /// norms; change adjusts it before it is created.
        /// </summary>
        public static long Inspection(UnitOfWork unitOfWork, long employeeId, long doctorId, Action<InspectionDTO> change = null)
        {
            var inspection = new InspectionDTO
            {
                IdEmployees = employeeId,
                IdUsers = doctorId,
                IdCatalogJournals = 1,
                InspectionDate = new DateTime(2026, 3, 5, 7, 30, 0),
                IsCompleted = 1,
                alcohol1 = 0,
                temperature1 = 36.6,
                pulse1 = 75,
                pressureUpper1 = 125,
                pressureLower1 = 85
            };
            change?.Invoke(inspection);
            return new InspectionRepository(unitOfWork).Create(inspection);
        }
    }
}
