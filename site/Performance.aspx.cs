/*
 * Shows a marketer's performance: a chart of their opportunities with 3D styling and outside pie
 * labels, and a disposition summary grid whose rows sharing a column 0 value are merged in columns
 * 2 to 4. Team news and profile labels are shown as well. Everything is fetched and bound again on
 * every request, postbacks included. Lookup helpers reset globalCore.result, call the BrabeRel
 * method and return its out value, and the status string is never examined. A missing session id
 * is passed as the empty id.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;
using BrabeRel;
using System.Web.UI.DataVisualization.Charting;

public partial class Performance : System.Web.UI.Page
{
    /// <summary>
    /// dsglobal is overwritten by each fetch, so LoadChart and LoadSummaryGrid copy their table
    /// into ViewState before the next fetch.
    /// </summary>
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
    

    protected string test = "";
    
    protected void Page_Load(object sender, EventArgs e)
    {
        // Session keys are case-insensitive, so "UserID" and "UserId" read the same entry.
        LoadChart(Session["UserID"] == null ? "" : Session["UserID"].ToString());
        LoadSummaryGrid(Session["UserID"] == null ? "" : Session["UserID"].ToString());

        GetTeamNews(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblMarketer.Text = GetUserFullName(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblTeam.Text = GetUserTeam(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblCallCenter.Text = GetUserCallCentre(Session["UserId"] == null ? "" : Session["UserId"].ToString());
        lblMTimeZone.Text = GetUserTimeZone(Session["UserId"] == null ? "" : Session["UserId"].ToString());
    }

    /// <summary>
    /// Needs a table named tblMarketerOppurtDispSummary in the returned DataSet; if no DataSet
    /// comes back, the grid stays unbound.
    /// </summary>
    private void LoadSummaryGrid(string UserID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        this.ViewState["tblDispositionSummary"] = null;

        globalCore.result = OpCore.GetMarketerOpportunityDispSummary(UserID, out globalCore.dsglobal);

        if (globalCore.dsglobal != null)
        {
            this.ViewState["tblDispositionSummary"] = globalCore.dsglobal.Tables["tblMarketerOppurtDispSummary"];
            gvDispositionSummary.DataSource = this.ViewState["tblDispositionSummary"];
            gvDispositionSummary.DataBind();
        }
    }

    /// <summary>
    /// Walks upward from the second-to-last row, comparing each row's MergeIdIndex cell with the
    /// row below it. On a match, each listed column's upper cell spans one more row than the lower
    /// one, and the lower cell is hidden. Example: rows 0 to 2 are all keyed A. At row 1 the cell
    /// gets RowSpan 2 and row 2's is hidden; at row 0 it gets 2 + 1 = 3 and row 1's is hidden. With
    /// fewer than two rows, nothing happens.
    /// </summary>
    public void MergeGridRows(GridView gridView, int MergeIdIndex, int[] fields)
    {
        //start from last row and compare with upper one

        for (int rowIndex = gridView.Rows.Count - 2; rowIndex >= 0; rowIndex--)
        {
            GridViewRow gridViewRow = gridView.Rows[rowIndex];
            GridViewRow previousRow = gridView.Rows[rowIndex + 1];

            foreach (int columnIndex in fields)
            {
                // Compares cell Text, which stays set on cells hidden in RowDataBound, so the
                // hidden column 0 still serves as the key.
                if (gridViewRow.Cells[MergeIdIndex].Text == previousRow.Cells[MergeIdIndex].Text)
                {
                    gridViewRow.Cells[columnIndex].RowSpan = previousRow.Cells[columnIndex].RowSpan < 2 ? 2 :
                                               previousRow.Cells[columnIndex].RowSpan + 1;
                    previousRow.Cells[columnIndex].Visible = false;
                }
            }
        }
    }

    /// <summary>
    /// Same bottom-up span growth as MergeGridRows, but each column is merged on its own text
    /// instead of on a shared key column.
    /// </summary>
    public void MergeRows(GridView gridView)
    {

        for (int rowIndex = gridView.Rows.Count - 2; rowIndex >= 0; rowIndex--)
        {
            GridViewRow gridViewRow = gridView.Rows[rowIndex];
            GridViewRow previousRow = gridView.Rows[rowIndex + 1];

            for (int colIndex = 0; colIndex < gridViewRow.Cells.Count; colIndex++)
            {
                if (gridViewRow.Cells[colIndex].Text == previousRow.Cells[colIndex].Text)
                {
                    gridViewRow.Cells[colIndex].RowSpan = previousRow.Cells[colIndex].RowSpan < 2 ? 2 :
                                               previousRow.Cells[colIndex].RowSpan + 1;
                    previousRow.Cells[colIndex].Visible = false;
                }
            }
        }
    }

    /// <summary>
    /// Expects the chart markup to define ChartArea1 and at least one series; the returned table
    /// must be named tblMarketerOppurtunities.
    /// </summary>
    private void LoadChart(string UserID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        this.ViewState["tblPerformance"] = null;

        globalCore.result = OpCore.GetAllOppByMarketer(UserID, out globalCore.dsglobal);

        if (globalCore.dsglobal != null)
        {
            this.ViewState["tblPerformance"] = globalCore.dsglobal.Tables["tblMarketerOppurtunities"];
            Chart1.DataSource = this.ViewState["tblPerformance"];

            Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;

            // PieLabelStyle is a custom property set on the first series, and "Outside" places its
            // labels outside the slices.
            Chart1.Series[0]["PieLabelStyle"] = "Outside";

            Chart1.DataBind();
        }
    }

    /// <summary>
    /// Needs Session["UserName"]; it marks the user inactive, clears UserId and redirects to the
    /// login page.
    /// </summary>
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        UsersOnLine userOnline = new UsersOnLine();
        userOnline.DeActivateUser(Session["UserName"].ToString());
        Session["UserId"] = null;

        Response.Redirect("Login.aspx");

    }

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
    /// PreRender runs after data binding, so the rows exist when they are merged; key column 0 is
    /// the one hidden by RowDataBound.
    /// </summary>
    protected void gvDispositionSummary_PreRender(object sender, EventArgs e)
    {
        //0 1 =hidden

        int[] fields = { 2, 3, 4 };
        MergeGridRows(gvDispositionSummary, 0, fields);

    }

    /// <summary>
    /// Runs for every row type, header included, so the header's first two cells are hidden too.
    /// </summary>
    protected void gvDispositionSummary_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        //Disposition Date 
        e.Row.Cells[0].Visible = false;

        //DispositionByOpp
        e.Row.Cells[1].Visible = false;
    } 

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
}
