/*
 * Shows a marketer's appointments for one lead in an Infragistics month view, backed by an
 * in-memory DataSet. On every request Page_Load passes Session["UserID"] to ShowSchedule.
 * ShowSchedule maps the generic data provider onto table and column names and looks up the lead of
 * opportunity OId from the query string. It then builds a one-row Resources table and an
 * Appointments table with one row per record from OpCore.GetMarketerAppoinments, and hands the
 * provider the dataset kept in Session["ds"]. That session copy is replaced only on the first
 * request or when missing, and the ActivityAdding handler reads it to pick the next appointment
 * ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Infragistics.WebUI.Data;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebSchedule.Common;
using Infragistics.WebUI.Shared;
using System.Data.OleDb;


public class MarketerSchedule : System.Web.UI.Page
{
    BrabeRel.Global globalCore = new BrabeRel.Global();
    BrabeRel.Opportunity OpCore = new BrabeRel.Opportunity();
    BrabeRel.Reason reasonCore = new BrabeRel.Reason();
    BrabeRel.Presentation PresCore = new BrabeRel.Presentation();
    BrabeRel.User UserCore = new BrabeRel.User();
    BrabeRel.Lead LeadCore = new BrabeRel.Lead();
    BrabeRel.CallCenter CCCore = new BrabeRel.CallCenter();
    BrabeRel.ZipCode ZipCore = new BrabeRel.ZipCode();
    BrabeRel.Event eventCore = new BrabeRel.Event();
    /// <summary>
    /// Rebuilt on every ShowSchedule call; only the instance built when no session copy exists ends
    /// up in the session.
    /// </summary>
    private DataSet ds;

    protected Infragistics.WebUI.WebSchedule.WebScheduleInfo WebScheduleInfo1;

    protected Infragistics.WebUI.Data.WebScheduleGenericDataProvider WebScheduleGenericDataProvider1;

    protected System.Web.UI.WebControls.Button Button1;

    protected Infragistics.WebUI.WebSchedule.WebMonthView WebMonthView1;

    protected System.Web.UI.HtmlControls.HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        ShowSchedule(Session["UserID"].ToString());
        
    }

    protected void WebScheduleInfo1_ActivityAdded(object sender, ActivityEventArgs e)
    {

    }
    /// <summary>
    /// New appointments get one more than the largest ID in the session table, or 1 when the table
    /// is empty: IDs 12 and 40 give 41. It reads Session["ds"], not the ds field, so keys follow
    /// the dataset the provider is bound to.
    /// </summary>
    protected void WebScheduleInfo1_ActivityAdding(object sender, CancelableActivityEventArgs e)
    {

        //get last ID
        DataSet _tempDataSet;
        _tempDataSet = Session["ds"] as DataSet;
        int count = _tempDataSet.Tables["Appointments"].Rows.Count;
        int lastID = count > 0 ? (int)_tempDataSet.Tables["Appointments"].Compute("MAX(ID)", "") : 0;
        (e.Activity).DataKey = lastID+1;

    }

    /// <summary>
    /// Variances take a random non-negative int from a Random seeded by a new Guid's hash code.
    /// </summary>
    protected void WebScheduleInfo1_VarianceAdding(object sender, CancelableActivityEventArgs e)
    {
        (e.Activity).DataKey = new Random(Guid.NewGuid().GetHashCode()).Next();

    }

    protected void Button1_Click(object sender, EventArgs e)
    {
    }

    private void ShowSchedule(string strUserID)
    {

        // Appointments and variances share the Appointments table keyed on ID; RecurrenceID links
        // a variance to its recurring appointment and ResourceKey links it to a resource row.
        WebScheduleGenericDataProvider1.AppointmentBinding.DataKeyMember = "ID";
        WebScheduleGenericDataProvider1.AppointmentBinding.RecurrenceKeyMember = "RecurrenceID";
        WebScheduleGenericDataProvider1.AppointmentBinding.DataMember = "Appointments";

        WebScheduleGenericDataProvider1.ResourceBinding.DataKeyMember = "ID";
        WebScheduleGenericDataProvider1.ResourceBinding.DataMember = "Resources";

        WebScheduleGenericDataProvider1.VarianceBinding.DataKeyMember = "ID";
        WebScheduleGenericDataProvider1.VarianceBinding.DataMember = "Appointments";
        WebScheduleGenericDataProvider1.VarianceBinding.ResourceKeyMember = "ResourceKey";

        WebScheduleGenericDataProvider1.WebScheduleInfoID = "WebScheduleInfoMarketer";





        // first create the resources
        string strID = strUserID;
        // GetUserName returns its argument, so the resource name is the user ID itself.
        string strName = GetUserName(strUserID);

        string strLeadid;
        // OId must be present and an integer: a missing value makes ToString throw
        // NullReferenceException and a non-numeric one makes int.Parse throw FormatException.
        int Leadid = GetLeadId(int.Parse(Request.QueryString["OId"].ToString()));
        strLeadid = Leadid.ToString();

        ds = new DataSet("GenericDataProviderSample");
       


        DataTable resourcesTable = new DataTable("Resources");
        // add some columns
        resourcesTable.Columns.Add("ID", typeof(int));
        resourcesTable.Columns.Add("ResourceName", typeof(string));
        resourcesTable.Columns.Add("ResourceDescription", typeof(string));
        resourcesTable.Columns.Add("EmailAddress", typeof(string));

        // The single resource has ID 1; CreateAppointment sets ResourceKey to "1", so every
        // appointment belongs to it.
        resourcesTable.Rows.Add(1, strName, "CRM Resource", "unassigned@unassigned");


        //now create some appointments
        DataTable appointments = new DataTable("Appointments");
        // add some columns
        appointments.Columns.Add("ID", typeof(int));
        // Column order matters: CreateAppointment fills rows by position, from index 0 for ID
        // through 15 for ResourceKey.
        appointments.Columns.Add("StartDateTimeUtc", typeof(DateTime));
        appointments.Columns.Add("Duration", typeof(int));
        appointments.Columns.Add("Subject", typeof(string));
        appointments.Columns.Add("AllDayEvent", typeof(bool));
        appointments.Columns.Add("Location", typeof(string));
        appointments.Columns.Add("ActivityDescription", typeof(string));
        appointments.Columns.Add("Status", typeof(int));
        appointments.Columns.Add("EnableReminders", typeof(bool));
        appointments.Columns.Add("ShowTimeAs", typeof(int));
        appointments.Columns.Add("Importance", typeof(int));
        appointments.Columns.Add("VarianceID", typeof(string));
        appointments.Columns.Add("RecurrencePattern", typeof(string));
        appointments.Columns.Add("RecurrenceID", typeof(int));
        appointments.Columns.Add("OriginalStartDateTimeUtc", typeof(DateTime));
        appointments.Columns.Add("ResourceKey", typeof(string));

        DataTable dtMarketerappoinments = FillMarketerappoinments(strLeadid, strID);
        foreach (DataRow drMarketerappoinments in dtMarketerappoinments.Rows)
        {
            // The date part of CallbackOn and the text in TimeByLeadZone are joined and parsed
            // with the server culture; a callback day plus "10:30 AM" yields 10:30 local time that
            // day, which CreateAppointment converts to UTC.
            string ApppDate = Convert.ToDateTime(drMarketerappoinments["CallbackOn"]).ToShortDateString();
            string APPTime = ApppDate + " " + drMarketerappoinments["TimeByLeadZone"].ToString().Trim();
            DateTime AppDateTime = Convert.ToDateTime(APPTime);

            // 30 * 60 stores 1800 as Duration; Lead becomes the subject, location and description
            // are empty and the event is not all-day.
            appointments.Rows.Add(CreateAppointment(Convert.ToInt32(drMarketerappoinments["ID"].ToString()), AppDateTime, 30 * 60,
                   drMarketerappoinments["Lead"].ToString(), "", "", false));


        }

        
        // add appointments to the common dataset
        ds.Tables.Add(appointments);
        ds.Tables.Add(resourcesTable);

        // On postbacks the existing session copy is kept, so changes made to it between requests
        // are not replaced by the tables rebuilt above.
        if (!IsPostBack || Session["ds"] == null) Session["ds"] = ds;

        WebScheduleGenericDataProvider1.ActivityDataSource = this.Session["ds"];
        WebScheduleGenericDataProvider1.ResourceDataSource = this.Session["ds"];
        WebScheduleGenericDataProvider1.VarianceDataSource = this.Session["ds"];
    }


    /// <summary>
    /// Queries with Session["UserID"] rather than the MarketerID argument and caches the result in
    /// ViewState["tblAppoinments"]. When no dataset comes back it returns an empty table, so the
    /// caller's loop adds no rows.
    /// </summary>
    public DataTable FillMarketerappoinments(string LeadID,string MarketerID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblAppoinments"] = null;
        globalCore.result = OpCore.GetMarketerAppoinments(Session["UserID"].ToString(), LeadID, out globalCore.dsglobal);
        if (globalCore.dsglobal !=null)
        {
            ViewState["tblAppoinments"] = globalCore.dsglobal.Tables["tblAppoinments"];
            return globalCore.dsglobal.Tables["tblAppoinments"];
        }
        return new DataTable();
    }
    /// <summary>
    /// Returns values in the Appointments column order, with the start converted by
    /// ToUniversalTime, which treats an unspecified DateTime kind as local. Status Confirmed,
    /// reminders off, Busy and Medium importance are fixed. Each row gets a new Guid string as
    /// VarianceID, an empty recurrence pattern, and null in slots 13 and 14 (RecurrenceID and
    /// OriginalStartDateTimeUtc).
    /// </summary>
    protected object[] CreateAppointment(int id, DateTime startDateTime, int appointmentDuration, string appName, string location, string appDescription, bool allDayEvent)
    {
        object[] rowData = new object[16];
        rowData[0] = id;
        rowData[1] = startDateTime.ToUniversalTime();
        rowData[2] = appointmentDuration;
        rowData[3] = appName;
        rowData[4] = allDayEvent;
        rowData[5] = location;
        rowData[6] = appDescription;
        rowData[7] = (int)ActivityStatus.Confirmed;
        rowData[8] = false;
        rowData[9] = (int)ActivityShowTimeAs.Busy;
        rowData[10] = (int)ActivityImportance.Medium;
        rowData[11] = Guid.NewGuid().ToString();
        rowData[12] = "";
        rowData[15] = "1";
        return rowData;
    }

    protected int GetLeadId(int OppID)
    {
        globalCore.result = "";
        int LeadId = 0;
        globalCore.result = OpCore.GetLeadId(OppID, out LeadId);
        return LeadId;
    }
    
    protected string GetUserName(string UserId)
    {
        return UserId;
    }
    protected new global::System.Web.Profile.DefaultProfile Profile
    {
        get
        {
            return ((global::System.Web.Profile.DefaultProfile)(this.Context.Profile));
        }
    }

    protected new global::ASP.global_asax ApplicationInstance
    {
        get
        {
            return ((global::ASP.global_asax)(this.Context.ApplicationInstance));
        }
    }
}
