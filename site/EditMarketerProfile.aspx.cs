/*
 * Profile page where the marketer identified by Session["UserId"] edits contact details. The text
 * boxes are filled once on first load, while the name, team, call center and time zone labels are
 * refreshed on every request. Each lookup goes through UserCore and leaves its status string in
 * globalCore.result. Saving sends every text box value plus the displayed time zone to UpdateUser,
 * and logging out deactivates the online user and clears the session id.
 */
using System;
using System.Collections;
using System.Web.UI.WebControls;

public class EditMarketerProfile : System.Web.UI.Page
{
    /// <summary>
    /// globalCore serves as scratch storage for the status string, integer and hashtable that the
    /// UserCore calls return through out parameters.
    /// </summary>
    BrabeRel.Global globalCore = new BrabeRel.Global();
    BrabeRel.User UserCore = new BrabeRel.User();

    protected Label lblMarketer, lblTeam, lblCallCenter, lblMTimeZone;
    protected TextBox txtFName, txtLName, txtAddress1, txtAddress2, txtCity, txtState, txtZip, txtEmail, txtPhone, txtMobile, txtFax;

    protected void Page_Load(object sender, EventArgs e)
    {
        // Filling only on the first load keeps the user's posted edits in the text boxes for
        // btnSave_Click.
        if (!IsPostBack)
        {
            // Throws NullReferenceException if the session holds no UserId.
            Hashtable details = GetUserDetails(Session["UserId"].ToString());
            txtFName.Text = (string)details["FName"];
            txtLName.Text = (string)details["LName"];
            txtAddress1.Text = (string)details["Address1"];
            txtAddress2.Text = (string)details["Address2"];
            txtCity.Text = (string)details["City"];
            txtState.Text = (string)details["State"];
            txtZip.Text = (string)details["Zip"];
            txtEmail.Text = (string)details["Email"];
            txtPhone.Text = (string)details["Phone"];
            txtMobile.Text = (string)details["Mobile"];
            txtFax.Text = (string)details["Fax"];
        }
        lblMarketer.Text = GetUserFullName(Session["UserId"].ToString());
        lblTeam.Text = GetUserTeam(Session["UserId"].ToString());
        lblCallCenter.Text = GetUserCallCentre(Session["UserId"].ToString());
        lblMTimeZone.Text = GetUserTimeZone(Session["UserId"].ToString());
    }

    protected void btnSave_Click(object sender, EventArgs e)
    {
        globalCore.result = "";
        globalCore.retint = 0;
        // The time zone is read back from the label because it is not editable here, and the
        // returned status and retint stay in globalCore.
        globalCore.result = UserCore.UpdateUser(Session["UserId"].ToString(), txtFName.Text, txtLName.Text, txtAddress1.Text, txtAddress2.Text, txtCity.Text, txtState.Text, txtZip.Text, txtEmail.Text, txtPhone.Text, txtMobile.Text, txtFax.Text, lblMTimeZone.Text, out globalCore.retint);
    }

    protected Hashtable GetUserDetails(string UserId)
    {
        globalCore.result = "";
        globalCore.result = UserCore.GetUserDetails(UserId, out globalCore.htglobal);
        return globalCore.htglobal;
    }
    protected string GetUserFullName(string UserId)
    {
        globalCore.result = "";
        string Username;
        globalCore.result = UserCore.GetUserFullName(UserId, out Username);
        return Username;
    }
    protected string GetUserTimeZone(string UserId)
    {
        globalCore.result = "";
        string TimeZone;
        globalCore.result = UserCore.GetUserTimeZone(UserId, out TimeZone);
        return TimeZone;
    }
    protected string GetUserCallCentre(string UserId)
    {
        globalCore.result = "";
        string CallCentre;
        globalCore.result = UserCore.GetUserCallCenter(UserId, out CallCentre);
        return CallCentre;
    }
    protected string GetUserTeam(string UserId)
    {
        globalCore.result = "";
        string Team;
        globalCore.result = UserCore.GetUserTeam(UserId, out Team);
        return Team;
    }
    protected void btnLogout_Click(object sender, EventArgs e)
    {
        UsersOnLine userOnline = new UsersOnLine();
        // Needs Session["UserName"] to be set; UserId is then cleared before redirecting to
        // Login.aspx.
        userOnline.DeActivateUser(Session["UserName"].ToString());
        Session["UserId"] = null;
        Response.Redirect("Login.aspx");
    }
}
