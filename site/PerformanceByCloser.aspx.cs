/*
 * Builds a closer performance page from the session user id: a 3D pie chart of that user's
 * opportunities, a disposition summary grid, and the team news text. Each loader clears the shared
 * globalCore status and dataset, calls one BrabeRel object that returns a dataset through an out
 * parameter, and binds only when a dataset comes back. The grid hides its first two cells on every
 * row. Before rendering, it merges cells in columns 2 to 4 across adjacent rows whose hidden first
 * cell matches. Logging out deactivates the online user by name and redirects to the login page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BrabeRel;
using System.Data.SqlClient;
using System.Web.UI.DataVisualization.Charting;

public partial class PerformanceByCloser : System.Web.UI.Page
{
    
    /// <summary>
    /// globalCore holds the status string and dataset that every loader shares, so each loader
    /// clears both before its own call; the loaders run one after another inside Page_Load.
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

    protected string test = "";
    protected string TeamNews;

    protected void Page_Load(object sender, EventArgs e)
    {

        // All three loaders read the user id from session; a request without "UserID" set loads
        // them for the empty id, as the other pages do.
        LoadChart(Session["UserID"] == null ? "" : Session["UserID"].ToString());
        LoadSummaryGrid(Session["UserID"] == null ? "" : Session["UserID"].ToString());
        GetTeamNews(Session["UserId"] == null ? "" : Session["UserId"].ToString());
    }

    private void LoadSummaryGrid(string UserID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblDispositionSummary"] = null;
        globalCore.result = OpCore.GetCloserOpportunityDispSummary(UserID, out globalCore.dsglobal);

        // With no dataset, the grid gets no data source and is not bound on this request.
        if (globalCore.dsglobal != null)
        {
            ViewState["tblCloserDispSummary"] = globalCore.dsglobal.Tables["tblCloserDispSummary"];
            gvDispositionSummaryCloser.DataSource = ViewState["tblCloserDispSummary"];
            gvDispositionSummaryCloser.DataBind();
        }
    }

    private void LoadChart(string UserID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblPerformance"] = null;
        globalCore.result = OpCore.GetAllOppByCloser(UserID, out globalCore.dsglobal);

        if (globalCore.dsglobal != null)
        {
            // The chart binds to the table named tblMarketerOppurtunities, which is stored in view
            // state first.
            ViewState["tblPerformance"] = globalCore.dsglobal.Tables["tblMarketerOppurtunities"];
            Chart1.DataSource = ViewState["tblPerformance"];
            // Styling is set before DataBind: the area is drawn in 3D and the first series places
            // its pie labels outside the slices.
            Chart1.ChartAreas["ChartArea1"].Area3DStyle.Enable3D = true;
            Chart1.Series[0]["PieLabelStyle"] = "Outside"; 
            Chart1.DataBind();           

        }
    }

    protected void btnLogout_Click(object sender, EventArgs e)
    {
        UsersOnLine user = new UsersOnLine();
        // Only the user id is cleared from session; the user name and any other keys stay.
        user.DeActivateUser(Session["UserName"].ToString());
        Session["UserId"] = null;
        Response.Redirect("Login.aspx");
    }

    protected void GetTeamNews(string UserId)
    {
        globalCore.result = "";
        // The team id is looked up first and passed as text. The news text arrives through the out
        // parameter in the protected TeamNews field.
        globalCore.result = CCCore.GetTeamNews(Convert.ToString(GetUserTeamID(UserId)), out TeamNews);

    }

    protected int GetUserTeamID(string UserId)
    {
        globalCore.result = "";
        int TeamId;
        globalCore.result = UserCore.GetUserTeamID(UserId, out TeamId);
        return TeamId;
    }
    protected void gvDispositionSummaryCloser_DataBound(object sender, EventArgs e)
    {        
    }
    protected void gvDispositionSummaryCloser_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        // RowDataBound runs for header and footer rows as well as data rows, so the first two
        // columns disappear everywhere. The hidden cells keep their text, and MergeGridRows
        // compares the text in column 0 as its merge key.
        e.Row.Cells[0].Visible = false;
        e.Row.Cells[1].Visible = false;
        
    }
    protected void gvDispositionSummaryCloser_PreRender(object sender, EventArgs e)
    {
        int[] fields = new int[] { 2, 3, 4 };
        
        // Merging waits until PreRender so that every row is already bound before row spans are
        // set.
        MergeGridRows(gvDispositionSummaryCloser, 0, fields);
        
    }    
    public void MergeGridRows(GridView gridView, int MergeIdIndex, int[] fields)
    {
        // Walks upward from the second-to-last row, comparing each row with the one below it; a
        // grid with fewer than two rows is left unchanged. Example: three rows keyed A at indices
        // 0 to 2 first give row 1 a span of 2 and hide row 2, then give row 0 a span of 3 and hide
        // row 1.
        for (int count = gridView.Rows.Count - 2; count >= 0; count--)
        {
            GridViewRow currentRow = gridView.Rows[count];
            GridViewRow previousRow = gridView.Rows[count + 1];

            foreach (int i in fields)
            {

                if (currentRow.Cells[MergeIdIndex].Text == previousRow.Cells[MergeIdIndex].Text)
                {
                    // A span below 2 means the lower cell is not merged yet, so the pair starts at
                    // 2. Otherwise the lower cell's run grows by one and moves up into this row.
                    currentRow.Cells[i].RowSpan = previousRow.Cells[i].RowSpan < 2 ? 2 :
                    previousRow.Cells[i].RowSpan + 1;
                    previousRow.Cells[i].Visible = false;
                }
            }
        }
    }
    /// <summary>
    /// Typed accessor that casts the request's profile to DefaultProfile; ApplicationInstance below
    /// does the same for the application object.
    /// </summary>
    protected System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    protected ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
