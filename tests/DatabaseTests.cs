/*
 * Checks two database-backed behaviours through the data layer: a user's local time shifted by the
 * zip's offset and daylight saving, and the per-code id counter. The DST test rewrites the shared
 * CRM row, so it saves the old dates first and restores them in a finally block.
 */
using System;
using System.Data;
using System.Reflection;
using Xunit;

// The rules of the schema that the data layer rests on, through the data layer's own classes.
public class DatabaseTests
{
    /// <summary>
    /// Formats UTC shifted by offset hours as "h:mmtt", left-padded to seven characters. For
    /// example, 9:05 AM becomes " 9:05AM", the same shape GetUserTime returns.
    /// </summary>
    static string LocalTime(int offset) { return DateTime.UtcNow.AddHours(offset).ToString("h:mmtt").PadLeft(7); }

    static void AssertTime(string user, int offset)
    {
        // Computing the expected time both before and after the call lets the check pass even if
        // the minute ticks over during the call.
        string before = LocalTime(offset), time;
        new BrabeRel.User().GetUserTime(user, out time);
        Assert.Contains(time, new[] { before, LocalTime(offset) });
    }

    [Fact]
    public void UserTimeFollowsTheZipOffsetAndDaylightSaving()
    {
        string ny = LoginTests.NewUser(1), phoenix = LoginTests.NewUser(1);
        Db.Exec("UPDATE Users SET Zip = '85001' WHERE UserID = @u", "@u", phoenix);
        var crm = Db.Table("SELECT DSTOn, DSTOff FROM CRM");
        // Today as an MMdd number (1 May is 501), the form in which DSTOn and DSTOff are compared.
        int today = int.Parse(DateTime.Today.ToString("MMdd"));
        try
        {
            // A window that starts tomorrow leaves today outside DST, so the first user is at
            // UTC-5 and the 85001 user at UTC-7.
            Db.Exec("UPDATE CRM SET DSTOn = @on, DSTOff = @off", "@on", today + 1, "@off", today + 2);
            AssertTime(ny, -5);
            AssertTime(phoenix, -7);
            // Setting on and off both to today puts today inside the window, so both ends count.
            // The first user moves to UTC-4 while the 85001 user stays at UTC-7.
            Db.Exec("UPDATE CRM SET DSTOn = @on, DSTOff = @off", "@on", today, "@off", today);
            AssertTime(ny, -4);
            AssertTime(phoenix, -7);
            string zone;
            new BrabeRel.User().GetUserTimeZone(phoenix, out zone);
            Assert.Equal("MST", zone);
        }
        finally
        {
            // Restores the saved dates even when an assertion above failed.
            Db.Exec("UPDATE CRM SET DSTOn = @on, DSTOff = @off", "@on", crm.Rows[0][0], "@off", crm.Rows[0][1]);
        }
    }

    [Fact]
    public void NextIdHandsOutSuccessiveIdsPerCode()
    {
        var opportunity = new BrabeRel.Opportunity();
        string a, b, alert;
        opportunity.GetNextId("CRMTransID", out a);
        // Drawing an id for a different code in between must not advance CRMTransID's counter, so
        // b is exactly a + 1.
        opportunity.GetNextId("BRIBERIXAlertID", out alert);
        opportunity.GetNextId("CRMTransID", out b);
        Assert.Equal(int.Parse(a) + 1, int.Parse(b));
        int c;
        // GetCRMInsertId draws from the same CRMTransID sequence, so it returns b + 1.
        opportunity.GetCRMInsertId(out c);
        Assert.Equal(int.Parse(b) + 1, c);
        // Reads the private dbcon field by reflection to confirm the calls leave its connection
        // closed.
        var dbcon = (BrabeRel.DBConnection)typeof(BrabeRel.Opportunity).GetField("dbcon", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(opportunity);
        Assert.Equal(ConnectionState.Closed, dbcon.sqlCon.State);
    }
}
