// Stand-in for the vendor's schedule data bindings and data providers (generic DataSet provider, database provider base).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebSchedule;

namespace Infragistics.WebUI.Data
{
	// Marks a binding property whose value names the column that holds the data object's member Name.
	[AttributeUsage(AttributeTargets.Property)]
	public sealed class WebScheduleDataBindingAttribute : Attribute
	{
		public WebScheduleDataBindingAttribute(Type objectType, string name, Type dataType) { Name = name; }

		public string Name { get; private set; }
	}

	public abstract class ScheduleDataBinding
	{
		readonly Dictionary<string, string> values = new Dictionary<string, string>();

		protected ScheduleDataBinding() { }

		protected string GetValue(string id, string defaultValue)
		{
			string value;
			return values.TryGetValue(id, out value) ? value : defaultValue;
		}

		protected void SetValue(string id, string value) { values[id] = value; }

		// The table of the data source (a DataSet) that holds the rows; the first table when empty.
		public string DataMember { get { return GetValue("DataMember", string.Empty); } set { SetValue("DataMember", value); } }

		[Browsable(false)]
		public WebScheduleInfo WebScheduleInfo { get; set; }

		public abstract string DataKeyMember { get; set; }
		protected abstract bool ShouldSerializeDataKeyMember();
		public abstract void ResetDataKeyMember();
		protected internal abstract object CreateInstance();
		protected internal abstract void SetDataKeyProperty(object instance, object[] keyValue);
		protected internal abstract Type UnderlyingType { get; }

		protected virtual bool ShouldSerialize() { return ShouldSerializeDataKeyMember() || DataMember.Length > 0; }

		internal DataTable GetTable(object dataSource)
		{
			DataSet ds = dataSource as DataSet;
			if (ds == null) return dataSource as DataTable;
			return DataMember.Length > 0 ? ds.Tables[DataMember] : ds.Tables.Count > 0 ? ds.Tables[0] : null;
		}

		// Member name -> column name, for each bound member but the key.
		internal Dictionary<string, string> GetColumns()
		{
			Dictionary<string, string> columns = new Dictionary<string, string>();
			foreach (PropertyInfo p in GetType().GetProperties())
			{
				WebScheduleDataBindingAttribute a = (WebScheduleDataBindingAttribute)Attribute.GetCustomAttribute(p, typeof(WebScheduleDataBindingAttribute));
				if (a != null && p.Name != "DataKeyMember") columns[a.Name] = (string)p.GetValue(this, null);
			}
			return columns;
		}
	}

	public class VarianceBinding : AppointmentBinding
	{
		protected internal VarianceBinding() { }
	}

	// Reads the activities of its WebScheduleInfo from ActivityDataSource and writes added ones back to it.
	[ParseChildren(true), PersistChildren(false)]
	public class WebScheduleGenericDataProvider : Control
	{
		readonly AppointmentBinding appointmentBinding = new AppointmentBinding();
		readonly ResourceBinding resourceBinding = new ResourceBinding();
		readonly VarianceBinding varianceBinding = new VarianceBinding();

		public WebScheduleGenericDataProvider() { }

		public object ActivityDataSource { get; set; }
		public object ResourceDataSource { get; set; }
		public object VarianceDataSource { get; set; }
		public string WebScheduleInfoID { get; set; }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public AppointmentBinding AppointmentBinding { get { return appointmentBinding; } }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public ResourceBinding ResourceBinding { get { return resourceBinding; } }

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public VarianceBinding VarianceBinding { get { return varianceBinding; } }

		internal ArrayList GetActivities(WebScheduleInfo info)
		{
			appointmentBinding.WebScheduleInfo = info;
			return Read(appointmentBinding, ActivityDataSource);
		}

		internal ArrayList GetResources() { return Read(resourceBinding, ResourceDataSource); }

		// One data object per row of the binding's table: its key from DataKeyMember, its values from the other *Member columns.
		static ArrayList Read(ScheduleDataBinding binding, object dataSource)
		{
			ArrayList list = new ArrayList();
			DataTable table = binding.GetTable(dataSource);
			if (table == null) return list;
			Dictionary<string, string> columns = binding.GetColumns();
			foreach (DataRow row in table.Rows)
			{
				WebDataObject o = (WebDataObject)binding.CreateInstance();
				if (table.Columns.Contains(binding.DataKeyMember))
					binding.SetDataKeyProperty(o, new object[] { row[binding.DataKeyMember] });
				foreach (KeyValuePair<string, string> c in columns)
					if (table.Columns.Contains(c.Value) && !row.IsNull(c.Value)) o.Values[c.Key] = row[c.Value];
				list.Add(o);
			}
			return list;
		}

		// A variance goes to VarianceDataSource through VarianceBinding, any other activity through AppointmentBinding.
		internal void AddActivity(Activity activity)
		{
			bool variance = activity is AppointmentVariance;
			AppointmentBinding binding = variance ? varianceBinding : appointmentBinding;
			DataTable table = binding.GetTable(variance ? VarianceDataSource : ActivityDataSource);
			if (table == null) return;
			DataRow row = table.NewRow();
			if (table.Columns.Contains(binding.DataKeyMember)) row[binding.DataKeyMember] = activity.DataKey ?? DBNull.Value;
			foreach (KeyValuePair<string, string> c in binding.GetColumns())
				if (table.Columns.Contains(c.Value) && activity.Values.ContainsKey(c.Key)) row[c.Value] = activity.Values[c.Key];
			table.Rows.Add(row);
		}
	}

	/// <summary>
	/// This stub only builds a connection from ConnectionString and never opens it or reads or
	/// writes any table, while the vendor's database providers load and save schedule data through
	/// such a connection.
	/// </summary>
	public abstract class WebScheduleDbProvider : Control
	{
		protected const int SCHEMAVERSION = 1;
		protected bool _shouldUseStoredProcs;
		IDbConnection connection;

		protected WebScheduleDbProvider() { _shouldUseStoredProcs = UseStoredProcedureDefault; }

		protected abstract string ConnectionStringDefault { get; }
		protected virtual bool UseStoredProcedureDefault { get { return false; } }
		protected abstract IDbConnection CreateConnection(string connectionStr);
		protected virtual bool FilterDataSource(DataSourceControl source) { return true; }
		protected abstract string GetTimestampFunction();

		public string ConnectionString
		{
			get { return (string)ViewState["ConnectionString"] ?? ConnectionStringDefault; }
			set { ViewState["ConnectionString"] = value; }
		}

		// Created from ConnectionString on first use; not opened.
		public IDbConnection Connection { get { return connection ?? (connection = CreateConnection(ConnectionString)); } }
	}

	public class DataProviderErrorEventArgs : EventArgs
	{
		public DataProviderErrorEventArgs(ErrorCondition condition, Exception exception) { Condition = condition; Exception = exception; }

		public ErrorCondition Condition { get; private set; }
		public Exception Exception { get; private set; }
	}

	public class InitializeActivityEventArgs : EventArgs
	{
		public InitializeActivityEventArgs(Activity activity) { Activity = activity; }

		public Activity Activity { get; private set; }
	}

	public class InitializeRecurrenceEventArgs : EventArgs
	{
		public InitializeRecurrenceEventArgs(Activity activity) { Activity = activity; }

		public Activity Activity { get; private set; }
	}

	public class InitializeResourceEventArgs : EventArgs
	{
		public InitializeResourceEventArgs(Resource resource) { Resource = resource; }

		public Resource Resource { get; private set; }
	}
}
