-- SQLite schema of the journal database: one table per entity set of MedicalExamJournalDB.ssdl.
-- "Default" is an SQL keyword and stays quoted.

CREATE TABLE CatalogAdditions (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Description nvarchar,
  Deleted bit NOT NULL
);

CREATE TABLE CatalogComplaints (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Description nvarchar,
  Deleted bit NOT NULL
);

CREATE TABLE CatalogConclusions (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Description nvarchar,
  Deleted bit NOT NULL,
  Name nvarchar
);

CREATE TABLE CatalogJournals (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Description nvarchar,
  Deleted bit NOT NULL
);

CREATE TABLE CatalogPAV (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Description nvarchar,
  Deleted bit NOT NULL
);

CREATE TABLE CatalogStandardSigns (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Description nvarchar,
  Deleted bit NOT NULL
);

CREATE TABLE ClientOrganizations (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Name nvarchar,
  "Default" bit NOT NULL,
  INN nvarchar,
  Adress nvarchar,
  IdHead integer,
  Phone nvarchar,
  Email nvarchar,
  Web nvarchar,
  Deleted bit NOT NULL,
  Contacts nvarchar
);

CREATE TABLE EmployeeCategories (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Description nvarchar,
  ColorCodeHex nvarchar,
  Deleted bit NOT NULL
);

CREATE TABLE EmployeePrintable (
  Id integer PRIMARY KEY AUTOINCREMENT,
  IdMainOrganization integer NOT NULL,
  Deleted bit NOT NULL,
  Photo bit NOT NULL,
  DriversLicenseNumber bit NOT NULL,
  DriversLicenseCategory bit NOT NULL,
  VehicleNumber bit NOT NULL,
  VehicleBrand bit NOT NULL,
  PersonalNumber bit NOT NULL,
  DepartmentName bit NOT NULL,
  EmployeementTerm bit NOT NULL,
  Adress bit NOT NULL,
  AdditionalInfo bit NOT NULL,
  Phone1 bit NOT NULL,
  Phone2 bit NOT NULL,
  Phone3 bit NOT NULL,
  Pressure bit NOT NULL,
  Pulse bit NOT NULL,
  EmployeementCategory bit NOT NULL
);

CREATE TABLE Employees (
  Id integer PRIMARY KEY AUTOINCREMENT,
  LastName nvarchar,
  FirstName nvarchar,
  Patronymic nvarchar,
  IsMale bit NOT NULL,
  BirthDay datetime NOT NULL,
  Pulse integer,
  PhotoPath nvarchar,
  DriversLicenseNumber nvarchar,
  DriversLicenseCategory nvarchar,
  VehicleNumber nvarchar,
  VehicleBrand nvarchar,
  PersonalNumber nvarchar,
  DepartmentName nvarchar,
  EmployeementTerm datetime,
  Adress nvarchar,
  AdditionalInfo nvarchar,
  Phone1 nvarchar,
  Phone2 nvarchar,
  Phone3 nvarchar,
  IdEmployeeCategories integer,
  PressureUpper integer NOT NULL,
  PressureLower integer NOT NULL,
  Deleted bit NOT NULL,
  IdClientOrganizations integer
);

CREATE TABLE EmployeeVisible (
  Id integer PRIMARY KEY AUTOINCREMENT,
  IdMainOrganization integer,
  Deleted bit NOT NULL,
  IsMale bit NOT NULL,
  BirthDay bit NOT NULL,
  Pressure bit NOT NULL,
  Pulse bit NOT NULL,
  Photo bit NOT NULL,
  DriversLicenseNumber bit NOT NULL,
  DriversLicenseCategory bit NOT NULL,
  VehicleNumber bit NOT NULL,
  VehicleBrand bit NOT NULL,
  PersonalNumber bit NOT NULL,
  DepartmentName bit NOT NULL,
  EmployeementTerm bit NOT NULL,
  Adress bit NOT NULL,
  AdditionalInfo bit NOT NULL,
  Phone1 bit NOT NULL,
  Phone2 bit NOT NULL,
  Phone3 bit NOT NULL,
  MainOrganizationHead bit NOT NULL,
  EmployeementCategory bit NOT NULL
);

CREATE TABLE Inspection (
  Id integer PRIMARY KEY AUTOINCREMENT,
  IdUsers integer NOT NULL,
  IdEmployees integer NOT NULL,
  InspectionDate datetime NOT NULL,
  Description nvarchar,
  Code nvarchar,
  IdCatalogJournals integer NOT NULL,
  Deleted bit NOT NULL,
  IdCatalogAdditions integer,
  IdCatalogComplaints integer,
  IdCatalogConclusions integer,
  IdCatalogPAV integer,
  datetime2 datetime,
  pulse2 integer,
  pressureUpper2 integer,
  pressureLower2 integer,
  datetime3 datetime,
  pulse3 integer,
  pressureUpper3 integer,
  pressureLower3 integer,
  IdCatalogStandardSigns integer,
  IsCompleted integer NOT NULL,
  datetime1 datetime,
  alcohol1 real,
  alcohol2 real,
  alcohol3 real,
  pulse1 integer,
  pressureUpper1 integer,
  pressureLower1 integer,
  temperature1 real,
  IdTools integer,
  IdTestPav integer,
  StartRepeatTestTime datetime
);

CREATE TABLE MainOrganization (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Name nvarchar,
  Deleted bit NOT NULL,
  Adress nvarchar,
  Phone1 nvarchar,
  Phone2 nvarchar,
  Phone3 nvarchar,
  ContactPerson1 nvarchar,
  ContactPerson2 nvarchar,
  ContactPerson3 nvarchar,
  Email1 nvarchar,
  Email2 nvarchar,
  Email3 nvarchar,
  "Default" bit NOT NULL,
  HeadName nvarchar
);

CREATE TABLE TestPav (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Brand nvarchar,
  ConcetrationActive nvarchar,
  ExpirationDate datetime NOT NULL,
  IdTypeTools integer NOT NULL,
  Deleted bit NOT NULL
);

CREATE TABLE TimeDiff (
  Id integer PRIMARY KEY AUTOINCREMENT,
  UseSystem bit NOT NULL,
  Minute integer NOT NULL,
  Deleted bit NOT NULL
);

CREATE TABLE Tools (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Brand nvarchar,
  Model nvarchar,
  SerialNumber nvarchar,
  TermTest datetime NOT NULL,
  IdTypeTools integer NOT NULL,
  Deleted bit NOT NULL
);

CREATE TABLE TypeTools (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Name nvarchar,
  "Default" integer NOT NULL,
  IsTestPav bit NOT NULL,
  Deleted bit NOT NULL
);

CREATE TABLE UserCredentials (
  Id integer PRIMARY KEY AUTOINCREMENT,
  Login nvarchar,
  Salt nvarchar,
  Hash nvarchar,
  Iterations integer NOT NULL,
  Thumbprint nvarchar,
  Deleted bit NOT NULL
);

CREATE TABLE Users (
  Id integer PRIMARY KEY AUTOINCREMENT,
  LastName nvarchar,
  FirstName nvarchar,
  Patronymic nvarchar,
  IdMainOrganization integer,
  "Default" bit NOT NULL,
  Deleted bit NOT NULL,
  Adress nvarchar,
  PhotoPath nvarchar,
  Phone1 nvarchar,
  Phone2 nvarchar,
  Phone3 nvarchar,
  IdTimeDiff integer,
  IdUserCredentials integer,
  MailLogin nvarchar,
  MailPassword nvarchar,
  MailHost nvarchar,
  MailSSL bit NOT NULL,
  MailPort integer NOT NULL
);

-- The journals and their additions are read-only catalogs: nothing in the code creates them, and
-- every inspection needs a journal. CatalogAdditionsRepository.GetByJournalId finds a journal's
-- addition as the one whose Description contains the journal's Description.
INSERT INTO CatalogJournals (Description, Deleted) VALUES ('Предрейсовый медицинский осмотр', 0);
INSERT INTO CatalogJournals (Description, Deleted) VALUES ('Послерейсовый медицинский осмотр', 0);
INSERT INTO CatalogAdditions (Description, Deleted) VALUES ('Предрейсовый медицинский осмотр пройден, к исполнению трудовых обязанностей допущен', 0);
INSERT INTO CatalogAdditions (Description, Deleted) VALUES ('Послерейсовый медицинский осмотр пройден', 0);
