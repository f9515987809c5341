/*
 * Drives the login page through Browser and checks where each attempt lands: the form itself,
 * Marcon.aspx for a group-1 user, or the alert or refusal text for a wrong password, an inactive
 * user or a group-2 user. NewUser makes a fresh user for each case, so no test relies on rows
 * another test made. The online flag is read directly from UsersOnLine.
 */
using System;
using Xunit;

public class LoginTests
{
    // A user of the test's own in the sample call center and team; the password is "pw".
    public static string NewUser(int group, bool active = true)
    {
        // A random ten-hex-digit suffix makes the UserID and UserName unique on each call, so
        // repeated runs do not reuse a row. The same value is stored as the last name.
        string u = "lg" + Guid.NewGuid().ToString("N").Substring(0, 10);
        Db.Exec("INSERT INTO Users (UserID, UserName, Password, FirstName, LastName, Zip, CallCenterID, TeamID, Team, Active) VALUES (@u, @u, 'pw', 'Lou', @u, '10001', 'CC1', 1, 'Team One', @a)", "@u", u, "@a", active);
        // The group decides the outcome: group 1 reaches Marcon.aspx, while group 2 is refused in
        // RefusedLoginsSayWhy.
        Db.Exec("INSERT INTO UserGroupTbl (UserID, GroupID) VALUES (@u, @g)", "@u", u, "@g", group);
        return u;
    }

    [Fact]
    public void RootLandsOnTheLoginForm()
    {
        var b = new Browser();
        b.Get("");
        Assert.EndsWith("/Login.aspx", b.Url);
        Assert.Contains("name=\"txtUserName\"", b.Html);
        Assert.Contains("name=\"txtPassword\"", b.Html);
    }

    [Fact]
    public void AnEmptyUserNameDoesNotLogIn()
    {
        var b = Browser.LogIn("", "secret");
        Assert.EndsWith("/Login.aspx", b.Url);
        Assert.Contains("name=\"txtUserName\"", b.Html);
    }

    [Fact]
    public void MarketerLogsInToMarconAndIsOnline()
    {
        string u = NewUser(1);
        var b = Browser.LogIn(u);
        Assert.EndsWith("/Marcon.aspx", b.Url);
        // A successful login must also record the user as online in UsersOnLine, not just
        // redirect.
        Assert.Equal(true, Db.Scalar("SELECT Online FROM UsersOnLine WHERE UserName = @u", "@u", u));
    }

    [Fact]
    public void RefusedLoginsSayWhy()
    {
        Assert.Contains("alert('Login failed.", Browser.LogIn(NewUser(1), "wrong").Html);
        Assert.Contains("alert('Your access has been disabled.", Browser.LogIn(NewUser(1, false)).Html);
        var other = Browser.LogIn(NewUser(2));
        Assert.Contains("does not allow you access", other.Html);
        Assert.EndsWith("/Login.aspx", other.Url);
    }

    [Fact]
    public void TheUserParameterFillsInTheName()
    {
        Assert.Contains("value=\"someone\"", new Browser().Get("Login.aspx?User=someone"));
    }

    [Fact]
    public void LogoutParameterClearsTheSession()
    {
        string u = NewUser(1);
        var b = Browser.LogIn(u);
        Assert.Contains(u, b.Html);
        b.Get("Login.aspx?logout=true");
        // After logout, Marcon.aspx renders an empty marketer label, so the session no longer
        // holds the user name that the page showed before.
        Assert.Contains("id=\"lblMarketer\"></span>", b.Get("Marcon.aspx"));
    }
}
