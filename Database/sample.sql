-- BRIBERIX sample data: one call center and team, a marketer (marketer1 / pass1234) and a closer (closer1 / pass1234),
-- a client, two presentations, six leads with opportunities (callbacks on today's date) and news. Dates follow GETUTCDATE().
INSERT INTO dbo.CallCenters (CallCenterID, Company, Zip, StartTime, EndTime, News) VALUES
    ('CC1', 'Eastside Call Center', '10001', '0800', '2000', 'Welcome to the Eastside call center. Team meeting on Friday at 9 AM.')
INSERT INTO dbo.TeamTbl (TeamID, Team, News) VALUES (1, 'Team One', 'Team One leads the month in sales. Keep it up!')
INSERT INTO dbo.ZipCodesTbl (ZIPCode, City, StateName, TimeZone, UTC, DST) VALUES
    ('10001', 'New York', 'New York', 'EST', -5, 'Y'),
    ('60601', 'Chicago', 'Illinois', 'CST', -6, 'Y'),
    ('80202', 'Denver', 'Colorado', 'MST', -7, 'Y'),
    ('85001', 'Phoenix', 'Arizona', 'MST', -7, 'N'),
    ('90001', 'Los Angeles', 'California', 'PST', -8, 'Y')
INSERT INTO dbo.Users (UserID, UserName, Password, FirstName, LastName, Address1, City, State, Zip, EMail, Telephone, TimeZone, CallCenterID, TeamID, Team, Active, AutoEngage, Notes) VALUES
    ('marketer1', 'marketer1', 'pass1234', 'Mary', 'Marsh', '12 Main St', 'New York', 'NY', '10001', 'mary@example.com', '2125550100', 'EST', 'CC1', 1, 'Team One', 1, 0, ''),
    ('closer1', 'closer1', 'pass1234', 'Carl', 'Close', '40 Lake St', 'Chicago', 'IL', '60601', 'carl@example.com', '3125550100', 'CST', 'CC1', 1, 'Team One', 1, 0, '')
INSERT INTO dbo.UserGroupTbl (UserID, GroupID) VALUES ('marketer1', 1), ('closer1', 4)
INSERT INTO dbo.ClientTbl (ClientID, ClientName) VALUES ('CL1', 'Acme Publishing')
INSERT INTO dbo.PresentationTbl (PresentationID, Title, OfferFamily, CampaignID, Value, MarketerCanSell, PassLeadID, WebLink, WebLinkLabel, Script, RebuttalScript, TermsScript, CloserScript) VALUES
    (1, 'Magazine Subscription', 'Magazines', 'CMP1', 120, 1, 0, 'http://127.0.0.1:8080/', 'Offer page',
     'Hello, this is {your name} from Acme Publishing. We have a special offer on a one-year magazine subscription.',
     'I understand. Many readers felt the same until they saw the first issue.', 'The subscription renews yearly and can be cancelled at any time.',
     'Thank you for your interest. Let me confirm your order details.'),
    (2, 'Premium Membership', 'Memberships', 'CMP2', 300, 0, 1, 'http://127.0.0.1:8080/', 'Membership page',
     'Hello, this is {your name} from Acme Publishing. As a valued reader you qualify for our premium membership.',
     'Premium members save more than the membership costs in the first year.', 'Membership is billed monthly; cancel at any time.',
     'A closer will walk you through the membership benefits.')
INSERT INTO dbo.LeadTbl (LeadID, ClientID, CustomerID, CampaignID, CallCenterID, TeamID, Class, LeadType, Source, Salutation, FirstName, MI, LastName, Company, Address1, City, State, Zip, Country, Phone, AltPhone, Email, TimeZone, Status, Active, InitialPresentationID, CreatedOn, CreatedBy) VALUES
    (102461, 'CL1', 'C1001', 'CMP1', 'CC1', 1, 'A', 'Inbound', 'Web', 'Mr.', 'Adam', 'B', 'Baker', '', '5 Park Ave', 'New York', 'NY', '10001', 'USA', '2125550111', '', 'adam@example.com', 'EST', 'Open', 1, 1, DATEADD(day, -10, GETUTCDATE()), 'admin'),
    (102462, 'CL1', 'C1002', 'CMP1', 'CC1', 1, 'A', 'Outbound', 'List', 'Ms.', 'Beth', 'C', 'Cole', 'Cole Design', '77 Wacker Dr', 'Chicago', 'IL', '60601', 'USA', '3125550122', '', 'beth@example.com', 'CST', 'Open', 1, 1, DATEADD(day, -9, GETUTCDATE()), 'admin'),
    (102463, 'CL1', 'C1003', 'CMP2', 'CC1', 1, 'B', 'Outbound', 'List', 'Mr.', 'Dan', 'E', 'Diaz', '', '9 Colfax Ave', 'Denver', 'CO', '80202', 'USA', '3035550133', '', 'dan@example.com', 'MST', 'Open', 1, 2, DATEADD(day, -8, GETUTCDATE()), 'admin'),
    (102464, 'CL1', 'C1004', 'CMP1', 'CC1', 1, 'B', 'Inbound', 'Web', 'Mrs.', 'Eva', 'F', 'Evans', '', '3 Central Ave', 'Phoenix', 'AZ', '85001', 'USA', '6025550144', '6025550145', 'eva@example.com', 'MST', 'Open', 1, 1, DATEADD(day, -7, GETUTCDATE()), 'admin'),
    (102465, 'CL1', 'C1005', 'CMP2', 'CC1', 1, 'A', 'Outbound', 'List', 'Mr.', 'Frank', 'G', 'Foster', 'Foster Tools', '21 Sunset Blvd', 'Los Angeles', 'CA', '90001', 'USA', '2135550155', '', 'frank@example.com', 'PST', 'Open', 1, 2, DATEADD(day, -6, GETUTCDATE()), 'admin'),
    (102466, 'CL1', 'C1006', 'CMP1', 'CC1', 1, 'C', 'Inbound', 'Web', 'Ms.', 'Gina', 'H', 'Grant', '', '8 Broadway', 'New York', 'NY', '10001', 'USA', '2125550166', '', 'gina@example.com', 'EST', 'Closed', 1, 1, DATEADD(day, -5, GETUTCDATE()), 'admin')
INSERT INTO dbo.OpportunityTbl (OpportunityID, LeadID, CustomerID, PresentationID, UserId, Closer, DispositionID, ReasonID, Active, Contacted, Amount, CallbackOn, LastContactedOn, Notes, CreatedOn, CreatedBy) VALUES
    (1001, 102461, 'C1001', 1, 'marketer1', NULL, 0, 0, 1, 0, NULL, NULL, NULL, '', DATEADD(day, -10, GETUTCDATE()), 'admin'),
    (1002, 102462, 'C1002', 1, 'marketer1', NULL, 0, 0, 1, 0, NULL, NULL, NULL, '', DATEADD(day, -9, GETUTCDATE()), 'admin'),
    (1003, 102463, 'C1003', 2, 'marketer1', NULL, 3, 7, 1, 1, NULL, DATEADD(hour, 18, CAST(CAST(GETUTCDATE() AS date) AS datetime)), DATEADD(day, -1, GETUTCDATE()), 'Asked to call back this evening.', DATEADD(day, -8, GETUTCDATE()), 'admin'),
    (1004, 102464, 'C1004', 1, 'marketer1', NULL, 0, 0, 1, 0, NULL, NULL, NULL, '', DATEADD(day, -7, GETUTCDATE()), 'admin'),
    (1005, 102465, 'C1005', 2, 'marketer1', 'closer1', 3, 8, 1, 1, NULL, DATEADD(hour, 20, CAST(CAST(GETUTCDATE() AS date) AS datetime)), DATEADD(day, -2, GETUTCDATE()), 'Appointment with the closer.', DATEADD(day, -6, GETUTCDATE()), 'admin'),
    (1006, 102466, 'C1006', 1, 'marketer1', NULL, 1, 16, 0, 1, 120, NULL, DATEADD(day, -3, GETUTCDATE()), 'Sold a one-year subscription.', DATEADD(day, -5, GETUTCDATE()), 'admin')
INSERT INTO dbo.CRMTrans (CRMTransID, LeadID, CustomerID, OpportunityID, CallCenterID, EventID, BillingStatus, EventParam1, EventParam2, Createdby, CreatedOn, Duration) VALUES
    (1, 102466, 'C1006', 1006, 'CC1', 103, 'Pending', 'Sale', '120', 'marketer1', DATEADD(day, -3, GETUTCDATE()), 240),
    (2, 102463, 'C1003', 1003, 'CC1', 105, 'Pending', 'Call Back', 'Marketer Call Back', 'marketer1', DATEADD(day, -1, GETUTCDATE()), 90),
    (3, 102465, 'C1005', 1005, 'CC1', 105, 'Pending', 'Call Back', 'Closer Appointment', 'marketer1', DATEADD(day, -2, GETUTCDATE()), 150)
UPDATE dbo.NextIdTbl SET NextId = (SELECT MAX(CRMTransID) FROM dbo.CRMTrans) WHERE Code = 'CRMTransID'
GO
