/*
 * Builds the database from the SQL script beside the executable when the database file is absent,
 * then writes a full set of linked rows and reads them back. Each Create returns the new row's
 * key, and the next DTO takes that key as its foreign key, so the organization, client, employee
 * and doctor must be made in this order. The inspection key is the only value carried from the
 * writing unit of work to the reading one. The certificate step touches no database state and runs
 * last.
 */
using System;
using System.IO;
using System.Linq;
using MedicalExamJournal.CryptoDll;
using MedicalExamJournal.DbLayer;
using MedicalExamJournal.DbLayer.Repository;
using MedicalExamJournal.DbLayer.UnitOfWork;
using MedicalExamJournal.DomainLayer.ConfigObject;
using MedicalExamJournal.DomainLayer.HomePage;
using MedicalExamJournal.DomainLayer.MedOrganizations;
using MedicalExamJournal.DomainLayer.Organization;

namespace MedicalExamJournal.Example
{
    /// <summary>
    /// Does the desktop program's part once: lays the database when it is missing, records an
    /// examination, prints its report and the journal's first page, then asks for the token
    /// certificate and prints its owner.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The database file and the script that creates it are both looked for in the
            // executable's folder.
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            // Only the file's existence is tested, so a file that is present but empty still skips
            // the script.
            if (!File.Exists(Path.Combine(folder, "MedicalExamJournalDB.db")))
            {
                using (var context = new MedicalExamJournalDBEntities())
                {
                    // The whole script is sent as one command, and the context is disposed before
                    // any unit of work is opened.
                    context.Database.ExecuteSqlCommand(File.ReadAllText(Path.Combine(folder, "MedicalExamJournalDB.sql")));
                }
            }

            // Declared outside the first using block so the key survives its disposal and the
            // reading block can look the inspection up.
            long inspectionId;
            using (var unitOfWork = new UnitOfWork())
            {
                var medOrganization = new MedOrganizationsRepository(unitOfWork).Create(new MedOrganizationsDTO { Name = "Медицинский центр «Здоровье»", Default = true });
                var client = new ConfigClientsRepository(unitOfWork).Create(new ClientOrganizationsDTO { Title = "ООО «Автобаза № 3»" });
                var employee = new EmployeesRepository(unitOfWork).Create(new EmployeesDTO
                {
                    LastName = "Кузнецов",
                    FirstName = "Алексей",
                    Patronymic = "Викторович",
                    IdConfigurationClientOrganizations = client,
                    BirthDay = new DateTime(1980, 4, 12),
                    Pulse = 72,
                    PressureUpper = 125,
                    PressureLower = 80
                });
                var doctor = new ConfigUserRepository(unitOfWork).Create(new UsersDTO { LastName = "Смирнова", FirstName = "Анна", Patronymic = "Сергеевна", IdMainOrganization = medOrganization });
                // First() throws InvalidOperationException when there are no journals, so the
                // script must seed at least one.
                var journal = new CatalogJournalsRepository(unitOfWork).GetAllJournals().First();
                inspectionId = new InspectionRepository(unitOfWork).Create(new InspectionDTO
                {
                    IdEmployees = employee,
                    IdUsers = doctor,
                    IdCatalogJournals = journal.Id,
                    IdCatalogAdditions = new CatalogAdditionsRepository(unitOfWork).GetByJournalId(journal.Id).Id,
                    InspectionDate = DateTime.Now,
                    datetime1 = DateTime.Now,
                    IsCompleted = 1,
                    pulse1 = 76,
                    pressureUpper1 = 130,
                    pressureLower1 = 85,
                    alcohol1 = 0,
                    temperature1 = 36.6
                });
            }

            // The journal reads through a unit of work of its own, as the journal window does.
            using (var unitOfWork = new UnitOfWork())
            {
                var inspections = new InspectionRepository(unitOfWork);
                // Create gives a long key, but GetInspectionById takes an int, hence the cast.
                var report = inspections.GetInspectionById((int)inspectionId).ReportInfo;
                Console.WriteLine("Осмотр № {0} от {1}", inspectionId, report.DateTimeFormatted);
                Console.WriteLine("Журнал: {0}", report.JournalName);
                Console.WriteLine("Водитель: {0}, {1}", report.DriverName, report.Organization);
                Console.WriteLine("Врач: {0}", report.Doctor);
                Console.WriteLine("Пульс: {0}; давление: {1}; алкоголь: {2}; температура: {3}", report.PulseString, report.PressureString, report.AlcoholString, report.TemperatureString);
                Console.WriteLine("Норма водителя: пульс {0}, давление {1}", report.EmployeeNormalPulse, report.EmployeeNormalPressure);
                Console.WriteLine("Результат: {0}. {1}", report.Conclusion, report.Addition);
                Console.WriteLine();
                // GetCount counts every inspection in the database that is not deleted, not just
                // the one made by this run.
                Console.WriteLine("Журнал, первая страница (всего осмотров: {0}):", inspections.GetCount());
                // The first argument is the number of rows to skip and the second is how many to
                // take, so (0, 10) gives at most the first ten.
                foreach (var inspection in inspections.GetPartOfData(0, 10))
                {
                    Console.WriteLine("  {0}  {1}  {2}  {3}", inspection.ReportInfo.DateTimeFormatted, inspection.ReportInfo.DriverNameShort, inspection.ReportInfo.DoctorShort, inspection.ReportInfo.Conclusion);
                }
            }

            Console.WriteLine();
            StoredData owner;
            string message;
            // On failure only the message is meaningful, and owner is read only on success.
            if (new CryptoHelper().GetCurrentTokenPersonInfo(out owner, out message))
            {
                Console.WriteLine("Владелец сертификата: {0} {1} {2}", owner.Lastname, owner.Firstname, owner.Patronymic);
            }
            else
            {
                Console.WriteLine(message);
            }
        }
    }
}
