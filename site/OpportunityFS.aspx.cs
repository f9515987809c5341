/*
 * Shows the signed-in user's opportunity list in the igDGOpportunity grid, together with team
 * news, profile labels and a session timeout control. On first load, the sort and filters saved in
 * session are put on the grid. FillOpportunities then fetches the rows by user group, keeps the
 * table in ViewState and binds it. Later sort, page and filter postbacks rebind from that
 * ViewState table instead of fetching again. The sort and filter handlers write their state back
 * to session, so the next first load restores it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using BrabeRel;
using Infragistics.Web.UI.GridControls;
using Infragistics.Web.UI;
using TSC.Timeout;


public partial class OpportunityFS : System.Web.UI.Page
{
    /// <summary>
    /// Helpers shared by the page's methods; globalCore holds the status string (result) and the
    /// DataSet (dsglobal) that the calls write to.
    /// </summary>
    BrabeRel.Opportunity oppCore = new Opportunity();
    BrabeRel.CallCenter CCCore = new BrabeRel.CallCenter();
    BrabeRel.User UserCore = new BrabeRel.User();
    BrabeRel.Global globalCore = new BrabeRel.Global();

    /// <summary>
    /// Set by GetTeamNews on every load; it is protected, so the page markup can reach it.
    /// </summary>
    protected string TeamNews;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Session["UserId"] must be set: ToString on a missing entry throws before the rest of the
        // load runs.
        GetTeamNews(Session["UserId"].ToString());

        // The flag is reset to "No" before the script is registered, so one "Yes" opens the
        // Print.aspx popup once, and later loads skip it until the flag is set again.
        if ((Session["Print"] == null ? "" : Session["Print"].ToString()) == "Yes")
        {
            Session["Print"] = "No";
            ClientScript.RegisterStartupScript(this.GetType(), "onclick",
                "<script language=javascript>window.open('Print.aspx','PrintMe','height=300px,width=300px,scrollbars=1');</script>");
        }


        //First Load
        if (!this.Page.IsPostBack)
        {
            LoadForm();
        }

        // Runs on postbacks too, so the timeout control is configured on every request.
        SetLoadTimOut();
    }

    /// <summary>
    /// Makes two lookups: the team id from GetUserTeamID, turned into text, and then that team's
    /// news into TeamNews. The status string left in globalCore.result is not checked.
    /// </summary>
    protected void GetTeamNews(string UserId)
    {
        globalCore.result = "";
        globalCore.result = CCCore.GetTeamNews(Convert.ToString(GetUserTeamID(UserId)), out TeamNews);

    }

    private void SetLoadTimOut()
    {
        // Warns one minute before expiry: with a configured timeout of 20 minutes, the warning
        // comes at 19. Each of these two lines calls GetCRMETimeOut, so the setting is fetched
        // twice.
        Timeout1.AboutToTimeoutMinutes = GetCRMETimeOut() - 1;
        Timeout1.TimeoutMinutes = GetCRMETimeOut();
        Timeout1.TimeoutURL = "Login.aspx?logout=true";
        Timeout1.ButtonCssClass = "btn";
        Timeout1.ButtonText = "Extend Time";
    }

    /// <summary>
    /// Returns the out value as it is; the status string from GetCRMTimeOut is stored but not
    /// inspected.
    /// </summary>
    protected float GetCRMETimeOut()
    {
        globalCore.result = "";
        float Minutes;
        globalCore.result = CCCore.GetCRMTimeOut(out Minutes);

        return Minutes;
    }

    protected void LoadForm()
    {

        // The saved sort and filters go onto the grid before FillOpportunities binds, so the first
        // bind already has them, and the default LeadTime sort is added after any saved column.
        ApplySaveSortOpportunities();
        ApplySavedFiltering();
        FillOpportunities("");

        lblMarketer.Text = GetUserFullName(Session["UserId"].ToString());
        lblTeam.Text = GetUserTeam(Session["UserId"].ToString());
        lblCallCenter.Text = GetUserCallCentre(Session["UserId"].ToString());
        lblMTimeZone.Text = GetUserTimeZone(Session["UserId"].ToString());
    }

    /// <summary>
    /// Follows the same pattern as the lookups below: clear globalCore.result, call the BrabeRel
    /// method, keep its status string there and return the out value.
    /// </summary>
    protected string GetUserFullName(string UserId)
    {
        globalCore.result = "";

        string Username;
        globalCore.result = UserCore.GetUserFullName(UserId, out Username);

        return Username;
    }
    protected string GetUserCallCentre(string UserId)
    {
        globalCore.result = "";

        string CallCentre;
        globalCore.result = UserCore.GetUserCallCenter(UserId, out CallCentre);

        return CallCentre;
    }
    protected int GetUserTeamID(string UserId)
    {
        globalCore.result = "";

        int Id;
        globalCore.result = UserCore.GetUserTeamID(UserId, out Id);

        return Id;
    }

    protected string GetUserTimeZone(string UserId)
    {
        globalCore.result = "";

        string TimeZone;
        globalCore.result = UserCore.GetUserTimeZone(UserId, out TimeZone);

        return TimeZone;
    }

    protected string GetUserTeam(string UserId)
    {
        globalCore.result = "";

        string Team;
        globalCore.result = UserCore.GetUserTeam(UserId, out Team);

        return Team;
    }

    /// <summary>
    /// The stored direction is the name of the grid's SortDirection value written by
    /// Sorting_ColumnSorted, so "Ascending" or "Descending" maps back to the enum. Any other text,
    /// or a missing direction, adds the column with SortDirection.None.
    /// </summary>
    private void ApplySaveSortOpportunities()
    {
        if (Session["OppSortedColumnKey"] != null)
        {
            Infragistics.Web.UI.SortDirection SortDir = Infragistics.Web.UI.SortDirection.None;

            if ((Session["OppSortedColumnDirection"] == null ? "" : Session["OppSortedColumnDirection"].ToString()) ==
                    "Ascending") SortDir = Infragistics.Web.UI.SortDirection.Ascending;
            else if ((Session["OppSortedColumnDirection"] == null ? "" : Session["OppSortedColumnDirection"].ToString()) ==
                    "Descending") SortDir = Infragistics.Web.UI.SortDirection.Descending;

            igDGOpportunity.Behaviors.Sorting.SortedColumns.Add((Session["OppSortedColumnKey"] == null ? "" : Session["OppSortedColumnKey"].ToString()), SortDir);

        }
    }

    private void ApplySavedFiltering()
    {
        // Session holds the grid's ColumnFilters collection saved by Filtering_ColumnFiltred; its
        // entries are added one by one to this request's grid.
        if (Session["ColumnFilters"] != null)
        {
            foreach (ColumnFilter filter in ((ColumnFilters)Session["ColumnFilters"]))
            {
                igDGOpportunity.Behaviors.Filtering.ColumnFilters.Add(filter);
            }
        }
    }

    protected void FillOpportunities(string FilterClause)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        // Cleared first; if the fetch returns no DataSet, the grid is not bound and this entry
        // stays null.
        this.ViewState["tblOpp"] = null;

        //Check User Group Closer or Marketer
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
            // Keeping the table in ViewState lets the sort, page and filter postbacks rebind
            // without another fetch. The DataSet must contain a table named tblOpportunity.
            this.ViewState["tblOpp"] = globalCore.dsglobal.Tables["tblOpportunity"];
            igDGOpportunity.DataSource = this.ViewState["tblOpp"];

            Sorting sortCtrlDefault = igDGOpportunity.Behaviors.Sorting;
            // Added after any sort restored by ApplySaveSortOpportunities, so LeadTime ascending
            // comes after it in SortedColumns.
            sortCtrlDefault.SortedColumns.Add(igDGOpportunity.Columns["LeadTime"], Infragistics.Web.UI.SortDirection.Ascending);

            igDGOpportunity.DataBind();

        }
    }

    /// <summary>
    /// The first sorted column is stored for later loads, when there is one.
    /// </summary>
    protected void Sorting_ColumnSorted(object sender, Infragistics.Web.UI.GridControls.SortingEventArgs e)
    {
        if (e.SortedColumns.Count > 0)
        {
            // Key and direction are read from the grid's sorting behavior, not from e, and
            // ApplySaveSortOpportunities turns the direction back from its name.
            Session["OppSortedColumnKey"] = igDGOpportunity.Behaviors.Sorting.SortedColumns[0].ColumnKey;
            Session["OppSortedColumnDirection"] = igDGOpportunity.Behaviors.Sorting.SortedColumns[0].SortDirection;
            SortedColumnInfo info = e.SortedColumns[0];
            string SortedColumnName = igDGOpportunity.Columns[info.ColumnKey].Header.Text;

            // Rebinds from the table FillOpportunities kept in ViewState rather than fetching
            // again.
            DataTable tabel = this.ViewState["tblOpp"] as DataTable;
            DataView dataview = new DataView(tabel);

            igDGOpportunity.DataSource = dataview;
            igDGOpportunity.DataBind();
        }
    }

    /// <summary>
    /// Same rebind as in sorting: the new page's rows come from the ViewState table.
    /// </summary>
    protected void Paging_IndexChanged(object sender, PagingEventArgs e)
    {
        DataTable tabel = this.ViewState["tblOpp"] as DataTable;
        DataView dataview = new DataView(tabel);

        igDGOpportunity.DataSource = dataview;
        igDGOpportunity.DataBind();

    }

    protected void Filtering_ColumnFiltred(object sender, Infragistics.Web.UI.GridControls.FilteredEventArgs e)
    {
        // Stores the grid's live filter collection; ApplySavedFiltering adds its entries back on
        // the next first load.
        Session["ColumnFilters"] = igDGOpportunity.Behaviors.Filtering.ColumnFilters;

        DataTable tabel = this.ViewState["tblOpp"] as DataTable;
        DataView dataview = new DataView(tabel);

        igDGOpportunity.DataSource = dataview;
        igDGOpportunity.DataBind();
    }

   
    protected void igDGOpportunity_DataBound(object sender, EventArgs e)
    {
    }

    

    /// <summary>
    /// Works by cell position: index 12 is tested for "Inbound", indexes 13 and 14 for the callback
    /// pair, and cells 0 to 11 take the highlight class.
    /// </summary>
    protected void igDGOpportunity_InitializeRow(object sender, Infragistics.Web.UI.GridControls.RowEventArgs e)
    {
        //Inbound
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
        //CallBack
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
        //Contacted Date
        ((ControlDataField)e.Row.Items[13].Column).Hidden = true;
        //Call Type
        ((ControlDataField)e.Row.Items[12].Column).Hidden = true;
        //Agent group
        ((ControlDataField)e.Row.Items[11].Column).Hidden = true;

        //Bill Cycle
        if (IsUserCloser(Session["UserId"] == null ? "" : Session["UserId"].ToString()))
        {
            ((ControlDataField)e.Row.Items[10].Column).Hidden = false;
        }
    }

    /// <summary>
    /// Returns the out value from UserCore.IsCloser; the status string is kept in globalCore.result
    /// without being checked.
    /// </summary>
    protected bool IsUserCloser(string UserId)
    {
        globalCore.result = "";

        bool IsCloser = false;
        globalCore.result = UserCore.IsCloser(UserId, out IsCloser);

        return IsCloser;
    }
    protected void igDGOpportunity_ItemCommand(object sender, HandleCommandEventArgs e)
    {
        if (e.CommandName == "Details")
        {
            // Clears these list keys before leaving for Engaged.aspx and records this page's URL
            // under the CurrentOpportinityPage key.
            Session["listCallback"] = null;
            Session["ListOppStart"] = null;
            Session["listOpp"] = null;
            Session["ListCallBackStart"] = null;
            Session["CurrentOpportinityPage"] = Request.Url.ToString();
            // CommandArgument becomes the OId query value, and Response.Redirect ends this request
            // here.
            Response.Redirect("Engaged.aspx" + "?OId=" + e.CommandArgument.ToString());
        }

    }
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        UsersOnLine userOnline = new UsersOnLine();
        // Session["UserName"] must be set. The user is marked inactive before UserId is cleared
        // and the browser is sent to Login.aspx.
        userOnline.DeActivateUser(Session["UserName"].ToString());
        Session["UserId"] = null;

        Response.Redirect("Login.aspx");

    }
}
