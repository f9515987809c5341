/*
 * Page base class that routes view state through DatabasePageStatePersister, keyed by an id
 * carried across postbacks in a hidden __DATABASE_VIEWSTATE form field.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

/// <summary>
/// Summary description for PersistViewStatePage
/// </summary>
public class PersistViewStatePage : System.Web.UI.Page
{
    private PageStatePersister _PageStatePersister;
    protected override PageStatePersister PageStatePersister
    {
        get
        {
            // Built once per page instance, so the hidden field is added to the form only once per
            // request.
            if (_PageStatePersister == null)
            {
                //  DatabasePageStatePersister is our custom PageStatePersister
                string guid = "";
                // A first request has no posted field and gets a new Guid. A postback reuses the
                // posted id, so Load finds the row saved on the previous request.
                if (Request["__DATABASE_VIEWSTATE"] == null)
                {
                    guid = Guid.NewGuid().ToString();
                }
                else
                {
                    guid = Request["__DATABASE_VIEWSTATE"].ToString();
                }
                this._PageStatePersister = new DatabasePageStatePersister(this, guid);

                Literal l = new Literal();
                l.Text = "<div><input type=\"hidden\" name=\"__DATABASE_VIEWSTATE\" value=\"" + guid + "\" /></div>";
                this.Form.Controls.Add(l);
            }
            return this._PageStatePersister;
        }
    }
}
