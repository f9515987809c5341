/*
 * Defines a presentation-script page whose load does nothing. GetPresentationScript fetches the
 * script text for a presentation id through a BrabeRel Presentation object and returns it. The
 * call's status string is stored in globalCore.result but not read.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BrabeRel;

public partial class PresScript : System.Web.UI.Page
{

    #region CoreObjects
    BrabeRel.Global globalCore = new BrabeRel.Global();
    BrabeRel.Presentation PresCore = new BrabeRel.Presentation();
    #endregion

    #region Global Variable
    protected string PreScript = "";
    #endregion

    #region "Page Load Method"
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    #endregion

    #region "Get Script"
    protected string GetPresentationScript(int PresId)
    {
        string PresScript = "";
        globalCore.result = "";
        // The script arrives through the out parameter, which starts empty, so the method returns
        // whatever text the call sets.
        globalCore.result = PresCore.GetPresentationScript(PresId, out PresScript);
        return PresScript;
    }
    #endregion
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
