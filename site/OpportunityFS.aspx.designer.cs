// Control fields of OpportunityFS.aspx, as the designer declares them.
public partial class OpportunityFS
{
    protected global::System.Web.UI.WebControls.Label lblMarketer;
    protected global::System.Web.UI.WebControls.Label lblTeam;
    protected global::System.Web.UI.WebControls.Label lblCallCenter;
    protected global::System.Web.UI.WebControls.Label lblMTimeZone;
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid igDGOpportunity;
    protected global::TSC.Timeout.Timeout Timeout1;
}
