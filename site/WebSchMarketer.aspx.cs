/*
 * Shows a marketer's appointments for one lead in an Infragistics web schedule. ShowSchedule
 * builds a dataset with a one-row Resources table and an Appointments table, and fills the
 * appointments from the marketer's callbacks for the lead named in the query string. It then gives
 * the session copy of that dataset to the generic data provider as its activity, resource and
 * variance source. Page_Load passes the session user id as ShowSchedule's first argument, which
 * serves as both the resource name and the marketer id. The adding handlers give a new activity a
 * key one above the largest ID in the session table, and a new variance a random key.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BrabeRel;
using System.Data.SqlClient;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebSchedule.Common;
using Infragistics.WebUI.Data;
using Infragistics.WebUI.Shared;

public partial class WebSchMarketer : System.Web.UI.Page
{

    #region CoreObjects

    BrabeRel.Global globalCore = new BrabeRel.Global();
    BrabeRel.Opportunity OpCore = new BrabeRel.Opportunity();
    BrabeRel.Reason reasonCore = new BrabeRel.Reason();
    BrabeRel.Presentation PresCore = new BrabeRel.Presentation();
    BrabeRel.User UserCore = new BrabeRel.User();
    BrabeRel.Lead LeadCore = new BrabeRel.Lead();
    BrabeRel.CallCenter CCCore = new BrabeRel.CallCenter();
    BrabeRel.ZipCode ZipCore = new BrabeRel.ZipCode();
    BrabeRel.Event eventCore = new BrabeRel.Event();

    #endregion

    /// <summary>
    /// ds is rebuilt on every ShowSchedule call, but the provider uses the dataset held in session.
    /// </summary>
    private DataSet ds;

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

    #region Page_Load

    protected void Page_Load(object sender, EventArgs e)
    {
        ShowSchedule(Session["UserId"].ToString(), Convert.ToString(Request.QueryString["LeadId"]));
    }



    #region Apointments
    protected object[] CreateAppointment(int id, System.DateTime startDateTime, int appointmentDuration, string appName, string location, string appDescription, bool allDayEvent)
    {
        // The 16 slots follow the column order of the Appointments table built in ShowSchedule, so
        // the two must change together. Slots 13 and 14, the recurrence id and the original start,
        // stay null and take their column defaults.
        object[] row = new object[16];

        row[0] = id;
        // The start is stored in UTC because the column is StartDateTimeUtc; a local 9:00 start on
        // a server at UTC+2 becomes 7:00.
        row[1] = startDateTime.ToUniversalTime();
        row[2] = appointmentDuration;
        row[3] = appName;
        row[4] = allDayEvent;
        row[5] = location;
        row[6] = appDescription;
        // Every appointment loaded here is confirmed, shown as busy, of medium importance, and
        // has reminders off.
        row[7] = (int)ActivityStatus.Confirmed;
        row[8] = false;
        row[9] = (int)ActivityShowTimeAs.Busy;
        row[10] = (int)ActivityImportance.Medium;
        // Each appointment gets a new Guid as its variance id and an empty recurrence pattern. Its
        // resource key "1" ties it to the single resource row, whose ID is 1.
        row[11] = System.Guid.NewGuid().ToString();
        row[12] = "";
        row[15] = "1";

        return row;
    }
    #endregion

    protected void WebScheduleInfo1_ActivityAdding(object sender, CancelableActivityEventArgs e)
    {
        // Reads the dataset that ShowSchedule left in session, not the ds field. With an empty
        // table, the first key is 1.
        DataSet ds = Session["ds"] as DataSet;
        int rowsCount = ds.Tables["Appointments"].Rows.Count;
        // The new key is one more than the largest ID, whatever the order of the rows. Example:
        // rows with IDs 5, 9, 7 give 10.
        int ID = rowsCount > 0 ? (int)ds.Tables["Appointments"].Compute("MAX(ID)", "") : 0;
        e.Activity.DataKey = ID+1;
    }

    #endregion


    protected void WebScheduleInfo1_VarianceAdding(object sender, CancelableActivityEventArgs e)
    {
        // Variance keys are random ints, so two variances can get the same key. The seed comes
        // from a new Guid, not the clock, so generators made in the same instant differ.
        Random rnd = new Random(Guid.NewGuid().GetHashCode());

        e.Activity.DataKey = rnd.Next();
    }
    protected void WebScheduleInfo1_ActivityAdded(object sender, ActivityEventArgs e)
    {        
    }

    #region "Functions"
    public DataTable FillCloserappoinments(string LeadID, string CloserID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblAppoinments"] = null;
        // The call takes the closer id first and the lead id second, the reverse of this method's
        // parameter order.
        globalCore.result = OpCore.GetCloserAppoinments(CloserID, LeadID, out globalCore.dsglobal);

        if (globalCore.dsglobal != null)
        {
            ViewState["tblAppoinments"] = globalCore.dsglobal.Tables["tblAppoinments"];
            return globalCore.dsglobal.Tables["tblAppoinments"];
        }
        // Returns an empty table rather than null when no dataset comes back, so callers can loop
        // over its rows either way; view state then holds null.
        return new DataTable();
    }
    public DataTable FillMarketerappoinments(string LeadID, string MarketerID)
    {
        globalCore.result = "";
        globalCore.dsglobal = null;
        ViewState["tblAppoinments"] = null;
        globalCore.result = OpCore.GetMarketerAppoinments(MarketerID , LeadID, out globalCore.dsglobal);

        if (globalCore.dsglobal != null)
        {
            ViewState["tblAppoinments"] = globalCore.dsglobal.Tables["tblAppoinments"];
            return globalCore.dsglobal.Tables["tblAppoinments"];
        }
        return new DataTable();
    }

    #endregion
    protected void Button1_Click(object sender, EventArgs e)
    {
        // Rebuilds the schedule with fixed literal values in place of the session user and the
        // query string lead id.
        ShowSchedule("sampleuser", "102465");            
    }



    protected string GetUserName(string UserId)
    {
        string UserName;
        globalCore.result = "";
        // The name arrives through the out parameter; the status string is stored in
        // globalCore.result and not read here.
        globalCore.result = UserCore.GetUserName(UserId, out UserName);
        return UserName;
    }


    private void ShowSchedule(string UserName, string LeadId)
    {
        //////////////////////////////////////////////////
        // Show Marketer schedule
        //////////////////////////////////////////////////

        ds = new DataSet("GenericDataProviderSample");
        //Prepare Resources
        DataTable tableResources = new DataTable("Resources");
        tableResources.Columns.Add("ID", typeof(Int32));
        tableResources.Columns.Add("ResourceName", typeof(String));
        tableResources.Columns.Add("ResourceDescription", typeof(String));
        tableResources.Columns.Add("EmailAddress", typeof(String));

        // The only resource, with ID 1, is named after the first argument, and every appointment's
        // ResourceKey "1" points to it.
        tableResources.Rows.Add(new Object[] { 1, UserName, "Resource", "unassigned@unassigned"});

        //Prepare Appointments        
        DataTable tableActivities = new DataTable("Appointments");
        tableActivities.Columns.Add("ID", typeof(Int32));
        tableActivities.Columns.Add("StartDateTimeUtc", typeof(DateTime));
        tableActivities.Columns.Add("Duration", typeof(Int32));
        tableActivities.Columns.Add("Subject", typeof(String));
        tableActivities.Columns.Add("AllDayEvent", typeof(Boolean));
        tableActivities.Columns.Add("Location", typeof(String));
        tableActivities.Columns.Add("ActivityDescription", typeof(String));
        tableActivities.Columns.Add("Status", typeof(Int32));
        tableActivities.Columns.Add("EnableReminders", typeof(Boolean));
        tableActivities.Columns.Add("ShowTimeAs", typeof(Int32));
        tableActivities.Columns.Add("Importance", typeof(Int32));
        tableActivities.Columns.Add("VarianceID", typeof(String));
        tableActivities.Columns.Add("RecurrencePattern", typeof(String));
        tableActivities.Columns.Add("RecurrenceID", typeof(Int32));
        tableActivities.Columns.Add("OriginalStartDateTimeUtc", typeof(DateTime));
        tableActivities.Columns.Add("ResourceKey", typeof(String));


        // The first argument also serves as the marketer id here, so the resource name and the
        // appointment owner are the same value.
        DataTable MarketerCurrAppoint = FillMarketerappoinments(LeadId, UserName);

        foreach (DataRow row in MarketerCurrAppoint.Rows)
        {
            //assign the date
            string date = Convert.ToDateTime(row["CallbackOn"]).ToShortDateString();
            string time = date + " " + row["TimeByLeadZone"].ToString().Trim();
            DateTime startDateTime = Convert.ToDateTime(time);

            // Every appointment is given a fixed length of 30 minutes (the duration is in seconds)
            // and takes the lead as its subject.
            tableActivities.Rows.Add(CreateAppointment(Convert.ToInt32(row["ID"].ToString()), startDateTime, 30 * 60, row["Lead"].ToString(), "",  "", false));
        }
        
        ds.Tables.Add(tableActivities);
        ds.Tables.Add(tableResources);

        // The dataset is kept in session because ActivityAdding reads it there to pick new keys;
        // a postback keeps the one there, with the activities added since.
        if (!IsPostBack || Session["ds"] == null) Session["ds"] = ds;

        // All three sources get the session dataset, the same one ActivityAdding reads to pick new
        // keys.
        WebScheduleGenericDataProvider1.ActivityDataSource = Session["ds"];
        WebScheduleGenericDataProvider1.ResourceDataSource = Session["ds"];
        WebScheduleGenericDataProvider1.VarianceDataSource = Session["ds"];

    }
}
