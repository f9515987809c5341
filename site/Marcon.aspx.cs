/*
 * Builds a call-center dashboard for the user in Session["UserId"]: an opportunity grid, a
 * callbacks grid for the calendar's date, two stats charts, news, notes and user labels. Every
 * lookup goes through the Opportunity, User, CallCenter and ZipCode objects, which return values
 * through out parameters. Each call's status string goes to globalCore.result, and result sets
 * pass through the shared globalCore.dsglobal slot. Fetched tables are cached in ViewState so sort
 * and filter postbacks rebind without a new query. Saved sort and filter settings live in Session
 * and are reapplied before the first bind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using BrabeRel;
using Infragistics.Web.UI.NavigationControls;
using System.Web.UI.DataVisualization.Charting;
using Infragistics.Web.UI.EditorControls;
using Infragistics.Web.UI.ListControls;
using Infragistics.Web.UI.GridControls;
using System.Data.SqlClient;

public partial class Marcon : System.Web.UI.Page
{
   
    /// <summary>
    /// Helper objects created once per request; every lookup below goes through one of them and
    /// gets its value back through an out parameter.
    /// </summary>
    Opportunity oppCore = new Opportunity();
    CallCenter CCCore = new CallCenter();
    User UserCore = new User();
    Global globalCore = new Global();
    ZipCode ZipCore = new ZipCode();
    /// <summary>
    /// Filled by GetCCNews through an out parameter; it is protected so the page markup, which
    /// derives from this class, can read it.
    /// </summary>
    protected string CCNews;
   
  

    protected void Page_Load(object sender, EventArgs e)
    {

        // A "Yes" print flag opens Print.aspx in a popup once; resetting it to "No" first keeps
        // the popup from reopening on the next load.
        if ((Session["Print"] == null ? "" : Session["Print"].ToString()) == "Yes")
        {
            Session["Print"] = "No";
            #region cstjs
            ClientScript.RegisterStartupScript(GetType(), "onclick", "<script language=javascript>window.open('Print.aspx','PrintMe','height=300px,width=300px,scrollbars=1');</script>");
            #endregion
        }
        // The data load runs only on the first request; postbacks rely on ViewState tables and the
        // event handlers to rebind.
        if (!Page.IsPostBack)
        {
            // The calendar date must be set before LoadForm, because FillCallbacks and the
            // callback total both filter on it.
            igMonthCalendarCallBacks.SelectedDate = DateTime.Today;
            LoadForm();
        }
        // The session timeout control is set up on every request, postbacks included.
        SetLoadTimOut();

    }
   
   private void SetLoadTimOut()
    {
        // The warning comes one minute before the timeout: a configured 20 minutes warns at 19.
        // GetCRMETimeOut is queried once for each value.
        Timeout1.AboutToTimeoutMinutes = GetCRMETimeOut() - 1;
        Timeout1.TimeoutMinutes = GetCRMETimeOut();
        // Make sure we go to the right page
        Timeout1.TimeoutURL = "Login.aspx?logout=true";
        // Set the Class of the Continue button
        Timeout1.ButtonCssClass = "btn";
        // Change the Text of the continue button
        Timeout1.ButtonText = "Extend Time";
    }

    protected float GetCRMETimeOut()
    {
        // globalCore.result is cleared before each core call and then receives that call's status.
        // The method returns the out value whatever the status is, so a failed lookup yields the
        // callee's out value (here 0 unless set).
        globalCore.result = "";
        float aTimeOut = 0;
        globalCore.result = CCCore.GetCRMTimeOut(out aTimeOut);
        return aTimeOut;
    }

    protected void LoadForm()
    {
        // The saved sort and filters must be on the grid before FillOpportunities binds it, so the
        // first render already shows them.
        ApplySaveSortOpportunities();
        ApplySavedFiltering();
        FillOpportunities("");
        FillMyUserStats(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        FillTeamStatusChart(GetUserTeamID(Session["UserId"] == null ? "" : Session["UserId"].ToString()));
        FillCallbacks();
        GetCCNews(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        txtUserNotes.Text = GetUserNotes(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblMarketer.Text = GetUserFullName(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblTeam.Text = GetUserTeam(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblCallCenter.Text = GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblMTimeZone.Text = GetUserTimeZone(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblTOps.Text = GetOpsTotals(Session["UserId"] == null ? "" : Session["UserId"].ToString()).ToString();
        // The callback total is queried with the date as dd/MM/yyyy, while FillCallbacks compares
        // dates as MM-dd-yyyy strings.
        lblTCallBacks.Text = GetCallBackTotals(Session["UserId"] == null ? "" : Session["UserId"].ToString(), igMonthCalendarCallBacks.SelectedDate.ToString("dd/MM/yyyy")).ToString();
    }
    /// <summary>
    /// Rebuilds the opportunity grid's sort from the key and direction stored by
    /// Sorting_ColumnSorted. A missing or unrecognised direction falls back to SortDirection.None.
    /// </summary>
    private void ApplySaveSortOpportunities()
    {
        if (Session["OppSortedColumnKey"] != null)
        {
            Infragistics.Web.UI.SortDirection SortDirectionApply = Infragistics.Web.UI.SortDirection.None;
            // Sorting_ColumnSorted stores the SortDirection enum itself, and its ToString gives
            // "Ascending" or "Descending", so these string comparisons match it.
            if ((Session["OppSortedColumnDirection"] == null ? "" : Session["OppSortedColumnDirection"].ToString()) == "Ascending")
            {
                SortDirectionApply = Infragistics.Web.UI.SortDirection.Ascending;
            }
            else if ((Session["OppSortedColumnDirection"] == null ? "" : Session["OppSortedColumnDirection"].ToString()) == "Descending")
            {
                SortDirectionApply = Infragistics.Web.UI.SortDirection.Descending;
            }

            igDGOpportunity.Behaviors.Sorting.SortedColumns.Add((Session["OppSortedColumnKey"] == null ? "" : Session["OppSortedColumnKey"].ToString()), SortDirectionApply); 

        }
    }

    /// <summary>
    /// Looks up the user's call center first, then reads that center's news into the CCNews field.
    /// </summary>
    protected void GetCCNews(string UserId)
    {
        globalCore.result = "";
        globalCore.result = CCCore.GetNews(GetUserCallCentre(UserId), out CCNews);
    }

    protected string GetUserNotes(string UserId)
    {
        globalCore.result = "";
        string UserNote = null;
        globalCore.result = UserCore.GetUserNote(UserId, out UserNote);
        return UserNote;
    }

    protected string GetUserFullName(string UserId)
    {
        globalCore.result = "";
        string FullName = null;
        globalCore.result = UserCore.GetUserFullName(UserId, out FullName);
        return FullName;
    }

    protected string GetUserTimeZone(string UserId)
    {
        globalCore.result = "";
        string UserTimeZone = null;
        globalCore.result = UserCore.GetUserTimeZone(UserId, out UserTimeZone);
        return UserTimeZone;
    }

    protected string GetUserZip(string UserId)
    {
        globalCore.result = "";
        string UserZip = null;
        globalCore.result = UserCore.GetUserZip(UserId, out UserZip);
        return UserZip;
    }

    protected string GetUserCallCentre(string UserId)
    {
        globalCore.result = "";
        string UserCCId = null;
        globalCore.result = UserCore.GetUserCallCenter(UserId, out UserCCId);
        return UserCCId;
    }

    /// <summary>
    /// Decides which data sets are loaded and which grid columns are shown. It calls the user store
    /// each time it runs, including once per grid row in the InitializeRow handlers.
    /// </summary>
    protected bool IsUserCloser(string UserId)
    {
        globalCore.result = "";
        bool IsUserCloser = false;
        globalCore.result = UserCore.IsCloser(UserId, out IsUserCloser);
        return IsUserCloser;
    }

    protected string GetUserTeam(string UserId)
    {
        globalCore.result = "";
        string TeamName = null;
        globalCore.result = UserCore.GetUserTeam(UserId, out TeamName);
        return TeamName;
    }


    protected int GetOpsTotals(string UserId)
    {
        globalCore.result = "";
        int Total = 0;
        globalCore.result = oppCore.GetTotalOps(UserId, out Total);
        return Total;
    }

    protected int GetCallBackTotals(string UserId,string CallBackDate)
    {
        globalCore.result = "";
        int Total = 0;
        globalCore.result = oppCore.GetTotalCallBacks(UserId, CallBackDate, out Total);
        return Total;
    }

    /// <summary>
    /// Loads the user's opportunities, passing "Closer" as the group for closers and an empty group
    /// for everyone else.
    /// </summary>
    protected void FillOpportunities(string FilterClause)
    {
        globalCore.result = "";
        // The shared DataSet slot and the cached table are cleared first, so a call that returns
        // nothing skips binding rather than rebinding an older result.
        globalCore.dsglobal = null;
        ViewState["tblOpp"] = null;
        if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            globalCore.result = oppCore.SelectOpportunitiesByGroup(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "Closer", out globalCore.dsglobal);
        }
        else
        {
            globalCore.result = oppCore.SelectOpportunitiesByGroup(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "", out globalCore.dsglobal);
        }
        if (globalCore.dsglobal != null)
        {
            // Caching the table in ViewState lets the sort and filter handlers rebind on postback
            // without querying again.
            ViewState["tblOpp"] = globalCore.dsglobal.Tables["tblOpportunity"];
            igDGOpportunity.DataSource = ViewState["tblOpp"];
            Sorting sorter = igDGOpportunity.Behaviors.Sorting;
            // LeadTime ascending is added after any saved sort from ApplySaveSortOpportunities, so
            // it comes second in the sort order.
            sorter.SortedColumns.Add(igDGOpportunity.Columns["LeadTime"], Infragistics.Web.UI.SortDirection.Ascending);
            igDGOpportunity.DataBind();
        }

    }
    /// <summary>
    /// Asks the store for the callbacks of the given date string, with the same closer/non-closer
    /// split as FillOpportunities, and binds them sorted by LeadTime.
    /// </summary>
    protected void FillCallBacks(string CallBackDate)
    {
        globalCore.result = "";
       
        globalCore.dsglobal = null;
        ViewState["tblCallBacks"] = null;
        // get from opp
        if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            globalCore.result = oppCore.SelectCallBacksByUsernGroup(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "Closer", CallBackDate, out globalCore.dsglobal);
        }
        else
        {

            globalCore.result = oppCore.SelectCallBacksByUsernGroup(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "", CallBackDate, out globalCore.dsglobal);
        }
       
        if (globalCore.dsglobal != null)
        {
            ViewState["tblCallBacks"] = globalCore.dsglobal.Tables["tblCallBacks"];
            igDGCallBacks.DataSource = ViewState["tblCallBacks"];
            Sorting sorter = igDGCallBacks.Behaviors.Sorting;
            sorter.SortedColumns.Add(igDGCallBacks.Columns["LeadTime"], Infragistics.Web.UI.SortDirection.Ascending);
            igDGCallBacks.DataBind();
        }

    }


    /// <summary>
    /// Fetches callbacks with an empty date, then filters them here. Each CallbackDate is converted
    /// from UTC to the user's local time by zip code, and only rows whose local day equals the
    /// calendar's selected date are kept.
    /// </summary>
    private void FillCallbacks()
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblCallBacks"] = null;
        // get from opp
        if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            globalCore.result = oppCore.SelectCallBacksByUsernGroupNcallback(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "Closer", "", out globalCore.dsglobal);
        }
        else
        {

            globalCore.result = oppCore.SelectCallBacksByUsernGroupNcallback(Session["UserId"] == null ? "" : Session["UserId"].ToString(), "", "", out globalCore.dsglobal);
        }

        if (globalCore.dsglobal != null)
        {
            ViewState["tblCallBacks"] = globalCore.dsglobal.Tables["tblCallBacks"];
            // Both variables refer to the same DataTable, so removing rows through dtAllCallbacks
            // also changes the table cached in ViewState on the line above.
            DataTable dtfilterCallbacks = globalCore.dsglobal.Tables["tblCallBacks"];
            DataTable dtAllCallbacks = globalCore.dsglobal.Tables["tblCallBacks"];
            List<DataRow> rowsToDelete = new List<DataRow>();
            foreach (DataRow dr in dtfilterCallbacks.Rows)
            {
                // The user's zip, offset and DST settings are looked up again for each row. With
                // offset -5 and DST on, a UTC value of 02:00 becomes 22:00 on the previous day, so
                // the row moves to the previous date.
                DateTime dt = Convert.ToDateTime(GetDTimeUTCtoDTimebyZip(dr["CallbackDate"].ToString(), GetUserZip(Session["UserId"] == null ? "" : Session["UserId"].ToString())));
                DateTime dtonly = dt.Date;
                
               
                // Only the date part is compared, as MM-dd-yyyy strings on both sides, so the time
                // of day plays no part.
                if (dtonly.ToString("MM-dd-yyyy") != igMonthCalendarCallBacks.SelectedDate.ToString("MM-dd-yyyy"))
                {
                    rowsToDelete.Add(dr);
                }
            }
            // Rows are removed in a second loop because removing them while the first loop still
            // enumerates Rows would throw.
            foreach (DataRow dr in rowsToDelete)
            {
                dtAllCallbacks.Rows.Remove(dr);
            }
            ViewState["tblCallBacks"] = dtAllCallbacks;
            igDGCallBacks.DataSource = ViewState["tblCallBacks"];
            Sorting sorter = igDGCallBacks.Behaviors.Sorting;
            sorter.SortedColumns.Add(igDGCallBacks.Columns["LeadTime"], Infragistics.Web.UI.SortDirection.Ascending);
            igDGCallBacks.DataBind();
        }

    }
   

    /// <summary>
    /// Stores the grid's first sorted column and direction in Session so LoadForm can restore them
    /// on a later first load. It then rebinds a fresh DataView over the cached table so the grid
    /// applies its current sort.
    /// </summary>
    protected void Sorting_ColumnSorted(object sender, SortingEventArgs e)
    {
        if (e.SortedColumns.Count > 0)
        {
            Session["OppSortedColumnKey"] = igDGOpportunity.Behaviors.Sorting.SortedColumns[0].ColumnKey;
            Session["OppSortedColumnDirection"] = igDGOpportunity.Behaviors.Sorting.SortedColumns[0].SortDirection;

            SortedColumnInfo sortedColumnInfo = e.SortedColumns[0];

            // Get the HeaderText of the sorted column, you can use this to figure what column is sorted
            string sortedColumnHeaderText = igDGOpportunity.Columns[sortedColumnInfo.ColumnKey].Header.Text;

            // When the ViewState table is absent, the cast yields null and the grid is bound to a
            // view over a null table.
            DataTable dt = ViewState["tblOpp"] as DataTable;

            DataView dataView = new DataView(dt);

            // Rebind to data grid
            igDGOpportunity.DataSource = dataView;
            igDGOpportunity.DataBind();
        }
    }

    /// <summary>
    /// Rebinds the callbacks grid to a view of its cached table after a sort. Unlike the
    /// opportunity grid, this sort is not saved to Session.
    /// </summary>
    protected void igDGCallBacks_ColumnSorted(object sender, SortingEventArgs e)
    {
        if (e.SortedColumns.Count > 0)
        {
            SortedColumnInfo sortedColumnInfo = e.SortedColumns[0];

            // Get the HeaderText of the sorted column, you can use this to figure what column is sorted
            string sortedColumnHeaderText = igDGCallBacks.Columns[sortedColumnInfo.ColumnKey].Header.Text;

            DataTable dt = ViewState["tblCallBacks"] as DataTable;

            DataView dataView = new DataView(dt);

            // Rebind to data grid
            igDGCallBacks.DataSource = dataView;
            igDGCallBacks.DataBind();
        }
    }

    /// <summary>
    /// A new date triggers a reload of the callbacks and their total. News and both charts are
    /// rebound as well, because LoadForm does not run on postbacks.
    /// </summary>
    protected void igMonthCalendarCallBacks_SelectedDateChanged(object sender, CalendarSelectedDateChangedEventArgs e)
    {
        
        FillCallbacks();
        GetCCNews(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblTCallBacks.Text = GetCallBackTotals(Session["UserId"] == null ? "" : Session["UserId"].ToString(), igMonthCalendarCallBacks.SelectedDate.ToString("dd/MM/yyyy")).ToString();
        FillMyUserStats(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        FillTeamStatusChart(GetUserTeamID(Session["UserId"] == null ? "" : Session["UserId"].ToString()));
        
    }

    /// <summary>
    /// Clears the Session keys for list positions and records the current URL before leaving for
    /// Engaged.aspx with the row's command argument as OId.
    /// </summary>
    protected void igDGOpportunity_ItemCommand(object sender, HandleCommandEventArgs e)
    {
      
            if (e.CommandName == "Details")
            {
                Session["listCallback"] = null;
                Session["ListOppStart"] = null;
                Session["listOpp"] = null;
                Session["ListCallBackStart"] = null;
                Session["CurrentOpportinityPage"] = Request.Url.ToString();
                // With one argument, Response.Redirect ends the current response, so nothing after
                // it in this request runs.
                Response.Redirect("Engaged.aspx?OId=" + e.CommandArgument);                
            }
        
        
        
    }
    /// <summary>
    /// Does the same as the opportunity grid's Details command, for a row in the callbacks grid.
    /// </summary>
    protected void igDGCallBacks_ItemCommand(object sender, HandleCommandEventArgs e)
    {
        if (e.CommandName == "Details")
        {
            Session["listCallback"] = null;
            Session["ListOppStart"] = null;
            Session["listOpp"] = null;
            Session["ListCallBackStart"] = null;
            Session["CurrentOpportinityPage"] = Request.Url.ToString();
           
            Response.Redirect("Engaged.aspx?OId=" + e.CommandArgument);
        }
    }
    /// <summary>
    /// Saves the notes box for the user, with the update's out count going to globalCore.retint. It
    /// then rebinds news and both charts, since LoadForm only runs on the first request.
    /// </summary>
    protected void btnSaveNote_Click(object sender, EventArgs e)
    {
        globalCore.result = "";
        globalCore.retint = 0 ;
        globalCore.result = UserCore.UpdateNotes(Session["UserId"] == null ? "" : Session["UserId"].ToString(), txtUserNotes.Text, out globalCore.retint);
        GetCCNews(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        FillMyUserStats(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        FillTeamStatusChart(GetUserTeamID(Session["UserId"] == null ? "" : Session["UserId"].ToString()));
    }
    /// <summary>
    /// Saves the notes whenever the text changes on a postback, without refreshing anything else on
    /// the page.
    /// </summary>
    protected void txtUserNotes_TextChanged(object sender, EventArgs e)
    {
        UserCore.UpdateNotes(Session["UserId"] == null ? "" : Session["UserId"].ToString(), txtUserNotes.Text, out globalCore.retint);
    }
    /// <summary>
    /// Expects Session["UserName"] to be set. The user is marked inactive by name and the session's
    /// user id is cleared before the redirect to Login.aspx.
    /// </summary>
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        UsersOnLine oUserOnline = new UsersOnLine();
        oUserOnline.DeActivateUser(Session["UserName"].ToString());
        Session["UserId"] = null;
        Response.Redirect("Login.aspx");
    }

    /// <summary>
    /// Binds the team stats table to the chart. It requires the chart to define at least two
    /// series, because Series[0] and Series[1] are indexed directly.
    /// </summary>
    protected void FillTeamStatusChart(int TeamID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblTeamStats"] = null;
        globalCore.result = oppCore.GetTeamStatsByUserID(TeamID, out globalCore.dsglobal);
        if (globalCore.dsglobal != null)
        {
            ViewState["tblTeamStats"] = globalCore.dsglobal.Tables["tblTeamStats"];
            ChartTeamStats.DataSource = ViewState["tblTeamStats"];
            ChartTeamStats.DataBind();
            // X values are treated as strings so the categories show as labels. PointWidth 0.5
            // draws each column at half the default category width.
            ChartTeamStats.Series[0].XValueType = ChartValueType.String;
            ChartTeamStats.Series[1].XValueType = ChartValueType.String;
            ChartTeamStats.Series[0]["PointWidth"] = "0.5";
            ChartTeamStats.Series[1]["PointWidth"] = "0.5";
            ChartTeamStats.Series[0].LegendText = "Value";
            // The second series' legend text is read from the disposition label stored under id 1;
            // the first series is always labelled "Value".
            ChartTeamStats.Series[1].LegendText = GetSeriesLabel(1);

        }
    }
    /// <summary>
    /// Works like FillTeamStatusChart, but for the user's own stats. The query also receives
    /// whether the user is a closer.
    /// </summary>
    protected void FillMyUserStats(string UserID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblMyStats"] = null;
        bool IsCloser;
        IsCloser = IsUserCloser(UserID);
        globalCore.result = oppCore.GetStatsByUserID(UserID,IsCloser, out globalCore.dsglobal);
        if (globalCore.dsglobal != null)
        {
            ViewState["tblMyStats"] = globalCore.dsglobal.Tables["tblMyStats"];
            ChartUserStats.DataSource = ViewState["tblMyStats"];
            ChartUserStats.DataBind();
            ChartUserStats.Series[0].XValueType = ChartValueType.String;
            ChartUserStats.Series[1].XValueType = ChartValueType.String;
            ChartUserStats.Series[0]["PointWidth"] = "0.5";
            ChartUserStats.Series[1]["PointWidth"] = "0.5";
            ChartUserStats.Series[0].LegendText = "Value";
            ChartUserStats.Series[1].LegendText = GetSeriesLabel(1);
        }
    }

    protected int GetUserTeamID(string UserId)
    {
        int TeamId = 0;
        globalCore.result = "";
        globalCore.result = UserCore.GetUserTeamID(UserId, out TeamId);
        return TeamId;
    }

    protected string GetSeriesLabel(int DispositionID)
    {
        string DispositionDescription = null;
        globalCore.result = "";
        globalCore.result = oppCore.GetDispositionlabelByID(DispositionID, out DispositionDescription);
        return DispositionDescription;

    }

    protected int GetUserGroup(string UserID)
    {
        int GroupId = 0;
        globalCore.result = "";
        globalCore.result = UserCore.GetUserGroupId(UserID, out GroupId);
        return GroupId;
    }






    protected void igDGOpportunity_DataBound(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Runs for each bound row. Column 12 equal to "Inbound" (after trimming) colours cells 0–11
    /// red. Column 13 equal to "3" with column 14 equal to "8" colours them green. The green check
    /// runs second, so it wins when both match.
    /// </summary>
    protected void igDGOpportunity_InitializeRow(object sender, RowEventArgs e)
    {
        if (e.Row.Items[12].Text.Trim().ToString() == "Inbound")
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
            e.Row.Items[10].CssClass = "highLightitemRed";
            e.Row.Items[11].CssClass = "highLightitemRed";

        }

        if (e.Row.Items[13].Text.ToString() == "3" && e.Row.Items[14].Text.ToString() == "8")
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
            e.Row.Items[10].CssClass = "highLightitemGreen";
            e.Row.Items[11].CssClass = "highLightitemGreen";
        }
        // Columns 11–13 are hidden after the colour checks have read them, and column 10 is made
        // visible only for closers.
        e.Row.Items[13].Column.Hidden = true;
        e.Row.Items[12].Column.Hidden = true;
        e.Row.Items[11].Column.Hidden = true;
        if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            e.Row.Items[10].Column.Hidden = false;
        }

    }
    /// <summary>
    /// Follows the same pattern as the opportunity grid, but with the callbacks grid's positions.
    /// Column 8 holds the "Inbound" flag (compared without trimming), and columns 9 and 10 hold the
    /// "3" and "8" green condition.
    /// </summary>
    protected void igDGCallBacks_InitializeRow(object sender, RowEventArgs e)
    {
       

        if (e.Row.Items[8].Text.ToString() == "Inbound")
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
            

        }

        if (e.Row.Items[9].Text.ToString() == "3" && e.Row.Items[10].Text.ToString() == "8")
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
        }
        // Column 7 is shown for closers; columns 8–10 are hidden after being read.
        if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            e.Row.Items[7].Column.Hidden = false;
        }
        e.Row.Items[10].Column.Hidden = true;
        e.Row.Items[9].Column.Hidden = true;
        e.Row.Items[8].Column.Hidden = true;
        
    }

    /// <summary>
    /// Converts a local time to UTC by subtracting the zip's offset, plus one more hour when DST is
    /// on. With offset -5 and DST, 10:00 becomes 14:00. The result is formatted as yyyy-MM-dd
    /// HH:mm:ss.
    /// </summary>
    protected string GetDateTimeInUTCbyZip(string DTValue,string zip)
    {
        DateTime dt = DateTime.Parse(DTValue);
        float zipUTC = GetZipCodeUTC(zip);
        // Whether DST applies is decided from today's date, not from the date in DTValue.
        bool DSTOn = IsDSTOn(GetDST(zip), GetDSTOn(), GetDSTOff());

        string dtUTC = "";

        if (DSTOn)
        {
            dtUTC = dt.AddHours(-1).AddHours(-zipUTC).ToString("yyyy-MM-dd HH:mm:ss");
        }
        else
        {
            dtUTC = dt.AddHours(-zipUTC).ToString("yyyy-MM-dd HH:mm:ss");
        }
        return dtUTC;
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
    /// Only a DST flag of exactly "Y" can turn DST on. Today is turned into a month-day number, for
    /// example 15 March gives 315, and it is checked against the inclusive range DSTOn to DSTOff.
    /// So 310 to 1103 includes 315, and a range whose start is after its end matches no day.
    /// </summary>
    protected bool IsDSTOn(string DST, int DSTOn, int DSTOff)
    {
        if (DST == "Y")
        {
            int DateFormated = int.Parse(DateTime.Today.ToString("MMdd"));
            if (DSTOn <= DateFormated && DSTOff >= DateFormated)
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
    /// The configured start is parsed as an integer in the month-day form IsDSTOn compares.
    /// int.Parse throws if the returned string is null or not numeric; GetDSTOff behaves the same
    /// way.
    /// </summary>
    protected int GetDSTOn()
    {
        globalCore.result = "";
        string DSTON = null;
        globalCore.result = CCCore.GetCRMDSTOn(out DSTON);
        return int.Parse(DSTON);
    }

    protected int GetDSTOff()
    {
        globalCore.result = "";
        string DSTOFF = null;
        globalCore.result = CCCore.GetCRMDSTOff(out DSTOFF);
        return int.Parse(DSTOFF);
    }
    /// <summary>
    /// The inverse of GetDateTimeInUTCbyZip: adds the zip's offset, plus one hour under DST. With
    /// offset -5 and DST, 15:00 UTC becomes 11:00. Like that method, it judges DST by today's date.
    /// </summary>
    protected string GetDTimeUTCtoDTimebyZip(string DTValue, string zip)
    {
        DateTime dt = DateTime.Parse(DTValue);
        float zipUTC = GetZipCodeUTC(zip);
        bool DSTOn = IsDSTOn(GetDST(zip), GetDSTOn(), GetDSTOff());

        string dtLocal = "";

        if (DSTOn)
        {
           dtLocal = dt.AddHours(1).AddHours(zipUTC).ToString("yyyy-MM-dd HH:mm:ss");
        }
        else
        {
            dtLocal = dt.AddHours(zipUTC).ToString("yyyy-MM-dd HH:mm:ss");
        }
        return dtLocal;

    }

    #region Filter
    /// <summary>
    /// Re-adds each ColumnFilter saved by Filtering_ColumnFiltred to the opportunity grid, so a
    /// first load starts with the user's last filters.
    /// </summary>
    private void ApplySavedFiltering()
    {

        if (Session["ColumnFilters"] != null)
        {
            foreach (ColumnFilter filter in (ColumnFilters)Session["ColumnFilters"])
                this.igDGOpportunity.Behaviors.Filtering.ColumnFilters.Add(filter);
        }
    }
    /// <summary>
    /// Puts the grid's own ColumnFilters collection into Session, then rebinds a new view over the
    /// cached table so the grid applies its filters.
    /// </summary>
    protected void Filtering_ColumnFiltred(object sender, FilteredEventArgs e)
    {
       
        Session["ColumnFilters"] = igDGOpportunity.Behaviors.Filtering.ColumnFilters;
        DataTable dt = ViewState["tblOpp"] as DataTable;
        DataView dataView = new DataView(dt);
        igDGOpportunity.DataSource = dataView; igDGOpportunity.DataBind();
       
       
    }

    #endregion





    /// <summary>
    /// Handlers for the grids' selection and active-cell events; each one takes no action.
    /// </summary>
    protected void igDGOpportunity_CellSelectionChanged(object sender, SelectedCellEventArgs e) { }
    protected void igDGOpportunity_DeSelectedRows(object sender, SelectedRowEventArgs e) {  }
    protected void igDGOpportunity_ActiveCellChanged(object sender, ActiveCellChangedEventArgs e) { }
    protected void igDGOpportunity_DeSelectedColumns(object sender, SelectedColumnEventArgs e) { }
    protected void igDGOpportunity_DeSelectedCells(object sender, SelectedCellEventArgs e) { }
    protected void igDGCallBacks_CellSelectionChanged(object sender, SelectedCellEventArgs e) { }
    protected void igDGCallBacks_ActiveCellChanged(object sender, ActiveCellChangedEventArgs e) { }
    protected void igDGCallBacks_DeSelectedColumns(object sender, SelectedColumnEventArgs e) { }
    protected void igDGCallBacks_DeSelectedCells(object sender, SelectedCellEventArgs e) { }
    protected void igDGCallBacks_DeSelectedRows(object sender, SelectedRowEventArgs e) { }
   




}
