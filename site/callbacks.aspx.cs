/*
 * Lists the signed-in user's callbacks in an Infragistics WebDataGrid, with the user's name, team,
 * call center and time zone above it. The first request loads team news and runs FillCallbacks,
 * which asks oppCore for the callbacks (passing "Closer" for closers). It caches the table in
 * ViewState["tblCallBacks"] and binds it sorted ascending by LeadTime; later sorting rebinds from
 * that cache. As each row is bound, its date cell is moved from UTC to the user's local date using
 * the offset and DST flag stored for the user's zip code and a DST window from call-center
 * settings, and rows are colored by direction and status codes. Most lookup helpers clear
 * globalCore.result, call a BrabeRel method and return its out value.
 */
using Infragistics.WebUI.UltraWebGrid;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.WebUI.UltraWebToolbar;
using System.Data.SqlClient;
using Infragistics.Web.UI.GridControls;


public class callbacks : System.Web.UI.Page
{
    /// <summary>
    /// Filled through the out parameter of CCCore.GetTeamNews in GetTeamNews.
    /// </summary>
    protected string TeamNews;
    protected System.Web.UI.HtmlControls.HtmlHead Head1;

    protected System.Web.UI.ScriptManager ScriptManager1;

    protected System.Web.UI.WebControls.Panel panelNews;

    protected System.Web.UI.WebControls.Label lblheader;

    protected System.Web.UI.HtmlControls.HtmlAnchor A1;

    protected System.Web.UI.HtmlControls.HtmlAnchor A2;

    protected System.Web.UI.WebControls.LinkButton btnLogout;

    protected Infragistics.Web.UI.GridControls.WebDataGrid igDGCallBacks;

    protected System.Web.UI.WebControls.Label lblMarketer;

    protected System.Web.UI.WebControls.Label lblTeam;

    protected System.Web.UI.WebControls.Label lblCallCenter;

    protected System.Web.UI.WebControls.Label lblMTimeZone;

    protected System.Web.UI.UpdateProgress UpdateProgress2;

    protected System.Web.UI.UpdatePanel UpdatePanel1;

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    BrabeRel.ZipCode ZipCore = new BrabeRel.ZipCode();

    BrabeRel.Opportunity oppCore = new BrabeRel.Opportunity();

    BrabeRel.CallCenter CCCore = new BrabeRel.CallCenter();

    BrabeRel.User UserCore = new BrabeRel.User();

    BrabeRel.Global globalCore = new BrabeRel.Global();

    #region Page Load

    protected void Page_Load(object sender, EventArgs e)
    {
        if (!(Page.IsPostBack))
        {
            // Both calls run only on the first request and need Session["UserId"], set at login;
            // without it ToString throws NullReferenceException.
            GetTeamNews(Session["UserId"].ToString());
            LoadForm();
        }
    }

    #endregion

    #region user routines
    private void LoadForm()
    {
        FillCallbacks();
        lblMarketer.Text = GetUserFullName(Session["UserId"].ToString());
        lblTeam.Text = GetUserTeam(Session["UserId"].ToString());
        lblCallCenter.Text = GetUserCallCentre(Session["UserId"].ToString());
        lblMTimeZone.Text = GetUserTimeZone(Session["UserId"].ToString());
    }

    protected string GetUserZip(string UserId)
    {
        globalCore.result = "";
        string zip = null;
        globalCore.result = UserCore.GetUserZip(UserId, out zip);
        return zip;
    }

    protected int GetOpsTotals(string UserId)
    {
        globalCore.result = "";
        int totals = 0;
        
        globalCore.result = oppCore.GetTotalOps(UserId, out totals);
        
        return totals;
    }
    #endregion

    #region Fetch Data
    protected bool IsUserCloser(string UserId)
    {
        globalCore.result = "";
        bool closer = false;
        globalCore.result = UserCore.IsCloser(UserId, out closer);
        return closer;
    }
    #endregion

    #region Grids Events

    /// <summary>
    /// Rebinds from the table cached in ViewState, so sorting makes no database call; nothing is
    /// rebound when no column is sorted.
    /// </summary>
    protected void igDGCallBacks_ColumnSorted(object sender, Infragistics.Web.UI.GridControls.SortingEventArgs e)
    {
        if (e.SortedColumns.Count > 0)
        {
            DataTable dt = this.ViewState["tblCallBacks"] as DataTable;
            DataView dv = new DataView(dt);
            igDGCallBacks.DataSource = dv;
            igDGCallBacks.DataBind();
        }
    }
    protected void igDGCallBacks_ItemCommand(object sender, Infragistics.Web.UI.GridControls.HandleCommandEventArgs e)
    {
        // Remembers the current URL in session before redirecting, with the row's command argument
        // passed as the OId query value.
        if ((e.CommandName == "Details"))
        {
            Session["CurrentOpportinityPage"] = Request.Url.ToString();
            Response.Redirect(("Engaged.aspx?OId=" + e.CommandArgument.ToString()));
        }
    }
    /// <summary>
    /// Runs once per bound row and repeats the zip, UTC offset, DST and closer lookups for each.
    /// Cell 2 is read as UTC and turned into a local date: 02:00 with offset -5 and DST on becomes
    /// 02:00+1-5 = 22:00, so the shown MM-dd-yyyy date is the previous day. Cells 9, 10 and 11 are
    /// read for styling before their columns are hidden below.
    /// </summary>
    protected void igDGCallBacks_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        //Added for the utc convesrion Start
        e.Row.Items[2].Text = Convert.ToDateTime(GetDTimeUTCtoDTimebyZip(e.Row.Items[2].Text.ToString(), GetUserZip(Session["UserId"].ToString()))).Date.ToString("MM-dd-yyyy");
        //Added for the utc convesrion End
        if ((e.Row.Items[9].Text.ToString() == "Inbound"))
        {
            e.Row.Items[0].CssClass = "highLightitemRed";
            e.Row.Items[1].CssClass = "highLightitemRed";
            e.Row.Items[2].CssClass = "highLightitemRed";
            e.Row.Items[3].CssClass = "highLightitemRed";
            e.Row.Items[4].CssClass = "highLightitemRed";
            e.Row.Items[5].CssClass = "highLightitemRed";
            e.Row.Items[6].CssClass = "highLightitemRed";
            e.Row.Items[7].CssClass = "highLightitemRed";
            e.Row.Items[8].CssClass = "highLightitemRed";
            e.Row.Items[9].CssClass = "highLightitemRed";

        }

        // Evaluated after the Inbound check, so a row matching both ends up green because CssClass
        // is overwritten; only cells 0 to 9 are styled.
        if (((e.Row.Items[10].Text.ToString() == "3") 
                    && (e.Row.Items[11].Text.ToString() == "8")))
        {
            e.Row.Items[0].CssClass = "highLightitemGreen";
            e.Row.Items[1].CssClass = "highLightitemGreen";
            e.Row.Items[2].CssClass = "highLightitemGreen";
            e.Row.Items[3].CssClass = "highLightitemGreen";
            e.Row.Items[4].CssClass = "highLightitemGreen";
            e.Row.Items[5].CssClass = "highLightitemGreen";
            e.Row.Items[6].CssClass = "highLightitemGreen";
            e.Row.Items[7].CssClass = "highLightitemGreen";
            e.Row.Items[8].CssClass = "highLightitemGreen";
            e.Row.Items[9].CssClass = "highLightitemGreen";
        }

        // This only unhides column 8 for closers; nothing here hides it for other users.
        if ((IsUserCloser(Session["UserID"].ToString())))
        {
            e.Row.Items[8].Column.Hidden = false;
        }

        // Hidden is set on the whole column, so it repeats for every row; the cells keep their
        // text for the checks above.
        e.Row.Items[11].Column.Hidden = true;
        e.Row.Items[10].Column.Hidden = true;
        e.Row.Items[9].Column.Hidden = true;
    }

    protected string GetUserFullName(string UserId)
    {
        globalCore.result = "";
        string fullName = null;
        globalCore.result = UserCore.GetUserFullName(UserId, out fullName);
        return fullName;
    }

    protected string GetUserCallCentre(string UserId)
    {
        globalCore.result = "";
        string callCentrename = null;
        globalCore.result = UserCore.GetUserCallCenter(UserId, out callCentrename);
        return callCentrename;
    }

    protected int GetUserTeamID(string UserId)
    {
        globalCore.result = "";
        int teamID = 0;
        globalCore.result = UserCore.GetUserTeamID(UserId, out teamID);
        return teamID;
    }

    protected string GetUserTimeZone(string UserId)
    {
        globalCore.result = "";
        string Timezone = null;
        globalCore.result = UserCore.GetUserTimeZone(UserId, out Timezone);
        return Timezone;
    }

    protected string GetUserTeam(string UserId)
    {
        globalCore.result = "";
        string teamName = null;
        globalCore.result = UserCore.GetUserTeam(UserId, out teamName);
        return teamName;

    }
    /// <summary>
    /// Closers are queried with the "Closer" group argument and everyone else with an empty one;
    /// the third argument is always empty. The sort is added before DataBind so the first display
    /// is ordered by LeadTime. When no dataset comes back, the grid is not bound and the ViewState
    /// cache stays null.
    /// </summary>
    private void FillCallbacks()
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblCallBacks"] = null;

        if (IsUserCloser(Session["UserId"].ToString()))
        {
            globalCore.result = oppCore.SelectCallBacksByUsernGroupNcallback(Session["UserId"].ToString(),"Closer",string.Empty, out globalCore.dsglobal);
        }else
        {
            globalCore.result = oppCore.SelectCallBacksByUsernGroupNcallback(Session["UserId"].ToString(), string.Empty, string.Empty, out globalCore.dsglobal);
        }
        
        if (globalCore.dsglobal != null)
        {
            ViewState["tblCallBacks"] = globalCore.dsglobal.Tables["tblCallBacks"];
            igDGCallBacks.DataSource = ViewState["tblCallBacks"];
            Infragistics.Web.UI.GridControls.Sorting objSorting = igDGCallBacks.Behaviors.Sorting;
            objSorting.SortedColumns.Add(igDGCallBacks.Columns["LeadTime"],Infragistics.Web.UI.SortDirection.Ascending);
            igDGCallBacks.DataBind();
            
        }
    }

    /// <summary>
    /// Works in the opposite direction to GetDTimeUTCtoDTimebyZip: local 14:00 with offset -5 and
    /// DST on gives 14:00-1+5 = 18:00 UTC. The offset is a float, so an offset of 5.5 shifts by 5 h
    /// 30 min. Output is formatted yyyy-MM-dd HH:mm:ss.
    /// </summary>
    protected string GetDateTimeInUTCbyZip(string DTValue, string zip)
    {
        DateTime datetimevalue = System.DateTime.Parse(DTValue);
        float utctimediff = GetZipCodeUTC(zip);
        bool OnDst = IsDSTOn(GetDST(zip), GetDSTOn(), GetDSTOff());
        string datetimeValue = "";
        if (OnDst)
        {
            datetimeValue = datetimevalue.AddHours(-1.0).AddHours(-utctimediff).ToString("yyyy-MM-dd HH:mm:ss");
        }
        else
        {
            datetimeValue = datetimevalue.AddHours(-utctimediff).ToString("yyyy-MM-dd HH:mm:ss");
        }
        return datetimeValue;
    }

    protected float GetZipCodeUTC(string ZipCode)
    {
        globalCore.result = "";
        float UTC = 0;
        globalCore.result = ZipCore.GetUTC(ZipCode, out UTC);
        return UTC;
    }

    protected string GetDST(string ZipCode)
    {
        globalCore.result = "";
        string DST = null;
        globalCore.result = ZipCore.GetDST(ZipCode, out DST);
        return DST;
    }

    /// <summary>
    /// Today becomes an MMdd integer, so "0315" gives 315, which is compared inclusively against
    /// DSTOn and DSTOff in the same encoding; only the exact flag "Y" counts. The window must not
    /// cross the year end: with On 1101 and Off 301 no day satisfies both tests.
    /// </summary>
    protected bool IsDSTOn(string DST, int DSTOn, int DSTOff)
    {
        if ((DST == "Y"))
        {
            int MDate;
            MDate = int.Parse(System.DateTime.Today.ToString("MMdd"));
            if ((DSTOn <= MDate) 
                        && (DSTOff >= MDate))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// The CRM setting comes back as text and must parse as an integer, so a null or non-numeric
    /// value throws; "0314" gives 314.
    /// </summary>
    protected int GetDSTOn()
    {
        globalCore.result = "";
        string dstOn = null;
        globalCore.result = CCCore.GetCRMDSTOn(out dstOn);
        return int.Parse(dstOn);
    }

    protected void GetTeamNews(string UserId)
    {
        globalCore.result = "";
        globalCore.result = CCCore.GetTeamNews(Convert.ToString(this.GetUserTeamID(UserId)), out TeamNews);
    }

    protected int GetDSTOff()
    {
        globalCore.result = "";
        string dstOff = null;
        globalCore.result = CCCore.GetCRMDSTOff(out dstOff);
        return int.Parse(dstOff);
    }

    /// <summary>
    /// Adds the zip's UTC offset, plus one hour while DST is on: 18:00 UTC with offset -5 and DST
    /// gives 18:00+1-5 = 14:00.
    /// </summary>
    protected string GetDTimeUTCtoDTimebyZip(string DTValue, string zip)
    {
        DateTime datetimevalue = System.DateTime.Parse(DTValue);
        float utctimediff = GetZipCodeUTC(zip);
        bool OnDst = IsDSTOn(GetDST(zip), GetDSTOn(), GetDSTOff());
        string datetimeValue = "";
        if (OnDst)
        {
            datetimeValue = datetimevalue.AddHours(1.0).AddHours(utctimediff).ToString("yyyy-MM-dd HH:mm:ss");
        }
        else
        {
            datetimeValue = datetimevalue.AddHours(utctimediff).ToString("yyyy-MM-dd HH:mm:ss");
        }
        return datetimeValue;
    }

    #endregion

    /// <summary>
    /// Needs Session["UserName"], which login sets only for groups 1 and 4. It clears UserId but
    /// leaves the other session keys in place until the next successful login resets them.
    /// </summary>
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        //implemented for online user count
        UsersOnLine UOL = new UsersOnLine();
        UOL.DeActivateUser(Session["UserName"].ToString());
        Session["UserId"] = null;
        Response.Redirect("Login.aspx");
    }
    
    
    
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
