/*
 * Drives Engaged.aspx through a logged-in Browser, posting the forms the page's controls would,
 * then checks the rendered HTML and the rows written to OpportunityTbl, CRMTrans and related
 * tables. xUnit builds a new instance for each test, so the constructor reseeds fresh data keyed
 * by a new suffix and base id every time. The helpers wrap the page's postback shapes (tree nodes,
 * image buttons, submit buttons, grid links) and read spans and rows back out. Open has to run
 * first, because the other helpers all act on b.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Xunit;

// Engaged.aspx: working one opportunity. Each test writes a call center (09:00-17:00 at UTC+0), a team, a
// marketer (auto-engage on) and a closer, a presentation, and two of the marketer's leads with opportunities
// o (Ann) and o+1 (Bob, the next lead).
public class EngagedTests
{
    /// <summary>
    /// The 10-hex-digit suffix s keeps the users, call center, client and zip of this instance
    /// apart from every other run.
    /// </summary>
    readonly string s = Guid.NewGuid().ToString("N").Substring(0, 10), m, c, cc, zip;
    /// <summary>
    /// o seeds all numeric ids, and its bound of 1 &lt;&lt; 30 leaves room for o + 7 and keeps it
    /// below the CRMTrans id used in the first test.
    /// </summary>
    readonly int o = new Random().Next(1000000, 1 << 30), l, p;
    Browser b;

    public EngagedTests()
    {
        // Lead ids equal opportunity ids (l = o), so leads l and l + 1 pair with opportunities o
        // and o + 1. The zip is "Z" plus four characters.
        m = "em" + s; c = "ec" + s; cc = "cc" + s; zip = "Z" + s.Substring(0, 4); l = o; p = o + 7;
        // UTC 0 with no DST puts the lead's zone at plain UTC, which the lead-time check relies
        // on.
        Db.Exec("INSERT INTO ZipCodesTbl (ZIPCode, City, StateName, TimeZone, UTC, DST) VALUES (@z, 'Town', 'State', @tz, 0, 'N')", "@z", zip, "@tz", "TZ" + zip);
        Db.Exec("INSERT INTO CallCenters (CallCenterID, Company, Zip, StartTime, EndTime) VALUES (@cc, 'Co', @z, '0900', '1700')", "@cc", cc, "@z", zip);
        Db.Exec("INSERT INTO TeamTbl (TeamID, Team) VALUES (@t, 'Team')", "@t", o);
        // Group 1 makes Mary the marketer, and group 4 makes Carl the closer offered in the
        // appointment list.
        foreach (var u in new[] { Tuple.Create(m, "Mary", 1), Tuple.Create(c, "Carl", 4) })
        {
            Db.Exec("INSERT INTO Users (UserID, UserName, Password, FirstName, LastName, Zip, CallCenterID, TeamID, Team, AutoEngage) VALUES (@u, @u, 'pw', @f, 'Lee', @z, @cc, @t, 'Team', 1)",
                "@u", u.Item1, "@f", u.Item2, "@z", zip, "@cc", cc, "@t", o);
            Db.Exec("INSERT INTO UserGroupTbl (UserID, GroupID) VALUES (@u, @g)", "@u", u.Item1, "@g", u.Item3);
        }
        Db.Exec("INSERT INTO ClientTbl (ClientID, ClientName) VALUES (@s, @n)", "@s", s, "@n", "Client " + s);
        Db.Exec("INSERT INTO PresentationTbl (PresentationID, Title, OfferFamily, CampaignID, MarketerCanSell, PassLeadID, WebLink, WebLinkLabel, Script, RebuttalScript, TermsScript, CloserScript) " +
            "VALUES (@p, @t, @f, 'CMP', 1, 1, 'http://127.0.0.1:8080/Login.aspx?s=1', 'Survey', 'Pres script', 'Rebuttal script', 'Terms script', 'Closer script')", "@p", p, "@t", "Title " + s, "@f", "Family " + s);
        for (int i = 0; i < 2; i++)
        {
            Db.Exec("INSERT INTO LeadTbl (LeadID, ClientID, CustomerID, TeamID, LeadType, Source, FirstName, LastName, Address1, City, State, Zip, Phone, Email) " +
                "VALUES (@l, @s, @cu, @t, 'Outbound', 'Web', @f, @s, '1 Elm St', 'Town', 'TX', @z, '2125550101', 'a@x.org')", "@l", l + i, "@s", s, "@cu", "CU" + i, "@t", o, "@f", i == 0 ? "Ann" : "Bob", "@z", zip);
            Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, CustomerID, PresentationID, UserId) VALUES (@o, @o, @cu, @p, @m)", "@o", o + i, "@cu", "CU" + i, "@p", p, "@m", m);
        }
    }

    void Open(string user = null)
    {
        // Logs in as the marketer unless another user is given.
        b = Browser.LogIn(user ?? m);
        b.Get("Engaged.aspx?OId=" + o);
    }

    // Clicks a node of the reason tree by its text, with the argument the tree rendered for it.
    void Pick(string node) { b.PostBack("tvReasons", Regex.Match(b.Html, "&#39;tvReasons&#39;,&#39;([^&]*)&#39;\\)\">" + node + "<").Groups[1].Value); }
    /// <summary>
    /// An image button's click is posted as its .x and .y coordinate fields.
    /// </summary>
    void Image(string name) { b.Post(new Dictionary<string, string> { { name + ".x", "1" }, { name + ".y", "1" } }); }
    /// <summary>
    /// Takes the extra form fields as name/value pairs, such as ("txtAmount", "250").
    /// </summary>
    void Click(string name, params string[] f)
    {
        var d = new Dictionary<string, string>();
        for (int i = 0; i + 1 < f.Length; i += 2) d[f[i]] = f[i + 1];
        b.Click(name, "x", d);
    }
    /// <summary>
    /// Returns the inner HTML of the first span with that id, or an empty string when none matches.
    /// </summary>
    string Span(string id) { return Regex.Match(b.Html, "id=\"" + id + "\"[^>]*>(.*?)</span>").Groups[1].Value; }
    DataRow Opp(int id) { return Db.Table("SELECT * FROM OpportunityTbl WHERE OpportunityID = @o", "@o", id).Rows[0]; }
    /// <summary>
    /// Ordering by CRMTransID returns the transactions in the order they were written, so Rows[0]
    /// is the first event.
    /// </summary>
    DataTable Trans() { return Db.Table("SELECT EventID, EventParam1, EventParam2 FROM CRMTrans WHERE OpportunityID = @o ORDER BY CRMTransID", "@o", o); }
    /// <summary>
    /// Most saves move on to the opportunity of the next lead, o + 1.
    /// </summary>
    void AtNextLead() { Assert.EndsWith("/Engaged.aspx?OId=" + (o + 1), b.Url); }
    /// <summary>
    /// Tomorrow at the given UTC hour. Because the call center is at UTC+0, this is also its local
    /// hour.
    /// </summary>
    static string Tomorrow(int hour) { return DateTime.UtcNow.Date.AddDays(1).AddHours(hour).ToString("MM/dd/yyyy HH:mm", System.Globalization.CultureInfo.InvariantCulture); }
    // The link's window.open, then the page itself opens in the same session.
    void Opens(string url)
    {
        // The link must render a window.open for its URL, and the page it points to must then load
        // in the same session without an error title.
        Assert.Contains("window.open('" + url + "'", b.Html);
        Assert.DoesNotContain("<title>Error", b.Get(url));
        Assert.Contains("<form", b.Html);
        b.Get("Engaged.aspx?OId=" + o);
    }
    /// <summary>
    /// Finds the lnkDetails control in the grid row that shows the name plus the suffix, without
    /// letting the match cross a row end, and posts back on it.
    /// </summary>
    void Details(string name) { b.PostBack(Regex.Match(b.Html, "(igDGOpportunity\\$r\\d+c0\\$lnkDetails)(?:(?!</tr>).)*>" + name + " " + s + "<").Groups[1].Value); }

    [Fact]
    public void LeadDetailsTreeHistoryAndSideGridsShow()
    {
        // An id counted down from 2000000000 stays above every possible o, so it can't collide
        // with the opportunity and lead ids.
        Db.Exec("INSERT INTO CRMTrans (CRMTransID, LeadID, CustomerID, OpportunityID, CallCenterID, EventID, BillingStatus, EventParam1, EventParam2, Createdby, CreatedOn, Duration) " +
            "VALUES (@id, @o, 'CU0', @o, @cc, 104, 'Pending', 'No Sale', 'Too Expensive', @m, GETUTCDATE(), 5)", "@id", 2000000000 - o % 100000000, "@o", o, "@cc", cc, "@m", m);
        // A third opportunity for Bob's lead, with a callback today and a last contact yesterday,
        // so Bob appears in a section where Ann does not.
        Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, PresentationID, UserId, DispositionID, ReasonID, CallbackOn, LastContactedOn) VALUES (@o, @l, @p, @m, 3, 7, @cb, @lc)",
            "@o", o + 2, "@l", l + 1, "@p", p, "@m", m, "@cb", DateTime.UtcNow.Date, "@lc", DateTime.UtcNow.Date.AddDays(-1));
        Open();
        Assert.Equal("Ann " + s, Span("lblName"));
        Assert.Equal(",CU0", Span("lblCustomerID"));
        // The phone is stored as bare digits and shown formatted.
        Assert.Equal("(212) 555-0101", Span("lblPhone"));
        Assert.Equal("Title " + s, Span("lblPresentationTitle"));
        Assert.Equal("TZ" + zip, Span("lblLeadZone"));
        // The lead's zone is UTC+0, so the time shown must be within two minutes of now.
        Assert.True(Math.Abs((DateTime.Parse(Span("lblLeadTime")) - DateTime.UtcNow).TotalMinutes) < 2, Span("lblLeadTime"));
        Assert.Equal("Mary Lee", Span("lblMarketer"));
        foreach (var n in new[] { "Regular Sale", "Not Interested", "Marketer Call Back", "Do Not Call", "Line Busy" }) Assert.Contains(">" + n + "</a>", b.Html);
        // part[1] to part[3] hold the page's content after its first three <h3> headings.
        string[] part = Regex.Split(b.Html, "<h3>");
        Assert.Contains("<td>Too Expensive</td>", part[1]);
        Assert.Contains("Ann " + s, part[2]);
        Assert.Contains("Bob " + s, part[2]);
        Assert.Contains("Bob " + s, part[3]);
        Assert.DoesNotContain("Ann " + s, part[3]);
        // Opening the details of the history row shows that transaction's disposition, reason and
        // creator.
        b.PostBack("igDGCRMTrans$r0c0$lnkDetails");
        Assert.Equal("No Sale", Span("lblDisp"));
        Assert.Equal("Too Expensive", Span("lblReason"));
        Assert.Equal(m, Span("lblCreatedby"));
    }

    [Fact]
    public void ScriptsAndSurveyLinkOpen()
    {
        Open();
        Assert.Matches("id=\"panelPresentation\">\\s*Pres script", b.Html);
        // The closer-script button is rendered only for the closer, not for the marketer.
        Assert.DoesNotContain("name=\"btnCloser\"", b.Html);
        Click("btnRebuttal");
        Assert.Matches("id=\"panelPresentation\">\\s*Rebuttal script", b.Html);
        Click("btnTerms");
        Assert.Matches("id=\"panelPresentation\">\\s*Terms script", b.Html);
        Click("btnWebLink");
        // The survey link gets the lead id appended as a LeadID parameter.
        Assert.Contains("window.open('http://127.0.0.1:8080/Login.aspx?s=1&LeadID=" + l + "'", b.Html);
        Image("ImageButton1");
        Assert.Contains("window.open('PresScript.aspx?PId=" + p + "'", b.Html);
        // A fresh Browser with no login can still fetch the script page.
        Assert.Contains("Pres script", new Browser().Get("PresScript.aspx?PId=" + p));
        Open(c);
        Click("btnCloser");
        Assert.Matches("id=\"panelPresentation\">\\s*Closer script", b.Html);
        Click("btnPresentation");
        Assert.Matches("id=\"panelPresentation\">\\s*Pres script", b.Html);
    }

    [Fact]
    public void SaleIsRecordedAndItsReportPrints()
    {
        Open();
        Pick("Regular Sale");
        Assert.Contains("name=\"txtAmount\"", b.Html);
        Click("btnSave", "txtAmount", "250");
        DataRow r = Opp(o);
        // The sale saves disposition 1, reason 16 and the amount of 250, and closes the
        // opportunity.
        Assert.Equal(new object[] { 1, 16, 250m, false }, new[] { r["DispositionID"], r["ReasonID"], r["Amount"], r["Active"] });
        // The sale is logged as EventID 103 with the parameters Sale and the amount.
        Assert.Equal("103 Sale 250", string.Join(" ", Trans().Rows[0].ItemArray));
        DataRow d = Db.Table("SELECT * FROM DRFAlertTbl WHERE OpportunityID = @o", "@o", o).Rows[0];
        // The alert row copies the presentation's offer family, the client name, the amount as
        // text and the lead, and its Closer is the marketer who made the sale.
        Assert.Equal(new object[] { "Family " + s, "Client " + s, "250", m, l }, new[] { d["OfferFamily"], d["ClientName"], d["Amount"], d["Closer"], d["LeadID"] });
        Assert.Contains("Congratulations on Your Sale!", b.Html);
        Click("btnPrintSaleYes");
        Assert.Equal("Regular Sale $250", Span("lblRSaleType"));
        Assert.Equal("LeadID: " + l, Span("lblRLeadID"));
        Assert.Equal("Client ID: " + s, Span("lblRClientID"));
        Assert.Equal("Marketer: Mary Lee", Span("lblRMarketer"));
        Click("btnPrint");
        // Printing moves on to the next lead. Print.aspx then renders the saved sale report for
        // the same session, with a script call that prints the page.
        AtNextLead();
        b.Get("Print.aspx");
        Assert.Contains(">Ann " + s + "</span>", b.Html);
        Assert.Contains(">Regular Sale $250</span>", b.Html);
        Assert.Contains("<script>window.print();</script>", b.Html);
    }

    [Fact]
    public void ReasonNeedingNothingMoreIsSavedAtOnce()
    {
        Open();
        Pick("Not Interested");
        AtNextLead();
        DataRow r = Opp(o);
        // Disposition 2 and reason 1 are saved as soon as the node is picked, with no save click,
        // and the opportunity is closed and marked contacted.
        Assert.Equal(new object[] { 2, 1, false, true }, new[] { r["DispositionID"], r["ReasonID"], r["Active"], r["Contacted"] });
        Assert.Equal("104 No Sale Not Interested", string.Join(" ", Trans().Rows[0].ItemArray));
    }

    // A harmless mistake: a time outside the CRM hours warns and saves nothing until Yes.
    [Fact]
    public void CallbackOutsideCrmHoursIsSavedOnlyAfterYes()
    {
        Open();
        Pick("Marketer Call Back");
        Click("btnSave", "igDTCallBack", Tomorrow(22));
        // 22:00 is past the 9 PM end of the CRM hours, so the page only warns, and DispositionID
        // keeps its default of 0.
        Assert.Contains("outside of allowed hours of operation of 08:00 AM and 09:00 PM", Span("lblWarningLabel"));
        Assert.Equal(0, Opp(o)["DispositionID"]);
        Click("btnYes");
        AtNextLead();
        DataRow r = Opp(o);
        // Yes saves disposition 3, reason 7 and the 22:00 callback, and leaves the opportunity
        // active.
        Assert.Equal(new object[] { 3, 7, true, DateTime.UtcNow.Date.AddDays(1).AddHours(22) }, new[] { r["DispositionID"], r["ReasonID"], r["Active"], r["CallbackOn"] });
        Assert.Equal("105 Call Back Marketer Call Back", string.Join(" ", Trans().Rows[0].ItemArray));
    }

    [Fact]
    public void CallbackOutsideCallCenterHoursWarnsAndNoKeepsTheDialog()
    {
        Open();
        Pick("Marketer Call Back");
        Click("btnSave", "igDTCallBack", Tomorrow(18));
        // 18:00 is within the CRM hours but after the call center's 17:00 close.
        Assert.Contains("outside of " + cc + " hours of operation, 09:00 AM to 05:00 PM", Span("lblWarningLabel"));
        // No hides the warning without saving, so the callback can be entered again. 10:00 then
        // passes both checks and saves straight away.
        Click("btnNo");
        Assert.DoesNotContain("id=\"lblWarningLabel\"", b.Html);
        Assert.Equal(0, Opp(o)["DispositionID"]);
        Click("btnSave", "igDTCallBack", Tomorrow(10));
        AtNextLead();
        Assert.Equal(DateTime.UtcNow.Date.AddDays(1).AddHours(10), Opp(o)["CallbackOn"]);
    }

    [Fact]
    public void CloserAppointmentAndStatusChangeAreSaved()
    {
        Open();
        Pick("Closer Appointment");
        Assert.Contains("<option value=\"" + c + "\">Carl Lee</option>", b.Html);
        Click("btnSave", "ddlCloser", c, "igDTCallBack1", Tomorrow(10));
        AtNextLead();
        DataRow r = Opp(o);
        // The appointment saves disposition 3, reason 8, Carl as closer and the chosen callback
        // time.
        Assert.Equal(new object[] { 3, 8, c, DateTime.UtcNow.Date.AddDays(1).AddHours(10) }, new[] { r["DispositionID"], r["ReasonID"], r["Closer"], r["CallbackOn"] });
        b.Get("Engaged.aspx?OId=" + o);
        Pick("No Answer");
        // No Answer renders chkOPStatus checked, so saving keeps the opportunity active with
        // disposition 5 and reason 13.
        Assert.Matches("id=\"chkOPStatus\"[^>]*checked", b.Html);
        Click("btnSave");
        r = Opp(o);
        Assert.Equal(new object[] { 5, 13, true }, new[] { r["DispositionID"], r["ReasonID"], r["Active"] });
        // Rows[1] is the second transaction, written after the appointment's.
        Assert.Equal(107, Trans().Rows[1]["EventID"]);
    }

    [Fact]
    public void DoNotCallIsSavedOnlyAfterConfirmation()
    {
        Open();
        Pick("Requested No Calls");
        Assert.Contains("Do Not Call list?", b.Html);
        // No saves nothing on the opportunity but still moves on to the next lead.
        Click("btnDNCWarnNo");
        AtNextLead();
        Assert.Equal(0, Opp(o)["DispositionID"]);
        Open();
        Pick("Requested No Calls");
        // Yes copies the lead's phone into DNCTbl, deactivates the lead and saves disposition 4.
        Click("btnDNCWarnYes");
        AtNextLead();
        Assert.Equal("2125550101", Db.Scalar("SELECT Phone FROM DNCTbl WHERE LeadID = @l", "@l", l));
        Assert.Equal(false, Db.Scalar("SELECT Active FROM LeadTbl WHERE LeadID = @l", "@l", l));
        Assert.Equal(4, Opp(o)["DispositionID"]);
        Assert.Equal("106 Do Not Call Requested No Calls", string.Join(" ", Trans().Rows[0].ItemArray));
    }

    [Fact]
    public void PhoneAndAltPhoneAreEdited()
    {
        Open();
        Image("btneditPhone");
        Assert.Matches("name=\"btnAddPhone\" value=\"Update\"", b.Html);
        // Seven digits fail the 10-digit check, so nothing is saved.
        Click("btnAddPhone", "txtAddPhone", "(303) 555");
        Assert.Contains("Enter a 10-digit phone number.", b.Html);
        Click("btnAddPhone", "txtAddPhone", "(303) 555-0199");
        Assert.Equal("(303) 555-0199", Span("lblPhone"));
        Assert.Contains("<td>Phone Number Updated</td>", b.Html);
        Image("btnAddAltPhone");
        Assert.Matches("name=\"btnSaveAltPhone\" value=\"Save\"", b.Html);
        Click("btnSaveAltPhone", "txtAddAltPhone", "(303) 555-0200");
        Assert.Equal("(303) 555-0200", Span("lblAltPhone"));
        DataRow lead = Db.Table("SELECT Phone, AltPhone FROM LeadTbl WHERE LeadID = @l", "@l", l).Rows[0];
        // Both edited numbers are stored as bare digits.
        Assert.Equal("3035550199 3035550200", string.Join(" ", lead.ItemArray));
        DataTable t = Trans();
        // EventID 112 logs the old and new phone joined by a bar. EventID 113 logs the alt phone
        // with nothing before the bar, because the lead had no alt phone.
        Assert.Equal("112 (212) 555-0101|(303) 555-0199", t.Rows[0][0] + " " + t.Rows[0][1]);
        Assert.Equal("113 |(303) 555-0200", t.Rows[1][0] + " " + t.Rows[1][1]);
    }

    // Engaged returns to the console that opened it (Marcon's Details) when auto-engage is off.
    [Fact]
    public void NotesAutoEngageAndWhereSavingGoes()
    {
        Open();
        b.Get("Marcon.aspx");
        Details("Ann");
        Assert.EndsWith("/Engaged.aspx?OId=" + o, b.Url);
        // The note is saved through the btnSaveNote image button, together with the text field.
        b.Post(new Dictionary<string, string> { { "txtOppNotes", "Call after 3 o'clock" }, { "btnSaveNote.x", "1" }, { "btnSaveNote.y", "1" } });
        Assert.Equal("Call after 3 o'clock", Opp(o)["Notes"]);
        Assert.Contains("\nCall after 3 o&#39;clock</textarea>", b.Html);
        // Posting an empty ChkAutoEngage value unchecks the box, which turns AutoEngage off in
        // Users at once.
        b.Post(new Dictionary<string, string> { { "__EVENTTARGET", "ChkAutoEngage" }, { "ChkAutoEngage", "" } });
        Assert.Equal(false, Db.Scalar("SELECT AutoEngage FROM Users WHERE UserID = @m", "@m", m));
        Pick("Not Interested");
        // With auto-engage off, a save returns to Marcon.aspx instead of the next lead, and the
        // earlier note is kept.
        Assert.EndsWith("/Marcon.aspx", b.Url);
        Assert.Equal("Call after 3 o'clock", Opp(o)["Notes"]);
        Details("Bob");
        Assert.DoesNotMatch("id=\"ChkAutoEngage\"[^>]*checked", b.Html);
        // Checking the box again turns AutoEngage back on.
        b.Post(new Dictionary<string, string> { { "__EVENTTARGET", "ChkAutoEngage" }, { "ChkAutoEngage", "on" } });
        Assert.Equal(true, Db.Scalar("SELECT AutoEngage FROM Users WHERE UserID = @m", "@m", m));
    }

    [Fact]
    public void LinksOpenTheirPages()
    {
        Open();
        b.PostBack("lnkbtnPerformance");
        // Each link must render a window.open for its page. Opens also loads that page and then
        // returns to opportunity o, so the next link can be clicked.
        Opens("Performancereports.aspx");
        b.PostBack("lnkbtnEditMarketerProfile");
        Opens("EditMarketerProfile.aspx");
        Pick("Marketer Call Back");
        Click("btnCheckMarketerSchedule");
        // The marketer schedule link carries the lead id, and the closer link also carries the
        // closer chosen in ddlCloser.
        Opens("WebSchMarketer.aspx?LeadId=" + l);
        Pick("Closer Appointment");
        Click("btnShowAppoinment", "ddlCloser", c);
        Opens("WebSchCloser.aspx?LeadId=" + l + "&CloserId=" + c);
    }
}
