/*
 * Builds a month-view schedule of one closer's appointments for one lead. On every load it reads
 * CloserId and LeadId from the query string, fetches matching rows through OpCore, and turns each
 * row into a 16-column Appointments row, with a single Resources row carrying the closer id. The
 * resulting DataSet is kept in Session["ds"] on the first request, or whenever none is stored, and
 * is bound to the generic data provider. ActivityAdding reads that same session DataSet to pick
 * the next key, so the tables built here and the handlers must stay in step.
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
    public class WebSchCloser : global::System.Web.UI.Page, global::System.Web.SessionState.IRequiresSessionState {
        
        /// <summary>
        /// Rebuilt on every ShowSchedule call, including postbacks, but stored in session only on a
        /// first request or when no session copy exists.
        /// </summary>
        private DataSet ds;
        
        /// <summary>
        /// Its result and dsglobal members serve as scratch slots shared by each lookup method
        /// below, which clear them before use.
        /// </summary>
        private BrabeRel.Global globalCore = new BrabeRel.Global();
        
        private BrabeRel.Opportunity OpCore = new BrabeRel.Opportunity();
        
        private BrabeRel.Reason reasonCore = new BrabeRel.Reason();
        
        private BrabeRel.Presentation PresCore = new BrabeRel.Presentation();
        
        private BrabeRel.User UserCore = new BrabeRel.User();
        
        private BrabeRel.Lead LeadCore = new BrabeRel.Lead();
        
        private BrabeRel.CallCenter CCCore = new BrabeRel.CallCenter();
        
        private BrabeRel.ZipCode ZipCore = new BrabeRel.ZipCode();
        
        private BrabeRel.Event eventCore = new BrabeRel.Event();
        
        protected global::Infragistics.WebUI.WebSchedule.WebScheduleInfo WebScheduleInfo1;
        
        protected global::Infragistics.WebUI.Data.WebScheduleGenericDataProvider WebScheduleGenericDataProvider1;
        
        protected global::Infragistics.WebUI.Data.WebScheduleGenericDataProvider WebScheduleGenericDataProvider2;
        
        protected global::Infragistics.WebUI.WebSchedule.WebMonthView WebMonthView1;
        
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        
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
            ShowSchedule(System.Convert.ToString(Request.QueryString["CloserId"]), System.Convert.ToString(Request.QueryString["LeadId"]));
        }
        
        /// <summary>
        /// Element order must match the column order added in ShowSchedule. Slots 13 (RecurrenceID)
        /// and 14 (OriginalStartDateTimeUtc) stay null, so each row is a plain non-recurring
        /// appointment. Slot 15 is "1", the ID of the only resource row. The start time is
        /// converted to UTC using the server's local zone, and a new GUID string fills VarianceID.
        /// </summary>
        protected object[] CreateAppointment(int id, System.DateTime startDateTime, int appointmentDuration, string appName, string location, string appDescription, bool allDayEvent) {
            object[] newRow = new object[16];
            newRow[0] = id;
            newRow[1] = startDateTime.ToUniversalTime();
            newRow[2] = appointmentDuration;
            newRow[3] = appName;
            newRow[4] = allDayEvent;
            newRow[5] = location;
            newRow[6] = appDescription;
            newRow[7] = 1;
            newRow[8] = false;
            newRow[9] = 1;
            newRow[10] = 1;
            newRow[11] = System.Guid.NewGuid().ToString();
            newRow[12] = "";
            newRow[15] = "1";
            return newRow;
        }
        
        protected void WebScheduleInfo1_ActivityAdding(object sender, Infragistics.WebUI.WebSchedule.CancelableActivityEventArgs e) {
            DataSet ds = Session["ds"] as DataSet;
             
             // MAX over an empty table yields DBNull, so the row count is checked first. With
             // stored IDs 4 and 9 the new activity gets key 10, and with no rows it gets 1.
             System.Int32  id = ds.Tables["Appointments"].Rows.Count > 0 ? (int)ds.Tables["Appointments"].Compute("MAX(ID)", "") : 0;
            e.Activity.DataKey = id+1;
        }
        
        protected void WebScheduleInfo1_VarianceAdding(object sender, Infragistics.WebUI.WebSchedule.CancelableActivityEventArgs e) {
            // Seeding a fresh Random from a GUID hash keeps two calls in the same clock tick from
            // drawing the same sequence, which a time-based seed could do.
            e.Activity.DataKey = new System.Random(System.Guid.NewGuid().GetHashCode()).Next();
        }
        
        protected void WebScheduleInfo1_ActivityAdded(object sender, Infragistics.WebUI.WebSchedule.ActivityEventArgs e) {
        }
        
        /// <summary>
        /// The shared fields and the ViewState entry are reset before the call, so a lookup that
        /// returns no DataSet leaves null behind rather than an earlier result. In that case an
        /// empty DataTable is returned, and the caller's loop adds no appointments.
        /// </summary>
        public DataTable FillCloserappoinments(string LeadID, string CloserID) {
            globalCore.result = "";
            globalCore.dsglobal = null;
            ViewState["tblAppoinments"] = null;
            globalCore.result = OpCore.GetCloserAppoinments(CloserID, LeadID, out globalCore.dsglobal);
            if(globalCore.dsglobal != null){
                ViewState["tblAppoinments"] = globalCore.dsglobal.Tables["tblAppoinments"];
                return (globalCore.dsglobal.Tables["tblAppoinments"]);
            }
            else {
                return  (new DataTable());
            }
        }
        
        /// <summary>
        /// Same flow as FillCloserappoinments, but keyed by marketer, and it writes the same
        /// ViewState key.
        /// </summary>
        public DataTable FillMarketerappoinments(string LeadID, string MarketerID) {
            globalCore.result = "";
            globalCore.dsglobal = null;
            ViewState["tblAppoinments"] = null;
            globalCore.result = OpCore.GetMarketerAppoinments(MarketerID, LeadID, out globalCore.dsglobal);
            if(globalCore.dsglobal != null){
                ViewState["tblAppoinments"] = globalCore.dsglobal.Tables["tblAppoinments"];
                return (globalCore.dsglobal.Tables["tblAppoinments"]);
            }
            else {
                return  (new DataTable());
            }
        }
        
        /// <summary>
        /// Returns whatever the out parameter holds. The result string is stored but not consulted.
        /// </summary>
        protected string GetUserName(string  UserId) {
            globalCore.result = "";
            String UserName;
            globalCore.result =  UserCore.GetUserName(UserId, out UserName);
            return UserName;
        }
        
        private void ShowSchedule(string CloserId, string LeadId) {
            
            // Create a DataSet object.
            ds = new DataSet("GenericDataProviderSample");

            // DataTable to hold resources
            System.Data.DataTable dtResources = new DataTable("Resources");
            dtResources.Columns.Add("ID",typeof(int));
            dtResources.Columns.Add("ResourceName",typeof(string));
            dtResources.Columns.Add("ResourceDescription",typeof(string));
            dtResources.Columns.Add("EmailAddress",typeof(string));
            // ID 1 here is the ResourceKey value every appointment row receives, which ties all
            // appointments to this closer.
            dtResources.Rows.Add(new object[] { 1, CloserId, "Resource","unassigned@unassigned" });

            // DataTable to hold appointments
            System.Data.DataTable dtAppointments = new System.Data.DataTable("Appointments");
            // Columns are positional. Adding, removing or reordering one requires the same change
            // to the array indexes in CreateAppointment.
            dtAppointments.Columns.Add("ID", typeof(int));
            dtAppointments.Columns.Add("StartDateTimeUtc", typeof(System.DateTime));
            dtAppointments.Columns.Add("Duration", typeof(int));
            dtAppointments.Columns.Add("Subject", typeof(string));
            dtAppointments.Columns.Add("AllDayEvent", typeof(bool));
            dtAppointments.Columns.Add("Location", typeof(string));
            dtAppointments.Columns.Add("ActivityDescription", typeof(string));
            dtAppointments.Columns.Add("Status", typeof(int));
            dtAppointments.Columns.Add("EnableReminders", typeof(bool));
            dtAppointments.Columns.Add("ShowTimeAs", typeof(int));
            dtAppointments.Columns.Add("Importance", typeof(int));
            dtAppointments.Columns.Add("VarianceID", typeof(string));
            dtAppointments.Columns.Add("RecurrencePattern", typeof(string));
            dtAppointments.Columns.Add("RecurrenceID", typeof(int));
            dtAppointments.Columns.Add("OriginalStartDateTimeUtc", typeof(System.DateTime));
            dtAppointments.Columns.Add("ResourceKey", typeof(string));
             
             System.Data.DataTable  dt;
             dt = FillCloserappoinments(LeadId,CloserId);
             
             foreach(DataRow row in dt.Rows)
             {
                 // Only the date part of CallbackOn is kept. The time comes from the
                 // TimeByLeadZone text, and the two are joined and reparsed with the current
                 // culture. For example, a callback date plus "10:30 AM" gives that day at 10:30,
                 // which CreateAppointment then converts to UTC.
                 string shDate = Convert.ToDateTime(row["CallbackOn"]).ToShortDateString();
                 string strCallTime = shDate + " " + row["TimeByLeadZone"].ToString().Trim();
                 DateTime pstTime = Convert.ToDateTime(strCallTime);
                 // The source row's ID becomes the appointment key and the Lead column becomes its
                 // subject. Every entry gets a fixed 30 * 60 = 1800 duration, a half-hour slot.
                 dtAppointments.Rows.Add(CreateAppointment(Convert.ToInt32(row["ID"].ToString()), pstTime, 30 * 60, row["Lead"].ToString(), "", "", false));
             }
            // Add the DataTables to the DataSet.
            ds.Tables.Add(dtAppointments);
            ds.Tables.Add(dtResources);

            // Save the DataSet to session state to be used across postbacks, which keep the one
            // there with the activities added since.
            if (!IsPostBack || Session["ds"] == null) Session["ds"] = ds;

            // The ActivityDataSource and 
            // ResourceDataSource properties of WebScheduleDataProvider objects
            // must be set in order to have WebSchedule control retrieve data from the DataProvider controls.
            WebScheduleGenericDataProvider1.ActivityDataSource = Session["ds"];
            // All three sources take the same session DataSet. On a postback with a stored copy,
            // the freshly fetched ds is discarded, and activities the schedule adds land in the
            // session copy that ActivityAdding reads for MAX(ID).
            WebScheduleGenericDataProvider1.ResourceDataSource = Session["ds"];
            WebScheduleGenericDataProvider1.VarianceDataSource = Session["ds"];
        }
    }
}
