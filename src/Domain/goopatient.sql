CREATE TABLE Profiles (
    ProfileId GUID NOT NULL PRIMARY KEY,
    ProfileName TEXT NOT NULL,
    FullName TEXT,
    Sex BOOLEAN,
    Rh BOOLEAN,
    BloodType SMALLINT,
    Race SMALLINT,
    DOB DATETIME,
    Image BLOB,
    Salt TEXT,
    GridSplitterWidth REAL NOT NULL DEFAULT 250,
    IsNameSort BOOLEAN NOT NULL DEFAULT 1
);

CREATE TABLE JournalHealth (
    JournalId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Text TEXT,
    Start DATETIME,
    "End" DATETIME,
    HealthLevel SMALLINT
);

CREATE TABLE Tags (
    TagId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Name TEXT NOT NULL,
    Category SMALLINT NOT NULL DEFAULT 0,
    Date DATETIME
);

CREATE TABLE JournalTags (
    JournalId GUID NOT NULL REFERENCES JournalHealth (JournalId) ON DELETE CASCADE,
    TagId GUID NOT NULL REFERENCES Tags (TagId) ON DELETE CASCADE,
    PRIMARY KEY (JournalId, TagId)
);

CREATE TABLE Files (
    FileId GUID NOT NULL PRIMARY KEY,
    JournalId GUID NOT NULL REFERENCES JournalHealth (JournalId) ON DELETE CASCADE,
    Path TEXT NOT NULL
);

CREATE TABLE Conditions (
    ConditionId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Name TEXT NOT NULL,
    Start DATETIME,
    "End" DATETIME,
    Notes TEXT
);

CREATE TABLE Medications (
    MedicationId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Name TEXT NOT NULL,
    Dosage TEXT,
    Start DATETIME,
    Notes TEXT
);

CREATE TABLE Procedures (
    ProcedureId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Name TEXT NOT NULL,
    Date DATETIME,
    Notes TEXT
);

CREATE TABLE Immunizations (
    ImmunizationId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Name TEXT NOT NULL,
    Date DATETIME,
    Notes TEXT
);

CREATE TABLE Allergies (
    AllergieId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Name TEXT NOT NULL,
    Date DATETIME,
    Notes TEXT
);

CREATE TABLE Emergencys (
    EmergencyId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Name TEXT NOT NULL,
    Relation TEXT,
    Phone TEXT,
    Notes TEXT
);

CREATE TABLE Insurances (
    InsuranceId GUID NOT NULL PRIMARY KEY,
    ProfileId GUID NOT NULL REFERENCES Profiles (ProfileId) ON DELETE CASCADE,
    Type TEXT,
    Company TEXT NOT NULL,
    PolicyId TEXT,
    Phone TEXT,
    ExpirationDate DATETIME,
    Notes TEXT,
    IsHighLite BOOLEAN NOT NULL DEFAULT 0
);

CREATE TABLE Login (
    Password TEXT,
    Email TEXT,
    Salt TEXT
);
