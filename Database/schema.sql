-- BRIBERIX database: tables, functions, procedures and reference rows (T-SQL; batches end at GO).
CREATE TABLE dbo.CRM (
    StartTime char(4) NOT NULL,
    EndTime char(4) NOT NULL,
    DSTOn int NOT NULL,
    DSTOff int NOT NULL,
    Timeout float NOT NULL DEFAULT 2
)
CREATE TABLE dbo.CallCenters (
    CallCenterID varchar(20) NOT NULL PRIMARY KEY,
    Company varchar(100) NULL,
    Zip varchar(10) NULL,
    StartTime char(4) NOT NULL DEFAULT '0800',
    EndTime char(4) NOT NULL DEFAULT '1700',
    News varchar(max) NULL
)
CREATE TABLE dbo.TeamTbl (
    TeamID int NOT NULL PRIMARY KEY,
    Team varchar(50) NULL,
    News varchar(max) NULL
)
CREATE TABLE dbo.ZipCodesTbl (
    ZIPCode varchar(5) NOT NULL,
    City varchar(50) NULL,
    StateName varchar(50) NULL,
    TimeZone varchar(20) NULL,
    UTC decimal(4,2) NOT NULL,
    DST char(1) NOT NULL DEFAULT 'N'
)
CREATE TABLE dbo.Users (
    UserID varchar(50) NOT NULL PRIMARY KEY,
    UserName varchar(50) NOT NULL,
    Password varchar(50) NOT NULL,
    FirstName varchar(50) NULL,
    LastName varchar(50) NULL,
    Address1 varchar(100) NULL,
    Address2 varchar(100) NULL,
    City varchar(50) NULL,
    State varchar(2) NULL,
    Zip varchar(10) NULL,
    EMail varchar(100) NULL,
    Telephone varchar(20) NULL,
    Mobile varchar(20) NULL,
    Fax varchar(20) NULL,
    TimeZone varchar(20) NULL,
    CallCenterID varchar(20) NULL,
    TeamID int NULL,
    Team varchar(50) NULL,
    Active bit NOT NULL DEFAULT 1,
    AutoEngage bit NOT NULL DEFAULT 0,
    Notes varchar(max) NULL
)
CREATE TABLE dbo.UserGroupTbl (
    UserID varchar(50) NOT NULL,
    GroupID int NOT NULL,
    PRIMARY KEY (UserID, GroupID)
)
CREATE TABLE dbo.ClientTbl (
    ClientID varchar(20) NOT NULL PRIMARY KEY,
    ClientName varchar(100) NULL
)
CREATE TABLE dbo.PresentationTbl (
    PresentationID int NOT NULL PRIMARY KEY,
    Title varchar(100) NOT NULL,
    OfferFamily varchar(50) NULL,
    CampaignID varchar(20) NULL,
    Value money NOT NULL DEFAULT 0,
    MarketerCanSell bit NOT NULL DEFAULT 0,
    PassLeadID bit NOT NULL DEFAULT 0,
    WebLink varchar(200) NULL,
    WebLinkLabel varchar(100) NULL,
    Script varchar(max) NULL,
    RebuttalScript varchar(max) NULL,
    TermsScript varchar(max) NULL,
    CloserScript varchar(max) NULL
)
CREATE TABLE dbo.DispositionTbl (
    DispositionID int NOT NULL PRIMARY KEY,
    Label varchar(50) NOT NULL
)
CREATE TABLE dbo.ReasonCatTbl (
    CategoryID int NOT NULL PRIMARY KEY
)
CREATE TABLE dbo.ReasonsTbl (
    ReasonID int NOT NULL PRIMARY KEY,
    Reason varchar(100) NULL,
    CategoryID int NOT NULL,
    DisplayOrder int NOT NULL DEFAULT 0,
    ConsiderContact bit NOT NULL DEFAULT 0
)
CREATE TABLE dbo.EventTbl (
    EventID int NOT NULL PRIMARY KEY,
    EventDescription varchar(100) NOT NULL,
    EventParam1 varchar(100) NULL,
    EventParam2 varchar(100) NULL
)
CREATE TABLE dbo.LeadTbl (
    LeadID int NOT NULL PRIMARY KEY,
    ClientID varchar(20) NULL,
    CustomerID varchar(20) NULL,
    CampaignID varchar(20) NULL,
    CallCenterID varchar(20) NULL,
    TeamID int NULL,
    Class varchar(20) NULL,
    CCBatch varchar(20) NULL,
    CRMBatch varchar(20) NULL,
    MediaCode varchar(20) NULL,
    LeadType varchar(20) NULL,
    Source varchar(50) NULL,
    Salutation varchar(10) NULL,
    FirstName varchar(50) NULL,
    MI char(1) NULL,
    LastName varchar(50) NULL,
    Company varchar(100) NULL,
    Address1 varchar(100) NULL,
    Address2 varchar(100) NULL,
    City varchar(50) NULL,
    State char(2) NULL,
    Zip varchar(10) NULL,
    Country varchar(50) NULL,
    Phone varchar(20) NULL,
    AltPhone varchar(20) NULL,
    Fax varchar(20) NULL,
    Email varchar(100) NULL,
    WebSite varchar(100) NULL,
    TimeZone varchar(20) NULL,
    LastTransDate datetime NULL,
    LastTransAmount money NULL,
    LastPayType varchar(20) NULL,
    AltID varchar(20) NULL,
    Status varchar(20) NULL,
    Reason varchar(100) NULL,
    Closer varchar(50) NULL,
    Active bit NOT NULL DEFAULT 1,
    Reassigned bit NOT NULL DEFAULT 0,
    ReassignDate datetime NULL,
    Recycled bit NOT NULL DEFAULT 0,
    InitialPresentationID int NULL,
    Notes varchar(max) NULL,
    CreatedOn datetime NOT NULL DEFAULT GETUTCDATE(),
    CreatedBy varchar(50) NULL,
    UpdatedOn datetime NULL,
    UpdatedBy varchar(50) NULL
)
CREATE TABLE dbo.OpportunityTbl (
    OpportunityID int NOT NULL PRIMARY KEY,
    LeadID int NOT NULL,
    CustomerID varchar(20) NULL,
    PresentationID int NOT NULL,
    UserId varchar(50) NULL,
    Closer varchar(50) NULL,
    DispositionID int NOT NULL DEFAULT 0,
    ReasonID int NOT NULL DEFAULT 0,
    Active bit NOT NULL DEFAULT 1,
    Contacted bit NULL,
    Amount money NULL,
    CallbackOn datetime NULL,
    LastContactedOn datetime NULL,
    Notes varchar(max) NULL,
    CreatedOn datetime NOT NULL DEFAULT GETUTCDATE(),
    CreatedBy varchar(50) NULL
)
CREATE TABLE dbo.CRMTrans (
    CRMTransID int NOT NULL PRIMARY KEY,
    LeadID int NULL,
    CustomerID varchar(20) NULL,
    OpportunityID int NULL,
    CallCenterID varchar(20) NULL,
    EventID int NOT NULL,
    BillingStatus varchar(20) NULL,
    EventParam1 varchar(200) NULL,
    EventParam2 varchar(200) NULL,
    Createdby varchar(50) NULL,
    CreatedOn datetime NOT NULL,
    Duration int NULL
)
CREATE TABLE dbo.DNCTbl (
    DNCID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LeadID int NULL,
    ClientID varchar(20) NULL,
    CampaignID varchar(20) NULL,
    Phone varchar(20) NULL,
    CreatedOn datetime NULL
)
CREATE TABLE dbo.DRFAlertTbl (
    BRIBERIXAlertID int NOT NULL PRIMARY KEY,
    OpportunityID int NULL,
    LeadID int NULL,
    CustomerID varchar(20) NULL,
    CallCenterID varchar(20) NULL,
    CallCenter varchar(100) NULL,
    TeamID int NULL,
    Team varchar(50) NULL,
    ClientID varchar(20) NULL,
    ClientName varchar(100) NULL,
    CampaignID varchar(20) NULL,
    LeadType varchar(20) NULL,
    Closer varchar(50) NULL,
    CloserName varchar(100) NULL,
    UserId varchar(50) NULL,
    MarketerName varchar(100) NULL,
    PresentationID int NULL,
    Title varchar(100) NULL,
    OfferFamily varchar(50) NULL,
    Amount varchar(20) NULL,
    Company varchar(100) NULL,
    Salutation varchar(10) NULL,
    FirstName varchar(50) NULL,
    MI varchar(1) NULL,
    LastName varchar(50) NULL,
    Phone varchar(20) NULL,
    Email varchar(100) NULL,
    TimeZone varchar(20) NULL,
    Duration int NULL,
    Status varchar(20) NULL,
    CreatedOn datetime NULL,
    CreatedBy varchar(50) NULL
)
CREATE TABLE dbo.UsersOnLine (
    UserName varchar(50) NOT NULL PRIMARY KEY,
    User_ID varchar(50) NULL,
    Email varchar(100) NULL,
    activetime datetime NULL,
    refreshtime datetime NULL,
    clientip varchar(45) NULL,
    Online bit NULL,
    ExtraField1 varchar(50) NULL,
    ExtraField2 varchar(50) NULL,
    ExtraField3 varchar(50) NULL,
    ExtraField4 varchar(50) NULL,
    ExtraField5 varchar(50) NULL
)
CREATE TABLE dbo.ViewStateTbl (
    guid char(128) NOT NULL PRIMARY KEY,
    ViewStateData text NULL,
    CreatedOn datetime NOT NULL DEFAULT GETUTCDATE()
)
CREATE TABLE dbo.DBPrefTbl (
    ProcessID varchar(50) NOT NULL PRIMARY KEY,
    SMTPServerName varchar(100) NULL,
    SMTPEMailAddress varchar(100) NULL,
    SMTPEMailPassword varchar(100) NULL
)
CREATE TABLE dbo.NextIdTbl (
    Code varchar(50) NOT NULL PRIMARY KEY,
    NextId int NOT NULL
)
GO
-- A UTC time in the local time of a zip code: its UTC offset, plus one hour when the zip keeps DST
-- and today's MMdd lies within CRM.DSTOn..DSTOff.
CREATE FUNCTION dbo.GetTZ_ZipDateTimeWDST(@Time datetime, @Zip varchar(10)) RETURNS datetime AS
BEGIN
    RETURN (SELECT TOP 1 DATEADD(minute, 60 * (z.UTC + CASE WHEN z.DST = 'Y' AND DATEPART(month, GETDATE()) * 100 + DATEPART(day, GETDATE()) BETWEEN c.DSTOn AND c.DSTOff THEN 1 ELSE 0 END), @Time)
            FROM dbo.ZipCodesTbl z CROSS JOIN dbo.CRM c WHERE z.ZIPCode = @Zip)
END
GO
CREATE FUNCTION dbo.GetTZ_LeadZone(@LeadID int) RETURNS varchar(20) AS
BEGIN
    RETURN (SELECT TOP 1 z.TimeZone FROM dbo.LeadTbl l INNER JOIN dbo.ZipCodesTbl z ON z.ZIPCode = l.Zip WHERE l.LeadID = @LeadID)
END
GO
CREATE FUNCTION dbo.GetTZ_LeadTimeWDST(@Time datetime, @LeadID int) RETURNS varchar(7) AS
BEGIN
    RETURN (SELECT SUBSTRING(CONVERT(varchar, dbo.GetTZ_ZipDateTimeWDST(@Time, Zip), 0), 13, 7) FROM dbo.LeadTbl WHERE LeadID = @LeadID)
END
GO
CREATE FUNCTION dbo.GetTZ_MarketerZone(@UserID varchar(50)) RETURNS varchar(20) AS
BEGIN
    RETURN (SELECT TOP 1 z.TimeZone FROM dbo.Users u INNER JOIN dbo.ZipCodesTbl z ON z.ZIPCode = u.Zip WHERE u.UserID = @UserID)
END
GO
CREATE FUNCTION dbo.GetTZ_MarketerDateTimeWDST(@Time datetime, @UserID varchar(50)) RETURNS datetime AS
BEGIN
    RETURN (SELECT dbo.GetTZ_ZipDateTimeWDST(@Time, Zip) FROM dbo.Users WHERE UserID = @UserID)
END
GO
CREATE FUNCTION dbo.GetTZ_MarketerTimeWDST(@Time datetime, @UserID varchar(50)) RETURNS varchar(7) AS
BEGIN
    RETURN (SUBSTRING(CONVERT(varchar, dbo.GetTZ_MarketerDateTimeWDST(@Time, @UserID), 0), 13, 7))
END
GO
CREATE FUNCTION dbo.GetDispCountByUsernDispID(@UserID varchar(50), @DispositionID int) RETURNS int AS
BEGIN
    RETURN (SELECT COUNT(*) FROM dbo.OpportunityTbl WHERE UserId = @UserID AND DispositionID = @DispositionID)
END
GO
CREATE FUNCTION dbo.GetDispPercentByUsernDispID(@UserID varchar(50), @DispositionID int) RETURNS decimal(18,6) AS
BEGIN
    RETURN (SELECT 100.00 * SUM(CASE WHEN DispositionID = @DispositionID THEN 1 ELSE 0 END) / NULLIF(COUNT(*), 0) FROM dbo.OpportunityTbl WHERE UserId = @UserID)
END
GO
CREATE FUNCTION dbo.GetDispCountByClosernDispID(@UserID varchar(50), @DispositionID int) RETURNS int AS
BEGIN
    RETURN (SELECT COUNT(*) FROM dbo.OpportunityTbl WHERE Closer = @UserID AND DispositionID = @DispositionID)
END
GO
CREATE FUNCTION dbo.GetDispPercentByClosernDispID(@UserID varchar(50), @DispositionID int) RETURNS decimal(18,6) AS
BEGIN
    RETURN (SELECT 100.00 * SUM(CASE WHEN DispositionID = @DispositionID THEN 1 ELSE 0 END) / NULLIF(COUNT(*), 0) FROM dbo.OpportunityTbl WHERE Closer = @UserID)
END
GO
-- The CRMTransID of an insert that leaves it out: past the ids sp_GetNextId handed out and the rows there.
CREATE FUNCTION dbo.GetNewCRMTransID() RETURNS int AS
BEGIN
    RETURN (SELECT CASE WHEN NextId > (SELECT ISNULL(MAX(CRMTransID), 0) FROM dbo.CRMTrans) THEN NextId ELSE (SELECT ISNULL(MAX(CRMTransID), 0) FROM dbo.CRMTrans) END + 1 FROM dbo.NextIdTbl WHERE Code = 'CRMTransID')
END
GO
ALTER TABLE dbo.CRMTrans ADD DEFAULT dbo.GetNewCRMTransID() FOR CRMTransID
GO
CREATE PROCEDURE dbo.sp_GetNextId @Code varchar(50) AS
BEGIN
    SET NOCOUNT ON
    UPDATE dbo.NextIdTbl SET NextId = NextId + 1 WHERE Code = @Code
    UPDATE dbo.NextIdTbl SET NextId = (SELECT MAX(CRMTransID) + 1 FROM dbo.CRMTrans) WHERE Code = @Code AND Code = 'CRMTransID' AND NextId <= (SELECT MAX(CRMTransID) FROM dbo.CRMTrans)
    SELECT NextId FROM dbo.NextIdTbl WHERE Code = @Code
END
GO
-- @Group 'Closer' lists the opportunities where the user is marketer or closer, else the user's own.
CREATE PROCEDURE dbo.SelectOpportunitiesByUserNGroup @UserID varchar(50), @Group varchar(20) AS
BEGIN
    SET NOCOUNT ON
    SELECT u.FirstName + ' ' + u.LastName AS Marketer, CONVERT(varchar, o.CreatedOn, 1) AS CreatedOn, o.Closer,
        ISNULL(o.Contacted, 0) AS ConsiderContact, o.OpportunityID AS ID, l.Reassigned, l.FirstName + ' ' + l.LastName AS Name,
        SUBSTRING(l.Phone, 1, 3) AS Phone, CONVERT(varchar, p.PresentationID) + ' - ' + p.Title AS Title,
        dbo.GetTZ_LeadZone(l.LeadID) AS LeadZone,
        COALESCE(CONVERT(varchar, dbo.GetTZ_MarketerDateTimeWDST(o.LastContactedOn, @UserID), 1), '') AS LastContact,
        ISNULL(o.LastContactedOn, '') AS LastContact2, dbo.GetTZ_LeadTimeWDST(GETUTCDATE(), l.LeadID) AS LeadTime,
        d.Label AS Status, ISNULL(r.Reason, '') AS Reason, l.LeadType, o.DispositionID, o.ReasonID
    FROM dbo.OpportunityTbl o
        INNER JOIN dbo.LeadTbl l ON o.LeadID = l.LeadID
        INNER JOIN dbo.PresentationTbl p ON o.PresentationID = p.PresentationID
        INNER JOIN dbo.DispositionTbl d ON o.DispositionID = d.DispositionID
        INNER JOIN dbo.ReasonsTbl r ON o.ReasonID = r.ReasonID
        LEFT OUTER JOIN dbo.Users u ON o.UserId = u.UserID
    WHERE (o.UserId = @UserID OR @Group = 'Closer' AND o.Closer = @UserID) AND o.Active = 'True'
    ORDER BY l.FirstName
END
GO
CREATE PROCEDURE dbo.StoreViewState @guid char(128), @ViewStateData text AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM dbo.ViewStateTbl WHERE guid = @guid
    INSERT INTO dbo.ViewStateTbl (guid, ViewStateData) VALUES (@guid, @ViewStateData)
END
GO
CREATE PROCEDURE dbo.GetViewState @guid char(128) AS
BEGIN
    SET NOCOUNT ON
    SELECT ViewStateData AS viewstatedata FROM dbo.ViewStateTbl WHERE guid = @guid
END
GO
INSERT INTO dbo.CRM (StartTime, EndTime, DSTOn, DSTOff, Timeout) VALUES ('0800', '2100', 310, 1103, 20)
INSERT INTO dbo.DBPrefTbl (ProcessID, SMTPServerName, SMTPEMailAddress, SMTPEMailPassword) VALUES ('EmailAdmin', '127.0.0.1', 'admin@localhost', '')
INSERT INTO dbo.NextIdTbl (Code, NextId) VALUES ('CRMTransID', 0), ('BRIBERIXAlertID', 0)
INSERT INTO dbo.DispositionTbl (DispositionID, Label) VALUES
    (0, 'New'), (1, 'Sale'), (2, 'No Sale'), (3, 'Call Back'), (4, 'Do Not Call'), (5, 'Status')
INSERT INTO dbo.ReasonCatTbl (CategoryID) VALUES (0), (1), (2), (3), (4), (5)
INSERT INTO dbo.ReasonsTbl (ReasonID, Reason, CategoryID, DisplayOrder, ConsiderContact) VALUES
    (0, 'New', 0, 0, 0),
    (1, 'Not Interested', 2, 1, 1),
    (2, 'Too Expensive', 2, 2, 1),
    (3, 'Already Has Product', 2, 3, 1),
    (4, 'Requested No Calls', 4, 1, 1),
    (5, 'Wrong Number', 4, 2, 0),
    (7, 'Marketer Call Back', 3, 1, 1),
    (8, 'Closer Appointment', 3, 2, 1),
    (13, 'No Answer', 5, 1, 0),
    (14, 'Left Message', 5, 2, 0),
    (15, 'Line Busy', 5, 3, 0),
    (16, 'Regular Sale', 1, 1, 1),
    (17, 'Finance Sale', 1, 2, 1)
INSERT INTO dbo.EventTbl (EventID, EventDescription, EventParam1, EventParam2) VALUES
    (103, 'Sale', 'Disposition', 'Amount'),
    (104, 'No Sale', 'Disposition', 'Reason'),
    (105, 'Call Back', 'Disposition', 'Reason'),
    (106, 'Do Not Call', 'Disposition', 'Reason'),
    (107, 'Status (kept active)', 'Disposition', 'Reason'),
    (108, 'Status (closed)', 'Disposition', 'Reason'),
    (112, 'Phone Number Updated', 'Old Phone|New Phone', 'Action'),
    (113, 'Alt Phone Number Updated', 'Old Alt Phone|New Alt Phone', 'Action')
GO
