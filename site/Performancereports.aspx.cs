/*
 * Shows the performance reports page for the signed-in user: a Closer section visible only to
 * closers, plus team news and labels for name, team, call center and time zone. Each label and the
 * news come from separate BrabeRel lookups. Each lookup clears globalCore.result, calls the method
 * and returns its out value without checking the status string. Nothing is cached, so every
 * request repeats all the lookups.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using BrabeRel;
using TSC.Timeout;

public partial class Performancereports : System.Web.UI.Page
{
    BrabeRel.Global globalCore = new BrabeRel.Global();
    BrabeRel.Opportunity OpCore = new BrabeRel.Opportunity();
    BrabeRel.Reason reasonCore = new BrabeRel.Reason();
    BrabeRel.Presentation PresCore = new BrabeRel.Presentation();
    BrabeRel.User UserCore = new BrabeRel.User();
    BrabeRel.Lead LeadCore = new BrabeRel.Lead();
    BrabeRel.CallCenter CCCore = new BrabeRel.CallCenter();
    BrabeRel.ZipCode ZipCore = new BrabeRel.ZipCode();
    BrabeRel.Event eventCore = new BrabeRel.Event();

    protected string TeamNews;
   
    /// <summary>
    /// Runs on every request, postbacks included. A missing session id is read as the empty id
    /// here, as in the label calls below.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //Check User Group
        if (!IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            // Closer is only ever hidden here, so its markup default decides what closers see.
            Closer.Visible = false;
        }

        GetTeamNews(Session["UserId"] == null ? "" : Session["UserId"].ToString());
         lblMarketer.Text = GetUserFullName(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblTeam.Text = GetUserTeam(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblCallCenter.Text = GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblMTimeZone.Text = GetUserTimeZone(Session["UserId"] == null ? "" : Session["UserId"].ToString());
     }

    /// <summary>
    /// Returns UserCore.IsCloser's out value; Page_Load uses it to hide the Closer section.
    /// </summary>
    protected bool IsUserCloser(string UserId)
    {
        globalCore.result = "";

        bool IsCloser = false;
        globalCore.result = UserCore.IsCloser(UserId, out IsCloser);
       
        return IsCloser;
    }
    /// <summary>
    /// Makes two lookups: the team id turned into text, then that team's news into TeamNews, which
    /// the markup can reach because the field is protected.
    /// </summary>
    protected void GetTeamNews(string UserId)
    {
        globalCore.result = "";
        globalCore.result = CCCore.GetTeamNews(Convert.ToString(GetUserTeamID(UserId)), out TeamNews);
    }
    protected int GetUserTeamID(string UserId)
    {
        globalCore.result = "";

        int Id;
        globalCore.result = UserCore.GetUserTeamID(UserId, out Id);

        return Id;
    }
    /// <summary>
    /// Same pattern as the other lookups: the status string is stored in globalCore.result and the
    /// out value is returned.
    /// </summary>
    protected string GetUserFullName(string UserId)
    {
        globalCore.result = "";

        string Username;
        globalCore.result = UserCore.GetUserFullName(UserId, out Username);

        return Username;
    }
    protected string GetUserTimeZone(string UserId)
    {
        globalCore.result = "";

        string TimeZone;
        globalCore.result = UserCore.GetUserTimeZone(UserId, out TimeZone);

        return TimeZone;
    }
    protected string GetUserZip(string UserId)
    {
        globalCore.result = "";

        string Zip;
        globalCore.result = UserCore.GetUserZip(UserId, out Zip);

        return Zip;
    }
    protected string GetUserCallCentre(string UserId)
    {
        globalCore.result = "";

        string CallCentre;
        globalCore.result = UserCore.GetUserCallCenter(UserId, out CallCentre);

        return CallCentre;
    }
    protected string GetUserTeam(string UserId)
    {
        globalCore.result = "";

        string Team;
        globalCore.result = UserCore.GetUserTeam(UserId, out Team);

        return Team;
    }
     protected void btnLogout_Click(object sender, EventArgs e)
    {
        // Session["UserName"] must be set, because ToString on a missing entry throws before the
        // user is deactivated. UserId is cleared afterwards, and Response.Redirect ends the
        // request.
        UsersOnLine userOnline = new UsersOnLine();
        userOnline.DeActivateUser(Session["UserName"].ToString());
        Session["UserId"] = null;
        Response.Redirect("Login.aspx");

    }
}
