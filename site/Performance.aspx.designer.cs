// Control fields of Performance.aspx, as the designer declares them.
public partial class Performance
{
    protected global::System.Web.UI.WebControls.Label lblMarketer;
    protected global::System.Web.UI.WebControls.Label lblTeam;
    protected global::System.Web.UI.WebControls.Label lblCallCenter;
    protected global::System.Web.UI.WebControls.Label lblMTimeZone;
    protected global::System.Web.UI.WebControls.GridView gvDispositionSummary;
    protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
}
