/*
 * Fills the online-user grid gvUserList through UsersOnLine.UsersOnlineList, which receives the
 * grid by reference. Page load, refresh and sort handlers each bind it again through a new
 * UsersOnLine instance.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.Web.UI.GridControls;
using System.Web.Configuration;
using System.Data.SqlClient;
using Infragistics.Web.UI;
using BrabeRel;

public partial class CurrentOnlineUserList : System.Web.UI.Page
{
   
    protected void Page_Load(object sender, EventArgs e)
    {
        UsersOnLine userOnLine = new UsersOnLine();
        userOnLine.UsersOnlineList(ref gvUserList);

    }
    /// <summary>
    /// Runs after Page_Load in the same postback, so the grid is bound a second time through
    /// another new UsersOnLine.
    /// </summary>
    protected void RafreshGridData(object sender, EventArgs e)
    {
        UsersOnLine userOnLine = new UsersOnLine();
        userOnLine.UsersOnlineList(ref gvUserList);
    }
    protected void SortGridData(object sender, EventArgs e)
    {
        UsersOnLine userOnLine = new UsersOnLine();
        userOnLine.UsersOnlineList(ref gvUserList);
    }
}
