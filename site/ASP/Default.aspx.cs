/*
 * Start page that sends every visitor straight to Login.aspx as soon as it loads, with typed
 * accessors for the request's profile and application object.
 */
namespace ASP {
    using System;
    using System.Data;
    using System.Web;
    using System.Web.Caching;
    using System.Web.Profile;
    using System.Web.Script.Serialization;
    using System.Web.Security;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.SqlClient;
    using System.Web.UI.DataVisualization.Charting;
    using Infragistics.WebUI.Data;

    [global::System.Runtime.CompilerServices.CompilerGlobalScopeAttribute()]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
    public class _Default : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// The casts throw InvalidCastException if the context holds a profile or application
        /// object of another type.
        /// </summary>
        protected global::System.Web.Profile.DefaultProfile Profile {
            get {
                return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
            }
        }
        
        protected ASP.global_asax ApplicationInstance {
            get {
                return ((ASP.global_asax)(this.Context.ApplicationInstance));
            }
        }
        
        protected void Page_Load(object sender, global::System.EventArgs e) {
            // Redirect with only a URL also ends the current response, so no later page processing
            // runs for this request.
            Response.Redirect("Login.aspx");
        }
    }
}
