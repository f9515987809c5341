using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using BrabeRel;

public class Marcon : System.Web.UI.Page
{
    protected ScriptManager ScriptManager1;
    protected Panel panelNews;
    protected LinkButton btnLogout;
    protected Label lblTCallBacks;
    protected Infragistics.Web.UI.GridControls.WebDataGrid igDGCallBacks;
    protected Infragistics.Web.UI.EditorControls.WebMonthCalendar igMonthCalendarCallBacks;
    protected Label lblTOps;
    protected Infragistics.Web.UI.GridControls.WebDataGrid igDGOpportunity;
    protected UpdateProgress UpdateProgress2;
    protected TextBox txtUserNotes;
    protected ImageButton btnSaveNote;
    protected Label lblMarketer;
    protected Label lblTeam;
    protected Label lblCallCenter;
    protected Label lblMTimeZone;
    protected UpdatePanel UpdatePanel1;
    protected HtmlForm form1;
    protected string CCNews;

    Opportunity oppCore = new Opportunity();
    CallCenter CCCore = new CallCenter();
    User UserCore = new User();
    Global globalCore = new Global();

    protected void Page_Load(object sender, EventArgs e)
    {

        if(!Page.IsPostBack)
        {
            igMonthCalendarCallBacks.SelectedDate = DateTime.Today;
            LoadForm();
        }
    }

    protected void LoadForm()
    {
        FillOpportunities("");
        FillCallBacks(igMonthCalendarCallBacks.SelectedDate.ToString("dd/MM/yyyy"));
        GetCCNews(Session["UserId"].ToString());
        txtUserNotes.Text = GetUserNotes(Session["UserId"].ToString());
        lblMarketer.Text = GetUserFullName(Session["UserId"].ToString()); 
        lblTeam.Text = GetUserTeam(Session["UserId"].ToString());
        lblCallCenter.Text = GetUserCallCentre(Session["UserId"].ToString());
        lblMTimeZone.Text = GetUserTimeZone(Session["UserId"].ToString());
        lblTOps.Text = GetOpsTotals(Session["UserId"].ToString()).ToString();
        lblTCallBacks.Text = GetCallBackTotals(Session["UserId"].ToString(), igMonthCalendarCallBacks.SelectedDate.ToString("dd/MM/yyyy")).ToString();
    }

    protected void GetCCNews(string UserId)
    {
        globalCore.result = "";
        globalCore.result = CCCore.GetNews(GetUserCallCentre(UserId), ref CCNews);
    }

    protected string GetUserNotes(string UserId)
    {
        globalCore.result = "";
        string UserNote = null;
        globalCore.result = UserCore.GetUserNote(UserId, ref UserNote);
        return UserNote;
    }

    protected string GetUserFullName(string UserId)
    {
        globalCore.result = "";
        string Name = null;
        globalCore.result = UserCore.GetUserFullName(UserId, ref Name);
        return Name;
    }

    protected string GetUserTimeZone(string UserId)
    {
        globalCore.result = "";
        string Zone = null;
        globalCore.result = UserCore.GetUserTimeZone(UserId, ref Zone);
        return Zone;
    }

    protected string GetUserCallCentre(string UserId)
    {
        globalCore.result = "";
        string CallCentre = null;
        globalCore.result = UserCore.GetUserCallCenter(UserId, ref CallCentre);
        return CallCentre;
    }

    protected string GetUserTeam(string UserId)
    {
        globalCore.result = "";
        string Team = null;
        globalCore.result = UserCore.GetUserTeam(UserId, ref Team);
        return Team;
    }

    protected int GetOpsTotals(string UserId)
    {
        globalCore.result = "";
        int Ops = 0;
        globalCore.result = oppCore.GetTotalOps(UserId, ref Ops);
        return Ops;
    }

    protected int GetCallBackTotals(string UserId, string CallBackDate)
    {
        globalCore.result = "";
        int Ops = 0;
        globalCore.result = oppCore.GetTotalCallBacks(UserId, CallBackDate, ref Ops);
        return Ops;
    }

    protected void FillOpportunities(string FilterClause)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;

        ViewState["tblOpp"] = null;

        globalCore.result = oppCore.SelectOpportunities(Session["UserId"].ToString(), ref globalCore.dsglobal);

        if (globalCore.dsglobal != null)
        {
            ViewState["tblOpp"] = globalCore.dsglobal.Tables["tblOpportunity"];
            
            igDGOpportunity.DataSource = ViewState["tblOpp"];
            igDGOpportunity.Behaviors.Sorting.SortedColumns.Add(igDGOpportunity.Columns["LeadTime"], Infragistics.Web.UI.SortDirection.Ascending);
            igDGOpportunity.DataBind();
        }
    }


    protected void FillCallBacks(string CallBackDate)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;

        ViewState["tblCallBacks"] = null;

        globalCore.result = oppCore.SelectCallBacks(Session["UserId"].ToString(), CallBackDate, ref globalCore.dsglobal);

        if (globalCore.dsglobal != null)
        {
            ViewState["tblCallBacks"] = globalCore.dsglobal.Tables["tblCallBacks"];

            igDGCallBacks.DataSource = ViewState["tblCallBacks"];
            igDGCallBacks.Behaviors.Sorting.SortedColumns.Add(igDGCallBacks.Columns["LeadTime"], Infragistics.Web.UI.SortDirection.Ascending);
            igDGCallBacks.DataBind();
        }
    }

    protected void Sorting_ColumnSorted(object sender, Infragistics.Web.UI.GridControls.SortingEventArgs e)
    {
        if (e.SortedColumns.Count > 0)
        {

            Infragistics.Web.UI.GridControls.SortedColumnInfo sortColumns = e.SortedColumns[0];
            string sortColumn = igDGOpportunity.Columns[sortColumns.ColumnKey].Header.Text;

            DataTable dtScholar = ViewState["tblOpp"] as DataTable;
            DataView dvScholar = new DataView(dtScholar);

            igDGOpportunity.DataSource = dvScholar;
            igDGOpportunity.DataBind();
        }
    }

    protected void igDGCallBacks_ColumnSorted(object sender, Infragistics.Web.UI.GridControls.SortingEventArgs e)
    {
        if (e.SortedColumns.Count > 0)
        {

            Infragistics.Web.UI.GridControls.SortedColumnInfo sortColumns = e.SortedColumns[0];
            string sortColumn = igDGCallBacks.Columns[sortColumns.ColumnKey].Header.Text;

            DataTable dtScholar = ViewState["tblCallBacks"] as DataTable;
            DataView dvScholar = new DataView(dtScholar);

            igDGCallBacks.DataSource = dvScholar;
            igDGCallBacks.DataBind();
        }
    }

    protected void igMonthCalendarCallBacks_SelectedDateChanged(object sender, Infragistics.Web.UI.EditorControls.CalendarSelectedDateChangedEventArgs e)
    {
        FillCallBacks(igMonthCalendarCallBacks.SelectedDate.ToString("dd/MM/yyyy"));
        GetCCNews(Session["UserId"].ToString());
        lblTCallBacks.Text = GetCallBackTotals(Session["UserId"].ToString(), igMonthCalendarCallBacks.SelectedDate.ToString("dd/MM/yyyy")).ToString();
    }

    protected void igDGOpportunity_ItemCommand(object sender, Infragistics.Web.UI.GridControls.HandleCommandEventArgs e)
    {
        if (e.CommandName == "Details")
        {
            Response.Redirect("Engaged.aspx?OId=" + e.CommandArgument.ToString());
        }
    }

    protected void igDGCallBacks_ItemCommand(object sender, Infragistics.Web.UI.GridControls.HandleCommandEventArgs e)
    {
        if (e.CommandName == "Details")
        {
            Response.Redirect("Engaged.aspx?OId=" + e.CommandArgument.ToString());
        }
    }

    protected void btnSaveNote_Click(object sender, ImageClickEventArgs e)
    {
        globalCore.result = "";
        globalCore.retint = 0;

        globalCore.result = UserCore.UpdateNotes(Session["UserId"].ToString(), txtUserNotes.Text.Replace("'", "''") , ref globalCore.retint);
        GetCCNews(Session["UserId"].ToString());
    }

      protected void btnLogout_Click(object sender, EventArgs e)
      {
          UsersOnLine usersOnLine = new UsersOnLine();
          usersOnLine.DeActivateUser(Session["UserName"].ToString());

          Session["UserId"] = null;
          Response.Redirect("Login.aspx");
      }
}
