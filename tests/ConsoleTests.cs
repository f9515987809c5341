using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

// The consoles: Marcon, OpportunityFS, callbacks and CurrentOnlineUserList. Each test has its own
// marketer u (password "pw") with a call center, team, presentation p (value 100) and a zip at UTC+0.
public class ConsoleTests
{
    static readonly Random Rnd = new Random();
    readonly string u = NewUser(1);
    readonly int p;

    public ConsoleTests() { p = (int)Db.Scalar("SELECT TeamID FROM Users WHERE UserID = @u", "@u", u); }

    static string NewUser(int group)
    {
        string u = "ct" + Guid.NewGuid().ToString("N").Substring(0, 12), z = "T" + u.Substring(2, 4);
        int t = Rnd.Next(1000000, int.MaxValue);
        Db.Exec("INSERT INTO CallCenters (CallCenterID, News) VALUES (@u, @n)", "@u", u, "@n", "News of " + u);
        Db.Exec("INSERT INTO TeamTbl (TeamID, Team) VALUES (@t, @n)", "@t", t, "@n", "Team " + u);
        Db.Exec("INSERT INTO PresentationTbl (PresentationID, Title, Value, MarketerCanSell) VALUES (@t, @n, 100, 1)", "@t", t, "@n", "Pres " + u);
        Db.Exec("INSERT INTO ZipCodesTbl (ZIPCode, TimeZone, UTC, DST) VALUES (@z, @n, 0, 'N')", "@z", z, "@n", "TZ" + z);
        Db.Exec("INSERT INTO Users (UserID, UserName, Password, FirstName, LastName, Zip, CallCenterID, TeamID, Team, Notes) VALUES (@u, @u, 'pw', 'Ann', @u, @z, @u, @t, @n, @m)",
            "@u", u, "@z", z, "@t", t, "@n", "Team " + u, "@m", "Notes of " + u);
        Db.Exec("INSERT INTO UserGroupTbl (UserID, GroupID) VALUES (@u, @g)", "@u", u, "@g", group);
        return u;
    }

    // An active opportunity of u on a new lead named "first u" (one with a callback was last contacted that day); returns its id.
    int Opp(string first, string type = "Outbound", int disp = 0, int reason = 0, DateTime? callback = null, string owner = null, string closer = null)
    {
        int id = Rnd.Next(1000000, int.MaxValue);
        Db.Exec("INSERT INTO LeadTbl (LeadID, TeamID, FirstName, LastName, LeadType, Zip, Phone) VALUES (@id, @p, @f, @u, @t, @z, '5551234567')",
            "@id", id, "@p", p, "@f", first, "@u", u, "@t", type, "@z", "T" + u.Substring(2, 4));
        Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, PresentationID, UserId, Closer, DispositionID, ReasonID, CallbackOn, LastContactedOn) VALUES (@id, @id, @p, @o, @c, @d, @r, @cb, @lc)",
            "@id", id, "@p", p, "@o", owner ?? u, "@c", (object)closer ?? DBNull.Value, "@d", disp, "@r", reason, "@cb", (object)callback ?? DBNull.Value, "@lc", (object)callback?.Date ?? DBNull.Value);
        return id;
    }

    static string Grid(string html, string id) { return Regex.Match(html, "<table id=\"" + id + "\">.*?</table>", RegexOptions.Singleline).Value; }

    static void Order(string html, params string[] names)
    {
        for (int i = 1; i < names.Length; i++) Assert.True(html.IndexOf(names[i - 1]) < html.IndexOf(names[i]), names[i - 1] + " before " + names[i]);
    }

    [Fact]
    public void MarconShowsTheDashboardAndTheCallbacksOfThePickedDay()
    {
        Opp("Inb", "Inbound");
        Opp("Now", callback: DateTime.Today.AddHours(12), disp: 3, reason: 8);
        Opp("Next", callback: DateTime.Today.AddDays(1).AddHours(12), reason: 7);
        Db.Exec("UPDATE OpportunityTbl SET Amount = 50 WHERE UserId = @u AND ReasonID = 7", "@u", u);
        Opp("Other", owner: NewUser(1));
        var b = Browser.LogIn(u);
        Assert.EndsWith("/Marcon.aspx", b.Url);
        foreach (var s in new[] { ">Ann " + u + "<", ">Team " + u + "<", ">" + u + "<", ">TZT" + u.Substring(2, 4) + "<", "News of " + u, "Notes of " + u + "</textarea>",
                "id=\"lblTOps\">3<", "id=\"lblTCallBacks\">1<", "alt=\"Value: " + p + " 300; Sale: " + p + " 25\" id=\"ChartUserStats\"", "alt=\"Value: " + p + " 300; Sale: " + p + " 50\" id=\"ChartTeamStats\"" })
            Assert.Contains(s, b.Html);
        string opps = Grid(b.Html, "igDGOpportunity"), cbs = Grid(b.Html, "igDGCallBacks");
        Assert.Contains("highLightitemRed\">Inb " + u, opps);
        Assert.Contains("highLightitemGreen\">Now " + u, opps);
        Assert.DoesNotContain("Other", opps);
        Assert.Contains("Now " + u, cbs);
        Assert.DoesNotContain("Next " + u, cbs);
        b.PostBack("igMonthCalendarCallBacks", (DateTime.Today.AddDays(1) - new DateTime(2000, 1, 1)).Days.ToString());
        cbs = Grid(b.Html, "igDGCallBacks");
        Assert.Contains("Next " + u, cbs);
        Assert.DoesNotContain("Now " + u, cbs);
        Assert.Contains("id=\"lblTCallBacks\">1<", b.Html);
    }

    [Fact]
    public void CloserSeesTheOpportunitiesHeClosesWithTheirMarketer()
    {
        string c = NewUser(4);
        Opp("Closed", closer: c);
        var b = Browser.LogIn(c);
        Assert.Contains("Closed " + u, Grid(b.Html, "igDGOpportunity"));
        Assert.Contains(">Ann " + u + "</td>", b.Html);
        Assert.DoesNotContain(">Marketer</a>", Browser.LogIn(u).Html);
    }

    [Fact]
    public void SortAndFilterAreKeptForTheSession()
    {
        Opp("Amy"); Opp("Bob"); Opp("Cam");
        var b = Browser.LogIn(u);
        b.PostBack("igDGOpportunity", "sort:1");
        Order(b.Html, "Amy " + u, "Bob " + u, "Cam " + u);
        b.PostBack("igDGOpportunity", "sort:1");
        Order(b.Html, "Cam " + u, "Bob " + u, "Amy " + u);
        b.Post(new Dictionary<string, string> { { "__EVENTTARGET", "igDGOpportunity" }, { "__EVENTARGUMENT", "filter" }, { "igDGOpportunity$f1", "am" } });
        foreach (var page in new[] { "", "Marcon.aspx", "OpportunityFS.aspx" })
        {
            string g = Grid(page == "" ? b.Html : b.Get(page), "igDGOpportunity");
            Order(g, "Cam " + u, "Amy " + u);
            Assert.DoesNotContain("Bob " + u, g);
        }
    }

    [Fact]
    public void SavedNotesAreStored()
    {
        var b = Browser.LogIn(u);
        b.Post(new Dictionary<string, string> { { "txtUserNotes", "Call Bob's office" }, { "btnSaveNote.x", "1" }, { "btnSaveNote.y", "1" } });
        Assert.Equal("Call Bob's office", Db.Scalar("SELECT Notes FROM Users WHERE UserID = @u", "@u", u));
        Assert.Contains("Call Bob&#39;s office</textarea>", b.Get("Marcon.aspx"));
    }

    [Fact]
    public void DetailsOpensTheOpportunityFromEveryGrid()
    {
        int id = Opp("Det", callback: DateTime.Today.AddHours(12), reason: 7);
        var b = Browser.LogIn(u);
        foreach (var t in new[] { "Marcon.aspx igDGOpportunity", "Marcon.aspx igDGCallBacks", "OpportunityFS.aspx igDGOpportunity", "callbacks.aspx igDGCallBacks" })
        {
            b.Get(t.Split(' ')[0]);
            b.PostBack(t.Split(' ')[1] + "$r0c0$lnkDetails");
            Assert.EndsWith("/Engaged.aspx?OId=" + id, b.Url);
        }
        // Saving there goes back to the console that opened it, callbacks.aspx too.
        b.PostBack("tvReasons", Regex.Match(b.Html, "&#39;tvReasons&#39;,&#39;([^&]*)&#39;\\)\">Not Interested<").Groups[1].Value);
        Assert.EndsWith("/callbacks.aspx", b.Url);
    }

    [Fact]
    public void ThePrintSetByEngagedOpensOnceOnReturn()
    {
        Opp("Prn"); Opp("Prn");
        var b = Browser.LogIn(u);
        foreach (var page in new[] { "Marcon.aspx", "OpportunityFS.aspx" })
        {
            b.Get(page);
            b.PostBack("igDGOpportunity$r0c0$lnkDetails");
            b.PostBack("tvReasons", Regex.Match(b.Html, "&#39;tvReasons&#39;,&#39;([^&]*)&#39;\\)\">Regular Sale<").Groups[1].Value);
            b.Click("btnSave", "x", new Dictionary<string, string> { { "txtAmount", "250" } });
            b.Click("btnPrintSaleYes");
            b.Click("btnPrint");
            Assert.EndsWith("/" + page, b.Url);
            Assert.Contains("window.open('Print.aspx'", b.Html);
            Assert.DoesNotContain("Print.aspx", b.Get(page));
        }
    }

    [Fact]
    public void OpportunityFSPagesTheList()
    {
        for (int i = 0; i < 25; i++) Opp("P" + i.ToString("00"));
        var b = Browser.LogIn(u);
        b.Get("OpportunityFS.aspx");
        b.PostBack("igDGOpportunity", "sort:1");
        Assert.Equal(20, Regex.Matches(b.Html, ">Details</a>").Count);
        Assert.DoesNotContain("P20 " + u, b.Html);
        b.PostBack("igDGOpportunity", "page:1");
        Assert.Equal(5, Regex.Matches(b.Html, ">Details</a>").Count);
        Assert.Contains("P24 " + u, b.Html);
        Assert.DoesNotContain("P00 " + u, b.Html);
    }

    [Fact]
    public void CallbacksListsEveryCallbackOfTheUser()
    {
        Opp("Today", "Inbound", 3, 7, DateTime.Today.AddHours(12));
        Opp("Week", "Outbound", 3, 8, DateTime.Today.AddDays(7).AddHours(12));
        Opp("None");
        Opp("Other", callback: DateTime.Today.AddHours(12), reason: 7, owner: NewUser(1));
        var b = Browser.LogIn(u);
        string g = Grid(b.Get("callbacks.aspx"), "igDGCallBacks");
        Assert.Contains("highLightitemRed\">Today " + u + "</td><td class=\"highLightitemRed\">" + DateTime.Today.ToString("MM-dd-yyyy"), g);
        Assert.Contains("highLightitemGreen\">Week " + u + "</td><td class=\"highLightitemGreen\">" + DateTime.Today.AddDays(7).ToString("MM-dd-yyyy"), g);
        Assert.DoesNotContain("None", g);
        Assert.DoesNotContain("Other", g);
    }

    [Fact]
    public void LogoutFromEachConsoleMarksTheUserOffline()
    {
        foreach (var page in new[] { "Marcon.aspx", "OpportunityFS.aspx", "callbacks.aspx" })
        {
            var b = Browser.LogIn(u);
            Assert.Contains(">" + u + "</td>", Grid(b.Get("CurrentOnlineUserList.aspx"), "gvUserList"));
            b.Get(page);
            b.PostBack("btnLogout");
            Assert.EndsWith("/Login.aspx", b.Url);
            Assert.DoesNotContain(">" + u + "</td>", b.Get("CurrentOnlineUserList.aspx"));
        }
    }

    [Fact]
    public void TimeoutLeadsToTheLogoutUrl()
    {
        long ms = (long)(Convert.ToDouble(Db.Scalar("SELECT Timeout FROM CRM")) * 60000);
        var b = Browser.LogIn(u);
        foreach (var page in new[] { "Marcon.aspx", "OpportunityFS.aspx" })
            Assert.Contains("}," + (ms - 60000) + ");t=setTimeout(function(){location.href='Login.aspx?logout=true';}," + ms + ")", b.Get(page));
    }
}
