using System.Web;
using System.Web.UI;
using System.IO;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Summary description for PrintHelper
/// </summary>
public class PrintHelper
{
    public PrintHelper()
    {
    }


    /// <summary>
    /// Print a WebControl
    /// </summary>
    /// <param name="ctrl">Any WebControl object like a Panel or GridView</param>
    public static void PrintWebControl(Control ctrl)
    {
        PrintWebControl(ctrl, string.Empty);
    }


    /// <summary>
    /// Print A WebControl
    /// </summary>
    /// <param name="ctrl">Any WebControl object like a Panel or GridView</param>
    /// <param name="Script">Pass a javascript, as string, that you need to execute on Window Load event</param>
    public static void PrintWebControl(Control ctrl, string Script)
    {
        StringWriter stringWrite = new StringWriter();
        HtmlTextWriter htmlWrite = new HtmlTextWriter(stringWrite);

        if (ctrl is WebControl)
        {
            Unit w = new Unit(100, UnitType.Percentage);
            ((WebControl)ctrl).Width = w;
        }

        // A new page with event validation off renders the control on its own.
        Page pg = new Page();
        pg.EnableEventValidation = false;

        if (Script != string.Empty)
        {
            pg.ClientScript.RegisterStartupScript(pg.GetType(),"PrintJavaScript", Script);
        }
        HtmlForm frm = new HtmlForm();
        pg.Controls.Add(frm);
        frm.Attributes.Add("runat", "server");
        // Adding the control here moves it out of its current parent.
        frm.Controls.Add(ctrl);
        // Prepares the page so it can render without running a request through it.
        pg.DesignerInitialize();
        pg.RenderControl(htmlWrite);
        string strHTML = stringWrite.ToString();
        HttpContext.Current.Response.Clear();
        HttpContext.Current.Response.Write(strHTML);
        HttpContext.Current.Response.Write("<script>window.print();</script>");
        // Ends the response, so nothing after this call runs and the original page is not
        // rendered.
        HttpContext.Current.Response.End();
    }


}
