// Control fields of Performancereports.aspx, as the designer declares them.
public partial class Performancereports
{
    protected global::System.Web.UI.WebControls.Label lblMarketer;
    protected global::System.Web.UI.WebControls.Label lblTeam;
    protected global::System.Web.UI.WebControls.Label lblCallCenter;
    protected global::System.Web.UI.WebControls.Label lblMTimeZone;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl Closer;
}
