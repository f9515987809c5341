/*
 * Exercises the data-layer classes directly against the database. Each test seeds rows with
 * Db.Exec, calls one class's methods, and checks both the returned status string and the out
 * values. Names and ids are random per call, so rows left by earlier runs or other tests don't
 * change the counts. Most seeded rows are not removed, so each query checked is scoped to the
 * freshly generated ids.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using BrabeRel;
using Infragistics.Web.UI.GridControls;
using Xunit;

public class DataLayerTests
{
    /// <summary>
    /// A "dl" prefix plus 12 hex digits of a new Guid gives a user name that no other test or run
    /// will share.
    /// </summary>
    static string Name() { return "dl" + Guid.NewGuid().ToString("N").Substring(0, 12); }
    /// <summary>
    /// Seeding each Random from a fresh Guid's hash keeps ids from two quick calls from coming out
    /// equal, and the range 100000000 to 1999999999 keeps them positive.
    /// </summary>
    static int Id() { return new Random(Guid.NewGuid().GetHashCode()).Next(100000000, 2000000000); }

    [Fact]
    public void ReasonCountsAndSharesForMarketerAndCloser()
    {
        string m = Name(), c = Name();
        int id = Id(), n, k = 0;
        float p;
        // Eight opportunities with consecutive ids. Marketer m owns all of them, three with reason
        // 2. Closer c gets only the rows where k is even (k = 0, 2, 4, 6), and those carry reasons
        // 2, 2, 1, 1.
        foreach (int r in new[] { 2, 2, 2, 1, 1, 1, 1, 1 })
            Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, PresentationID, UserId, Closer, ReasonID) VALUES (@id, 1, 1, @m, @c, @r)",
                "@id", id++, "@m", m, "@c", k++ % 2 == 0 ? c : "x", "@r", r);
        var reason = new Reason();
        Assert.Equal("Success", reason.GetTotalOps(2, m, out n));
        // Three of m's eight rows carry reason 2.
        Assert.Equal(3, n);
        Assert.Equal("Success", reason.GetTotalOpsPercent(2, m, out p));
        // 3 of 8 is 37.5%, so the expected 38 shows the share comes back rounded to a whole
        // number.
        Assert.Equal(38f, p);
        Assert.Equal("Success", reason.GetTotalOpsForCloser(2, c, out n));
        Assert.Equal(2, n);
        Assert.Equal("Success", reason.GetTotalOpsPercentForCloser(2, c, out p));
        // Two of c's four rows carry reason 2, which is exactly 50%.
        Assert.Equal(50f, p);
        // A reason with no rows still reports Success, with a count of zero rather than an error.
        Assert.Equal("Success", reason.GetTotalOps(3, m, out n));
        Assert.Equal(0, n);
    }

    [Fact]
    public void ZipCodeLookups()
    {
        // Five hex digits of a Guid give a zip that is unlikely to exist already.
        string zip = Guid.NewGuid().ToString("N").Substring(0, 5), s;
        bool b;
        Db.Exec("INSERT INTO ZipCodesTbl (ZIPCode, City, StateName, TimeZone, UTC, DST) VALUES (@z, 'Austin', 'Texas', 'Central', -6, 'Y')", "@z", zip);
        var z = new ZipCode();
        Assert.Equal("Success", z.GetTimeZone(zip, out s));
        Assert.Equal("Central", s);
        Assert.Equal("Success", z.GetCity(zip, out s));
        Assert.Equal("Austin", s);
        Assert.Equal("Success", z.GetState(zip, out s));
        Assert.Equal("Texas", s);
        Assert.Equal("Success", z.isZipCodeExists(zip, out b));
        Assert.True(b);
        // After the row is deleted, isZipCodeExists still returns Success and reports false, so a
        // missing zip is an ordinary answer, not an error.
        Db.Exec("DELETE FROM ZipCodesTbl WHERE ZIPCode = @z", "@z", zip);
        Assert.Equal("Success", z.isZipCodeExists(zip, out b));
        Assert.False(b);
    }

    [Fact]
    public void UsersOfACallCenterTheirGroupsAndALeadsCloser()
    {
        string m = Name(), c = Name(), s;
        bool b;
        int lead = Id();
        foreach (var u in new[] { m, c })
        {
            // Both users get CallCenterID equal to m's id, which is what SelectUsers(m) matches
            // on. LastName is the user id, so the display name is "Ann " plus the id.
            Db.Exec("INSERT INTO Users (UserID, UserName, Password, FirstName, LastName, CallCenterID) VALUES (@u, @u, 'pw', 'Ann', @u, @cc)", "@u", u, "@cc", m);
            // Group 1 makes m a marketer. Group 4 is the group EngagedTests gives its closer, and
            // IsMarketer reports false for it below.
            Db.Exec("INSERT INTO UserGroupTbl (UserID, GroupID) VALUES (@u, @g)", "@u", u, "@g", u == m ? 1 : 4);
        }
        // The lead names c as closer while its opportunity (same id) names m, so GetCloserbyLeadID
        // and GetLeadAllDetails can be told apart by which user they return.
        Db.Exec("INSERT INTO LeadTbl (LeadID, Closer) VALUES (@id, @c)", "@id", lead, "@c", c);
        Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, PresentationID, UserId, Closer) VALUES (@id, @id, 1, @m, @m)", "@id", lead, "@m", m);
        DataSet ds;
        Assert.Equal("Success", new CallCenter().SelectUsers(m, out ds));
        // Only m and c share this call center, and the Name column is FirstName, a space, then
        // LastName.
        Assert.Equal(2, ds.Tables["tblUser"].Rows.Count);
        Assert.Equal("Ann " + c, ds.Tables["tblUser"].Select("UserID = '" + c + "'")[0]["Name"]);
        var user = new User();
        Assert.Equal("Success", user.IsMarketer(m, out b));
        Assert.True(b);
        Assert.Equal("Success", user.IsMarketer(c, out b));
        Assert.False(b);
        Assert.Equal("Success", new Lead().GetCloserbyLeadID(lead, out s));
        Assert.Equal(c, s);
        // The lead's details give the opportunity's closer, not the lead's own.
        Hashtable details;
        Assert.Equal("Success", new Lead().GetLeadAllDetails(lead, out details));
        Assert.Equal(m, details["Closer"]);
        string[] dst;
        // The expected DST dates are read from the CRM row itself, so the test holds for whatever
        // dates are configured.
        var crm = Db.Table("SELECT DSTOn, DSTOff FROM CRM").Rows[0];
        Assert.Equal("Success", new CallCenter().GetUnitedStatesDSTDates(out dst));
        Assert.Equal(new[] { crm[0].ToString(), crm[1].ToString() }, dst);
    }

    [Fact]
    public void OpportunitiesByGroupProcedureAndTheUncalledOverloads()
    {
        string m = Name(), c = Name();
        int lead = Id(), opp = Id(), pres = Id(), n;
        DataSet ds;
        Db.Exec("INSERT INTO LeadTbl (LeadID, FirstName, LastName, Phone) VALUES (@id, 'Bo', 'Dee', '5125550100')", "@id", lead);
        Db.Exec("INSERT INTO PresentationTbl (PresentationID, Title) VALUES (@id, 'Solar')", "@id", pres);
        Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, PresentationID, UserId, Closer, Amount) VALUES (@id, @l, @p, @m, @c, 250)", "@id", opp, "@l", lead, "@p", pres, "@m", m, "@c", c);
        var o = new Opportunity();
        // With "Marketer" the procedure matches on UserId, and with "Closer" on the Closer column.
        // ID is the OpportunityID and Name is the lead's first and last name. c appears only as
        // closer, so asking for c as marketer finds nothing.
        Assert.Equal("Success", o.SelectOpportunitiesByGroupSP(m, "Marketer", out ds));
        Assert.Equal(opp, Convert.ToInt32(ds.Tables["tblOpportunity"].Rows[0]["ID"]));
        Assert.Equal("Bo Dee", ds.Tables["tblOpportunity"].Rows[0]["Name"]);
        Assert.Equal("Success", o.SelectOpportunitiesByGroupSP(c, "Closer", out ds));
        Assert.Equal(1, ds.Tables["tblOpportunity"].Rows.Count);
        Assert.Equal("Success", o.SelectOpportunitiesByGroupSP(c, "Marketer", out ds));
        Assert.Equal(0, ds.Tables["tblOpportunity"].Rows.Count);

        // Giving CallbackOn a value first lets the assertion below show that the update clears it
        // to NULL.
        Db.Exec("UPDATE OpportunityTbl SET CallbackOn = GETUTCDATE() WHERE OpportunityID = @id", "@id", opp);
        // The arguments land in Active (passed as the text "False"), DispositionID 2, ReasonID 1,
        // Closer, LastContactedOn (parsed from the string) and Notes. n is the number of rows
        // changed.
        Assert.Equal("Success", o.UpdateOpportunityDetails(opp, "False", 2, 1, "newcloser", "2024-05-01 10:00", "no thanks", out n));
        Assert.Equal(1, n);
        var row = Db.Table("SELECT Active, DispositionID, ReasonID, Closer, CallbackOn, LastContactedOn, Notes, Amount FROM OpportunityTbl WHERE OpportunityID = @id", "@id", opp).Rows[0];
        // Amount keeps its 250 because the update leaves that column alone.
        Assert.Equal(new object[] { false, 2, 1, "newcloser", DBNull.Value, new DateTime(2024, 5, 1, 10, 0, 0), "no thanks", 250m }, row.ItemArray);

        // EventID is 104, the third text argument ends up in EventParam2, and the final 42 ends up
        // in Duration.
        Assert.Equal("Success", o.AddCRMTrans(lead, "cu1", opp, m, 104, "Pending", "No Sale", "Not Interested", m, "2024-05-01 10:00", 42, out n));
        Assert.Equal(1, n);
        var t = Db.Table("SELECT EventID, EventParam2, Duration FROM CRMTrans WHERE OpportunityID = @id", "@id", opp).Rows[0];
        Assert.Equal(new object[] { 104, "Not Interested", 42 }, t.ItemArray);
    }

    [Fact]
    public void UsersOnLineMarksAUserOnlineAndOffline()
    {
        // The leading "0" makes each name start with "0dl", the prefix the next line deletes, so
        // rows from earlier runs can't affect IsOnlineUser.
        string u = "0" + Name();
        Db.Exec("DELETE FROM UsersOnLine WHERE SUBSTRING(UserName, 1, 3) = '0dl'");
        var ol = new UsersOnLine();
        Assert.False(ol.IsOnlineUser(u));
        ol.UserOnline(u);
        Assert.True(ol.IsOnlineUser(u));
        // UserOnline writes "123" into ExtraField1 of the user's row.
        Assert.Equal("123", Db.Scalar("SELECT ExtraField1 FROM UsersOnLine WHERE UserName = @u", "@u", u));
        var grid = new WebDataGrid();
        // UsersOnlineList binds a SqlDataReader as the grid's DataSource and has closed it by the
        // time it returns.
        ol.UsersOnlineList(ref grid);
        Assert.True(((SqlDataReader)grid.DataSource).IsClosed);
        ol.DeActivateUser(u);
        Assert.False(ol.IsOnlineUser(u));
        // After deactivation the same name comes back as the next available login.
        Assert.Equal(u, ol.GetNextAvelabelLogin());
    }
}
