-- An empty GalneTix conference file: sqlite3 FILE < GalneTix.sql
-- Column types are Jet's, read by the OleDb stand-in: GUID (text, filled in on insert for keys),
-- YESNO (-1/0), DATETIME, CURRENCY, SHORT (Integer), LONG, DOUBLE, TEXT, OLEOBJECT.
-- Text compares without regard to case, as in Jet.

CREATE TABLE MASTERINFO (
    MASTERINFO_ID GUID COLLATE NOCASE PRIMARY KEY NOT NULL DEFAULT (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))),
    NAME TEXT COLLATE NOCASE,
    ADDRESSLINE1 TEXT COLLATE NOCASE,
    ADDRESSLINE2 TEXT COLLATE NOCASE,
    CITY TEXT COLLATE NOCASE,
    STATE TEXT COLLATE NOCASE,
    POSTALCD TEXT COLLATE NOCASE,
    OFFICEPHONE TEXT COLLATE NOCASE,
    EMAIL TEXT COLLATE NOCASE,
    Deleted YESNO NOT NULL DEFAULT 0,
    ModifyDate DATETIME,
    ModifiedBy GUID COLLATE NOCASE,
    CreateDate DATETIME,
    CreatedBy GUID COLLATE NOCASE
);

CREATE TABLE PERSON (
    PersonID GUID COLLATE NOCASE PRIMARY KEY NOT NULL DEFAULT (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))),
    CompanyID GUID COLLATE NOCASE,
    RateID GUID COLLATE NOCASE,
    FirstName TEXT COLLATE NOCASE,
    LastName TEXT COLLATE NOCASE,
    MI TEXT COLLATE NOCASE,
    Title TEXT COLLATE NOCASE,
    Deleted YESNO NOT NULL DEFAULT 0,
    ModifyDate DATETIME,
    ModifiedBy GUID COLLATE NOCASE,
    CreateDate DATETIME,
    CreatedBy GUID COLLATE NOCASE
);

CREATE TABLE RATEINFO (
    Rate_ID GUID COLLATE NOCASE PRIMARY KEY NOT NULL DEFAULT (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))),
    Rate_Desc TEXT COLLATE NOCASE,
    Rate_Value CURRENCY,
    Rate_Type LONG,
    Deleted YESNO NOT NULL DEFAULT 0,
    ModifyDate DATETIME,
    ModifiedBy GUID COLLATE NOCASE,
    CreateDate DATETIME,
    CreatedBy GUID COLLATE NOCASE
);

CREATE TABLE EVENT (
    EventID GUID COLLATE NOCASE PRIMARY KEY NOT NULL DEFAULT (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))),
    EventDesc TEXT COLLATE NOCASE,
    EventValue CURRENCY,
    EventMax LONG,
    EventCode TEXT COLLATE NOCASE,
    Deleted YESNO NOT NULL DEFAULT 0,
    ModifyDate DATETIME,
    ModifyBy GUID COLLATE NOCASE,
    CreateDate DATETIME,
    CreatedBy GUID COLLATE NOCASE
);

CREATE TABLE REGISTEREDEVENTS (
    PersonID GUID COLLATE NOCASE,
    EventID GUID COLLATE NOCASE,
    Deleted YESNO NOT NULL DEFAULT 0,
    ModifyDate DATETIME,
    ModifyBy GUID COLLATE NOCASE,
    CreateDate DATETIME,
    CreatedBy GUID COLLATE NOCASE
);

CREATE TABLE PAYMENT (
    PaymentID GUID COLLATE NOCASE PRIMARY KEY NOT NULL DEFAULT (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))),
    CompanyID GUID COLLATE NOCASE,
    PaymentValue CURRENCY,
    PaymentType LONG,
    PaymentDesc TEXT COLLATE NOCASE,
    PaymentAddNums LONG,
    Deleted YESNO NOT NULL DEFAULT 0,
    ModifyDate DATETIME,
    ModifyBy GUID COLLATE NOCASE,
    CreateDate DATETIME,
    CreatedBy GUID COLLATE NOCASE
);

CREATE TABLE HISTORY (
    CompanyID GUID COLLATE NOCASE,
    HistoryType LONG,
    HistoryAction LONG,
    HistoryDesc TEXT COLLATE NOCASE,
    CreateDate DATETIME,
    CreatedBy GUID COLLATE NOCASE
);

CREATE TABLE CONFERENCEINFO (
    CONFERENCENAME TEXT COLLATE NOCASE,
    UseLogos YESNO NOT NULL DEFAULT 0,
    Brightness SHORT,
    Contrast SHORT,
    CONFERENCEIMAGE OLEOBJECT
);

CREATE TABLE Users (
    UserID GUID COLLATE NOCASE PRIMARY KEY NOT NULL DEFAULT (lower(hex(randomblob(4)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(2)) || '-' || hex(randomblob(6)))),
    Login TEXT COLLATE NOCASE,
    FirstName TEXT COLLATE NOCASE,
    MiddleName TEXT COLLATE NOCASE,
    LastName TEXT COLLATE NOCASE,
    PasswordHash TEXT COLLATE NOCASE,
    Deleted YESNO NOT NULL DEFAULT 0,
    ModifyDate DATETIME,
    ModifiedBy GUID COLLATE NOCASE,
    CreatedDate DATETIME,
    CreatedBy GUID COLLATE NOCASE
);

CREATE TABLE ENTITIES (
    VALUE1 TEXT COLLATE NOCASE,
    VALUE2 TEXT COLLATE NOCASE,
    VALUE3 TEXT COLLATE NOCASE
);

CREATE TABLE LICENSEINFO (
    SerialNumber TEXT COLLATE NOCASE,
    LicenseData TEXT COLLATE NOCASE
);

CREATE TABLE LockInfo (
    LockWorkstation TEXT COLLATE NOCASE,
    LockRelease DATETIME
);

-- Jet's saved queries: what is not deleted, counted or summed per group.
CREATE VIEW AttendeeByCompany AS
    SELECT CompanyID, Count(PersonID) AS CountOfPersonID
    FROM PERSON WHERE Deleted = 0 GROUP BY CompanyID;

CREATE VIEW EventRateByCompany AS
    SELECT PERSON.CompanyID, Round(Sum(EVENT.EventValue), 4) AS SumOfEventValue
    FROM (REGISTEREDEVENTS INNER JOIN PERSON ON REGISTEREDEVENTS.PersonID = PERSON.PersonID)
        INNER JOIN EVENT ON REGISTEREDEVENTS.EventID = EVENT.EventID
    WHERE REGISTEREDEVENTS.Deleted = 0 AND PERSON.Deleted = 0
    GROUP BY PERSON.CompanyID;

CREATE VIEW PersonRateByCompany AS
    SELECT PERSON.CompanyID, Round(Sum(RATEINFO.Rate_Value), 4) AS SumOfRate_Value
    FROM PERSON INNER JOIN RATEINFO ON PERSON.RateID = RATEINFO.Rate_ID
    WHERE PERSON.Deleted = 0
    GROUP BY PERSON.CompanyID;

CREATE VIEW PaymentByCompany AS
    SELECT CompanyID, Round(Sum(PaymentValue), 4) AS SumOfPaymentValue
    FROM PAYMENT WHERE Deleted = 0 GROUP BY CompanyID;
