// Control fields of PerformanceByCloser.aspx, as the designer declares them.
public partial class PerformanceByCloser
{
    protected global::System.Web.UI.WebControls.GridView gvDispositionSummaryCloser;
    protected global::System.Web.UI.DataVisualization.Charting.Chart Chart1;
}
