/*
 * Logs in newly made users and checks the performance pages. Each NewUser also gets a call center
 * whose ID is the user's own. A marketer and a closer share four opportunities, three No Sale and
 * one Sale. Both Performance.aspx and PerformanceByCloser.aspx must show the same summary table
 * and chart, and only the closer's report index links to the closer page. Other tests save a
 * profile change, log out from every page, and open pages with no login.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class PerformanceTests
{
    static string NewUser(int group)
    {
        string u = "pt" + Guid.NewGuid().ToString("N").Substring(0, 12);
        // The call center takes the same random ID as the user, giving each user a CallCenterID of
        // its own.
        Db.Exec("INSERT INTO CallCenters (CallCenterID, Company) VALUES (@u, @u)", "@u", u);
        Db.Exec("INSERT INTO Users (UserID, UserName, Password, FirstName, LastName, City, CallCenterID) VALUES (@u, @u, 'pw', 'Ann', 'Lee', 'Austin', @u)", "@u", u);
        Db.Exec("INSERT INTO UserGroupTbl (UserID, GroupID) VALUES (@u, @g)", "@u", u, "@g", group);
        return u;
    }

    [Fact]
    public void MarketerAndCloserSeeTheirDispositionSummaryAndChart()
    {
        string m = NewUser(1), c = NewUser(4);
        // The OpportunityID starts at a random value and rises by one per row, so the four rows
        // are unlikely to meet IDs left by other runs.
        int id = new Random().Next(100000000, 2000000000);
        // Each pair is DispositionID,ReasonID. The assertions below take 2 as No Sale with reasons
        // 1 (Not Interested) and 2 (Too Expensive), and 1 as Sale with reason 16 (Regular Sale).
        foreach (var dr in new[] { "2,1", "2,1", "2,2", "1,16" })
            Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, PresentationID, UserId, Closer, DispositionID, ReasonID) VALUES (@id, 1, 1, @m, @c, @d, @r)",
                "@id", id++, "@m", m, "@c", c, "@d", int.Parse(dr.Split(',')[0]), "@r", int.Parse(dr.Split(',')[1]));
        foreach (var t in new[] { Tuple.Create(m, "Performance.aspx", false), Tuple.Create(c, "PerformanceByCloser.aspx", true) })
        {
            var b = Browser.LogIn(t.Item1);
            string html = b.Get(t.Item2);
            // Three of four rows are No Sale, so 3/4 = 75.00 %. Reason shares also divide by the
            // total of 4: 2/4 = 50.00 % and 1/4 = 25.00 %. The rowspan of 2 covers No Sale's two
            // reasons.
            Assert.Contains("<td rowspan=\"2\">No Sale</td><td rowspan=\"2\">3</td><td rowspan=\"2\">75.00 %</td>", html);
            Assert.Contains("<td>Not Interested</td><td>2</td><td>50.00 %</td>", html);
            Assert.Contains("<td>Too Expensive</td><td>1</td><td>25.00 %</td>", html);
            Assert.Single(Regex.Matches(html, "No Sale</td>"));
            Assert.Contains("<td>Sale</td><td>1</td><td>25.00 %</td><td>Regular Sale</td><td>1</td><td>25.00 %</td>", html);
            // The chart is inlined as a base64 PNG, and its alt text may list the two points in
            // either order.
            Assert.Matches("<img[^>]*src=\"data:image/png;base64,[^>]*alt=\"Series1: (Sale 1, No Sale 3|No Sale 3, Sale 1)\"", html);
            // Item3 says whether the report index links to PerformanceByCloser.aspx: true for the
            // closer (group 4), false for the marketer (group 1).
            Assert.Equal(t.Item3, b.Get("Performancereports.aspx").Contains("href=\"PerformanceByCloser.aspx\""));
            Assert.Contains("href=\"Performance.aspx\"", b.Html);
        }
    }

    [Fact]
    public void ProfileChangeIsSavedAndShownAgain()
    {
        string u = NewUser(1);
        var b = Browser.LogIn(u);
        b.Get("EditMarketerProfile.aspx");
        Assert.Contains("value=\"Austin\"", b.Html);
        // Only city and mobile are posted. The first name Ann must still show after the save.
        b.Click("btnSave", "Save", new Dictionary<string, string> { { "txtCity", "Boston" }, { "txtMobile", "5551234" } });
        b.Get("EditMarketerProfile.aspx");
        Assert.Contains("value=\"Boston\" name=\"txtCity\"", b.Html);
        Assert.Contains("value=\"5551234\"", b.Html);
        Assert.Contains("value=\"Ann\"", b.Html);
    }

    [Fact]
    public void LogoutFromEachPageReturnsToLoginAndMarksUserOffline()
    {
        string u = NewUser(4);
        foreach (var page in new[] { "Performancereports.aspx", "Performance.aspx", "PerformanceByCloser.aspx", "EditMarketerProfile.aspx" })
        {
            // A fresh login for each page marks the user online again, so every logout is checked
            // starting from an online state.
            var b = Browser.LogIn(u);
            b.Get(page);
            Assert.True((bool)Db.Scalar("SELECT Online FROM UsersOnLine WHERE UserName = @u", "@u", u));
            b.PostBack("btnLogout");
            Assert.EndsWith("/Login.aspx", b.Url);
            Assert.False((bool)Db.Scalar("SELECT Online FROM UsersOnLine WHERE UserName = @u", "@u", u));
        }
    }

    [Fact]
    public void PagesOpenWithoutALogIn()
    {
        var b = new Browser();
        Assert.Contains("id=\"blSaleToAddress\"", b.Get("PrintSales.aspx"));
        Assert.Contains("name=\"Button1\"", b.Get("test.aspx"));
        // Without a login these pages still render their logout button.
        foreach (var page in new[] { "Performancereports.aspx", "Performance.aspx", "PerformanceByCloser.aspx" })
            Assert.Contains("id=\"btnLogout\"", b.Get(page));
    }
}
