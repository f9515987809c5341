using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using BrabeRel;

public partial class Marcon : System.Web.UI.Page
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
    protected TSC.Timeout.Timeout Timeout1;
    protected System.Web.UI.DataVisualization.Charting.Chart ChartTeamStats;
    protected System.Web.UI.DataVisualization.Charting.Chart ChartUserStats;
}
