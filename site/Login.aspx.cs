/*
 * Handles sign-in for a console open to two user groups. On the first request it clears several
 * session keys when the query string carries logout=true, and it prefills the user name from a
 * User query value. On a login click it asks BrabeRel.User three things through small wrappers:
 * whether the credentials match, whether the account is active, and which group it belongs to.
 * Each wrapper resets globalCore.result, stores the returned status there and hands back the out
 * value. Groups 1 and 4 go through the online-user bookkeeping, get fresh session state and are
 * redirected to Marcon.aspx; every other outcome shows a JavaScript alert.
 */
using Infragistics.WebUI.UltraWebGrid;
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.WebUI.UltraWebToolbar;
using System.Web.UI.DataVisualization.Charting;

public class login : System.Web.UI.Page
{
    
    /// <summary>
    /// userCore performs every lookup on this page; globalCore only keeps the status string of the
    /// latest call, which nothing here reads afterwards.
    /// </summary>
    BrabeRel.User userCore = new BrabeRel.User();
    BrabeRel.Global globalCore = new BrabeRel.Global();
    
    protected global::System.Web.UI.WebControls.Label lblUserName;
    
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
    
    protected global::System.Web.UI.WebControls.TextBox txtUserName;
    
    protected global::System.Web.UI.WebControls.Label lblPassword;
    
    protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
    
    protected global::System.Web.UI.WebControls.TextBox txtPassword;
    
    protected global::System.Web.UI.WebControls.Button btnLogin;
    
    protected global::System.Web.UI.WebControls.LinkButton btnForgotUsername;
    
    protected global::System.Web.UI.WebControls.LinkButton btnForgotPassword;
    
    protected global::System.Web.UI.HtmlControls.HtmlForm form1;
    
    protected new global::System.Web.Profile.DefaultProfile Profile {
        get {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }
    
    protected new global::ASP.global_asax ApplicationInstance {
        get {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
    
    protected void Page_Load(object sender, EventArgs e) {
        // Runs only on the first request, so a postback never overwrites what the user typed with
        // the query-string name.
        if (!(Page.IsPostBack)) {
            LoadForm();
            // Exact, case-sensitive match on "true"; clears UserId and the same four list keys
            // that a successful login resets.
            if (Request.QueryString["logout"] == "true")
            {
                Session["UserId"] = null;
                Session["listCallback"] = null;
                Session["ListOppStart"] = null;
                Session["listOpp"] = null;
                Session["ListCallBackStart"] = null;
            }

            if (Request.QueryString["User"] != null)
            {
                txtUserName.Text = Request.QueryString["User"].ToString();
                txtPassword.Focus();
            }

        }
    }
    protected bool AuthenticateUser(string Username, string Password) {
        
        globalCore.result = "";
        bool isAuthenticated = false;
        globalCore.result = userCore.AuthenticateUser(Username, Password, out isAuthenticated);
        return isAuthenticated;
    }
    
    protected int GetUserGroupId(string Username) {
        globalCore.result = "";
        int GroupID = 0;
        globalCore.result = userCore.GetUserGroupId(Username, out GroupID);
        return GroupID;
    }
    
    protected bool IsUserActive(string Username) {
        globalCore.result = "";
        bool isActive = false;
        globalCore.result = userCore.IsActiveUser(Username, out isActive);
        return isActive;
    }
    
    protected void LoadForm() {
    }
    
    protected void btnLogin_Click(object sender, EventArgs e) {
        // Checks run in order: credentials, then active flag, then group, so a disabled account
        // with a correct password gets the disabled message and never reaches the group switch.
        if (AuthenticateUser(txtUserName.Text, txtPassword.Text) == true) {
            bool isActive = IsUserActive(txtUserName.Text);
            if ((isActive == false)) {
                // The script text carries its own script tags, hence addScriptTags is false; every
                // branch uses the key "msg" and registers at most one alert per request.
                System.Web.UI.ScriptManager.RegisterStartupScript(this.btnLogin, this.btnLogin.GetType(), "msg", "<script>alert(\'Your access has been disabled.  Please contact your manager.\');</script>", false);
            }
            else {
                int groupID = GetUserGroupId(txtUserName.Text);
                switch (groupID) {
                        // 1 for marketers and 4 for closers
                    case 1:
                    case 4:
                        #region Implemented for online user count
                        UsersOnLine UOL = new UsersOnLine();
                        // A name that is blank after trimming skips the online-user bookkeeping
                        // but still reaches the session setup below.
                        if (txtUserName.Text.Trim() != "")
                        {
                            String UserName = txtUserName.Text.Trim();
                            Session["UserName"] = UserName;
                            // The entry is created only once per name; ActivateUser then runs on
                            // every login, so repeated sign-ins call it again for the existing
                            // name.
                            if (!UOL.UserNameExist(UserName))
                            {
                                UOL.CreatUserOnline(UserName);
                            }
                            String Password = txtPassword.Text.Trim();
                            String Email = "console.admin@mail.example";
                            // Both timestamps are the current server time formatted with the
                            // server culture; the retry fields are passed as empty strings.
                            String ExpirationDate = DateTime.Now.ToString();
                            String LockOutDateTime = System.DateTime.Now.ToString();
                            String AccessIp = Request.UserHostAddress;
                            String NoOfRetries = "";
                            String NoMoreRetriesDateTime = "";
                            UOL.ActivateUser(UserName, Password, Email, ExpirationDate, LockOutDateTime, AccessIp, NoOfRetries, NoMoreRetriesDateTime);
                        }
                        #endregion
                        // The list keys are cleared so the new session starts without another
                        // user's cached lists; UserId stores the untrimmed text while
                        // Session["UserName"] above holds the trimmed name.
                        Session["listCallback"] = null;
                        Session["ListOppStart"] = null;
                        Session["listOpp"] = null;
                        Session["ListCallBackStart"] = null;
                        Session["UserId"] = txtUserName.Text;
                        // Response.Redirect(string) ends the response by throwing
                        // ThreadAbortException, so the break after it is not reached.
                        Response.Redirect("Marcon.aspx");
                        break;
                    default:
                        System.Web.UI.ScriptManager.RegisterStartupScript(this.btnLogin, this.btnLogin.GetType(), "msg", "<script>alert(\'Your login name does not allow you access to Marketer Console. Access to Marketer Console is limited to marketers and closers. If you need help, contact your manager or a system administrator.\');</script>", false);
                        break;
                }
            }
        }
        else {
            System.Web.UI.ScriptManager.RegisterStartupScript(this.btnLogin, this.btnLogin.GetType(), "msg", "<script>alert(\'Login failed. Please retry or contact your manager or the system administrator for help.\');</script>", false);
        }
    }
}
