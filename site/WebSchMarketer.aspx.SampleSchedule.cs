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
		DataTable table1 = new DataTable("Appointments");
		table1.Columns.Add("ID", typeof(Int32));
		table1.Columns.Add("StartDateTimeUtc", typeof(DateTime));
		table1.Columns.Add("Duration", typeof(Int32));
		table1.Columns.Add("Subject", typeof(string));
		table1.Columns.Add("AllDayEvent", typeof(bool));
		table1.Columns.Add("Location", typeof(string));
		table1.Columns.Add("ActivityDescription", typeof(string));
		table1.Columns.Add("Status", typeof(Int32));
		table1.Columns.Add("EnableReminders", typeof(bool));
		table1.Columns.Add("ShowTimeAs", typeof(Int32));
		table1.Columns.Add("Importance", typeof(Int32));
		table1.Columns.Add("VarianceID", typeof(string));		
		table1.Columns.Add("RecurrencePattern", typeof(string)); //This column contains XML for a calendar recurrence
		// The following columns are required if the RecurrencePattern column has data
		table1.Columns.Add("RecurrenceID", typeof(Int32));
		table1.Columns.Add("OriginalStartDateTimeUtc", typeof(DateTime));
		table1.Columns.Add("ResourceKey", typeof(string));

		DataTable tbla = new DataTable();
		// The lead and closer IDs are fixed, so every click loads the same closer's callbacks.
		tbla = FillCloserappoinments("102465", "demo_closer");
		foreach (DataRow r in tbla.Rows)
		{
			DateTime dt = Convert.ToDateTime(r["CallbackOn"]);
			string strcb = dt.ToShortDateString();
			// Joins the callback's date part with the lead-zone time text. For example, 3/14/2016
			// plus "2:30 PM" gives "3/14/2016 2:30 PM". Both the formatting and the parsing use
			// the current culture. If the time text is empty or not a valid time,
			// Convert.ToDateTime throws.
			string strct = strcb + " " + r["TimeByLeadZone"].ToString().Trim();
			DateTime dtnewtime = Convert.ToDateTime(strct);
			table1.Rows.Add(CreateAppointment(Convert.ToInt32(r["ID"].ToString()), dtnewtime, 30 * 60, r["Lead"].ToString(), "", "", false));
		}
		// Add appointments to the table
		// row to be displayed in the month view
		table1.Rows.Add(CreateAppointment(1,DateTime.Today.AddHours(9), 60 * 60, "Sales Expo", "NYC", "Description", false));

		DataTable table2;
		table2 = new DataTable("Resources");
		table2.Columns.Add("ID", typeof(Int32));
		table2.Columns.Add("ResourceName", typeof(string));
		table2.Columns.Add("ResourceDescription", typeof(string));
		table2.Columns.Add("EmailAddress", typeof(string));

		// Add resources to the table
		table2.Rows.Add(new object[] { 1, "demo_closer", "Demo Resource", "unassigned@unassigned" });
		ds.Tables.Add(table1);
		ds.Tables.Add(table2);
		Session["ds"] = ds;

		// Activities, resources and variances all come from the one session DataSet.
		// ActivityAdding reads the same Session["ds"].
		WebScheduleGenericDataProvider1.ActivityDataSource = Session["ds"];
		WebScheduleGenericDataProvider1.ResourceDataSource = Session["ds"];
		WebScheduleGenericDataProvider1.VarianceDataSource= Session["ds"];
	}


}
