using System.Collections.Generic;
using Xunit;

public class LoginTests
{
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
        var b = new Browser();
        b.Get("Login.aspx");
        b.Click("btnLogin", "Login", new Dictionary<string, string> { { "txtUserName", "" }, { "txtPassword", "secret" } });
        Assert.EndsWith("/Login.aspx", b.Url);
        Assert.Contains("name=\"txtUserName\"", b.Html);
    }
}
