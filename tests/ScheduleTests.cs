using System;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

// The schedule pages: WebSchCloser (a closer's reason-8 callbacks), WebSchMarketer and MarketerSchedule
// (the marketer's reason-7 callbacks), each a month view fed from the session's DataSet.
public class ScheduleTests
{
    readonly string m, c, last;
    readonly int leadA, leadB, opp8, opp7;
    readonly Browser b;

    static string Month(int add) { return DateTime.Today.AddMonths(add).ToString("MMMM yyyy", CultureInfo.InvariantCulture); }

    // A marketer and a closer of the test's own; leads Ada and Bob in a zip of its own (UTC-5, no DST);
    // Ada's callback is the closer's (reason 8) on the 15th, Bob's the marketer's (reason 7) on the 16th,
    // both at 15:00 UTC, which is 10:00 AM for the lead. The browser is logged in as the marketer.
    public ScheduleTests()
    {
        string s = Guid.NewGuid().ToString("N"), zip = "Z" + s.Substring(0, 4);
        m = "sm" + s.Substring(4, 12); c = "sc" + s.Substring(4, 12); last = s.Substring(16, 8);
        var r = new Random(s.GetHashCode());
        leadA = r.Next(1000000, 1000000000); leadB = leadA + 1; opp8 = r.Next(1000000, 1000000000); opp7 = opp8 + 7;
        Db.Exec("INSERT INTO ZipCodesTbl (ZIPCode, UTC, DST) VALUES (@z, -5, 'N')", "@z", zip);
        foreach (var u in new[] { m, c })
        {
            Db.Exec("INSERT INTO Users (UserID, UserName, Password) VALUES (@u, @u, 'pw')", "@u", u);
            Db.Exec("INSERT INTO UserGroupTbl (UserID, GroupID) VALUES (@u, @g)", "@u", u, "@g", u == m ? 1 : 4);
        }
        var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1, 15, 0, 0);
        foreach (var o in new[] { Tuple.Create(leadA, "Ada", opp8, 8, 14), Tuple.Create(leadB, "Bob", opp7, 7, 15) })
        {
            Db.Exec("INSERT INTO LeadTbl (LeadID, FirstName, LastName, Zip) VALUES (@l, @f, @n, @z)", "@l", o.Item1, "@f", o.Item2, "@n", last, "@z", zip);
            Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, PresentationID, UserId, Closer, DispositionID, ReasonID, CallbackOn) VALUES (@o, @l, 1, @m, @c, 3, @r, @on)",
                "@o", o.Item3, "@l", o.Item1, "@m", m, "@c", c, "@r", o.Item4, "@on", first.AddDays(o.Item5));
        }
        b = Browser.LogIn(m);
    }

    string CloserPage { get { return "WebSchCloser.aspx?CloserId=" + c + "&LeadId=" + leadA; } }

    [Fact]
    public void CloserScheduleShowsTheClosersAppointmentsAtTheLeadsTime()
    {
        b.Get(CloserPage);
        Assert.Contains(Month(0) + " - " + c + "</th>", b.Html);
        Assert.Matches(">15<div data-key=\"" + opp8 + "\">\\s*10:00 AM Ada " + last + "\\s*</div></td>", b.Html);
        Assert.DoesNotContain("Bob " + last, b.Html);
    }

    [Fact]
    public void MarketerSchedulesShowTheMarketersAppointments()
    {
        foreach (var page in new[] { "WebSchMarketer.aspx?LeadId=" + leadB, "MarketerSchedule.aspx?OId=" + opp7 })
        {
            b.Get(page);
            Assert.Contains(Month(0) + " - " + m + "</th>", b.Html);
            Assert.Matches(">16<div data-key=\"" + opp7 + "\">\\s*10:00 AM Bob " + last + "\\s*</div></td>", b.Html);
            Assert.DoesNotContain("Ada " + last, b.Html);
        }
    }

    // Each added activity takes the key after the largest one, though the marketer's rows come with
    // Bob's first and then Cy's, one below it; the first added stays through the second's postback.
    [Fact]
    public void AddedActivitiesTakeTheKeysAfterTheLargestAndStay()
    {
        Db.Exec("INSERT INTO LeadTbl (LeadID, FirstName, LastName) VALUES (@l, 'Cy', @n)", "@l", leadB + 1, "@n", last);
        Db.Exec("INSERT INTO OpportunityTbl (OpportunityID, LeadID, PresentationID, UserId, DispositionID, ReasonID, CallbackOn) VALUES (@o, @l, 1, @m, 3, 7, @on)",
            "@o", opp7 - 1, "@l", leadB + 1, "@m", m, "@on", new DateTime(DateTime.Today.Year, DateTime.Today.Month, 17, 15, 0, 0));
        foreach (var page in new Dictionary<string, int> { { CloserPage, opp8 }, { "WebSchMarketer.aspx?LeadId=" + leadB, opp7 }, { "MarketerSchedule.aspx?OId=" + opp7, opp7 } })
        {
            b.Get(page.Key);
            foreach (var day in new[] { "20", "21" })
                b.Click("WebMonthView1", "Add", new Dictionary<string, string> { { "WebMonthView1$date", DateTime.Today.ToString("yyyy-MM-" + day) }, { "WebMonthView1$time", "09:30" }, { "WebMonthView1$subject", "Demo" } });
            Assert.Matches(">20<div data-key=\"" + (page.Value + 1) + "\">\\s*9:30 AM Demo\\s*</div></td>", b.Html);
            Assert.Matches(">21<div data-key=\"" + (page.Value + 2) + "\">\\s*9:30 AM Demo\\s*</div></td>", b.Html);
            Assert.Contains("data-key=\"" + page.Value + "\"", b.Html);
        }
    }
}
