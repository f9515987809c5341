/*
 * Prints a control that an earlier request placed in session under "ctrl" by handing it to
 * PrintHelper.PrintWebControl during page load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Print : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {   // The Control you want to print 
        // The cast throws InvalidCastException if the session value is not a Control; a missing
        // key gives null.
        Control ctrlYouWantToPrint = (Control)Session["ctrl"];

        PrintHelper.PrintWebControl(ctrlYouWantToPrint);
    }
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
