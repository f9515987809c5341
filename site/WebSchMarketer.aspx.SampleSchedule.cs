/*
 * Builds an in-memory DataSet with an Appointments table and a Resources table. It fills
 * Appointments from the callback rows returned by FillCloserappoinments, plus one fixed entry at
 * nine this morning. It stores the DataSet in the ds field and in Session["ds"], then points the
 * schedule provider's activity, resource and variance sources at that same object.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class WebSchMarketer : System.Web.UI.Page
{
	protected Infragistics.WebUI.WebSchedule.WebScheduleInfo WebScheduleInfo1;
	protected Infragistics.WebUI.Data.WebScheduleGenericDataProvider WebScheduleGenericDataProvider1;
	protected Infragistics.WebUI.Data.WebScheduleGenericDataProvider WebScheduleGenericDataProvider2;
	protected System.Web.UI.WebControls.Button Button1;
	protected Infragistics.WebUI.WebSchedule.WebMonthView WebMonthView1;
	protected System.Web.UI.HtmlControls.HtmlForm form1;

	private void ShowSchedule()
	{
			 ds = new DataSet("GenericDataProviderSample");

		// Create the appointments table
		DataTable tableActivities = new DataTable("Appointments");
		tableActivities.Columns.Add("ID", typeof(Int32));
		tableActivities.Columns.Add("StartDateTimeUtc", typeof(DateTime));
		tableActivities.Columns.Add("Duration", typeof(Int32));
		tableActivities.Columns.Add("Subject", typeof(string));
		tableActivities.Columns.Add("AllDayEvent", typeof(bool));
		tableActivities.Columns.Add("Location", typeof(string));
		tableActivities.Columns.Add("ActivityDescription", typeof(string));
		tableActivities.Columns.Add("Status", typeof(Int32));
		tableActivities.Columns.Add("EnableReminders", typeof(bool));
		tableActivities.Columns.Add("ShowTimeAs", typeof(Int32));
		tableActivities.Columns.Add("Importance", typeof(Int32));
		tableActivities.Columns.Add("VarianceID", typeof(string));		
		tableActivities.Columns.Add("RecurrencePattern", typeof(string)); //This column contains XML for a calendar recurrence
		// The following columns are required if the RecurrencePattern column has data
		tableActivities.Columns.Add("RecurrenceID", typeof(Int32));
		tableActivities.Columns.Add("OriginalStartDateTimeUtc", typeof(DateTime));
		tableActivities.Columns.Add("ResourceKey", typeof(string));

		DataTable CloserCurrAppoint = new DataTable();
		// Called with fixed literal arguments. The loop below expects each returned row to have
		// CallbackOn, TimeByLeadZone, ID and Lead columns.
		CloserCurrAppoint = FillCloserappoinments("102465", "demo_closer");
		foreach (DataRow r in CloserCurrAppoint.Rows)
		{
			// Only the date part of CallbackOn is kept and joined to the trimmed TimeByLeadZone
			// text, so a callback day with the time "10:30 AM" becomes that day at 10:30. The
			// round trip through strings uses the current culture, and a null CallbackOn or text
			// that will not parse throws.
			DateTime dt = Convert.ToDateTime(r["CallbackOn"]);
			string strCallbackDate = dt.ToShortDateString();
			string strCallbackDateTime = strCallbackDate + " " + r["TimeByLeadZone"].ToString().Trim();
			DateTime dtCallback = Convert.ToDateTime(strCallbackDateTime);
			// Each callback becomes an entry with duration 30 * 60 = 1800, half the 60 * 60 of the
			// fixed entry below, and the Lead text as its subject. ID goes through ToString and
			// ToInt32, which throws on non-numeric text.
			tableActivities.Rows.Add(CreateAppointment(Convert.ToInt32(r["ID"].ToString()), dtCallback, 30 * 60, r["Lead"].ToString(), "", "", false));
		}
		// Add appointments to the table
		// row to be displayed in the month view
		tableActivities.Rows.Add(CreateAppointment(1,DateTime.Today.AddHours(9), 60 * 60, "Sales Expo", "NYC", "Description", false));

		DataTable tableResources;
		tableResources = new DataTable("Resources");
		tableResources.Columns.Add("ID", typeof(Int32));
		tableResources.Columns.Add("ResourceName", typeof(string));
		tableResources.Columns.Add("ResourceDescription", typeof(string));
		tableResources.Columns.Add("EmailAddress", typeof(string));

		// Add resources to the table
		tableResources.Rows.Add(new object[] { 1, "demo_closer", "Demo Resource", "unassigned@unassigned" });
		ds.Tables.Add(tableActivities);
		ds.Tables.Add(tableResources);
		// Session holds a reference to ds, so the provider properties set next receive the same
		// DataSet object.
		Session["ds"] = ds;

		WebScheduleGenericDataProvider1.ActivityDataSource = Session["ds"];
		WebScheduleGenericDataProvider1.ResourceDataSource = Session["ds"];
		WebScheduleGenericDataProvider1.VarianceDataSource= Session["ds"];
	}


}
