// Stand-in for the vendor's schedule info control, its activities, resources and activity events.
using System;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using Infragistics.WebUI.Data;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebControls;

namespace Infragistics.WebUI.WebSchedule
{
	public delegate void CancelableActivityEventHandler(object sender, CancelableActivityEventArgs e);

	public delegate void ActivityEventHandler(object sender, ActivityEventArgs e);

	public class ActivityEventArgs : EventArgs
	{
		public ActivityEventArgs(Activity activity) { Activity = activity; }

		public Activity Activity { get; private set; }
	}

	public class CancelableActivityEventArgs : CancelEventArgs
	{
		public CancelableActivityEventArgs(Activity activity) { Activity = activity; }

		public Activity Activity { get; private set; }
	}

	public class Activity : WebDataObject
	{
		public Activity(WebScheduleInfo info) { }

		public DateTime StartDateTimeUtc
		{
			get { object o = Values["StartDateTimeUtc"]; return o is DateTime ? DateTime.SpecifyKind((DateTime)o, DateTimeKind.Utc) : DateTime.MinValue; }
			set { Values["StartDateTimeUtc"] = value; }
		}
	}

	public class Appointment : Activity
	{
		public Appointment(WebScheduleInfo info) : base(info) { }

		public string Subject { get { return Values["Subject"] as string ?? string.Empty; } set { Values["Subject"] = value; } }
	}

	// An occurrence of a recurring appointment that was changed; adding one raises VarianceAdding.
	public class AppointmentVariance : Appointment
	{
		public AppointmentVariance(WebScheduleInfo info) : base(info) { }
	}

	public class Resource : WebDataObject
	{
		public string Name { get { return Values["Name"] as string ?? string.Empty; } }
	}

	public class ResourcePreference : WebObjectBase
	{
		public ResourcePreference(WebScheduleInfo info) { }
	}

	// Holds the activities that the data provider naming it (WebScheduleInfoID) reads, and adds new ones through it.
	[ParseChildren(true), PersistChildren(false)]
	public class WebScheduleInfo : SmartWebControl
	{
		ArrayList activities, resources;

		public event CancelableActivityEventHandler ActivityAdding;
		public event CancelableActivityEventHandler VarianceAdding;
		public event ActivityEventHandler ActivityAdded;

		// The day whose month is shown; today when not set.
		public DateTime ActiveDay
		{
			get { return (DateTime)GetValue("ActiveDay", DateTime.Today); }
			set { SetValue("ActiveDay", value.Date); }
		}

		[PersistenceMode(PersistenceMode.InnerProperty)]
		public WebScheduleInfoClientEvents ClientEvents
		{
			get
			{
				WebScheduleInfoClientEvents events = (WebScheduleInfoClientEvents)GetSubObject("ClientEvents");
				if (events == null) SetSubObject("ClientEvents", events = new WebScheduleInfoClientEvents(this, IsTrackingViewState));
				return events;
			}
		}

		protected override IStateManager CreateSubObject(string id) { return id == "ClientEvents" ? ClientEvents : null; }

		// This stand-in has no server-side active day events, so none can be registered.
		internal bool ActiveDayEventsRegistered() { return false; }

		WebScheduleGenericDataProvider Provider
		{
			get { return (WebScheduleGenericDataProvider)Find(this, c => c is WebScheduleGenericDataProvider && ((WebScheduleGenericDataProvider)c).WebScheduleInfoID == ID); }
		}

		public IList Activities
		{
			get
			{
				if (activities == null)
				{
					WebScheduleGenericDataProvider provider = Provider;
					activities = provider == null ? new ArrayList() : provider.GetActivities(this);
				}
				return activities;
			}
		}

		internal IList Resources
		{
			get
			{
				if (resources == null)
				{
					WebScheduleGenericDataProvider provider = Provider;
					resources = provider == null ? new ArrayList() : provider.GetResources();
				}
				return resources;
			}
		}

		public void AddActivity(Activity activity)
		{
			CancelableActivityEventArgs e = new CancelableActivityEventArgs(activity);
			CancelableActivityEventHandler adding = activity is AppointmentVariance ? VarianceAdding : ActivityAdding;
			if (adding != null) adding(this, e);
			if (e.Cancel) return;
			IList list = Activities;
			WebScheduleGenericDataProvider provider = Provider;
			if (provider != null) provider.AddActivity(activity);
			list.Add(activity);
			if (ActivityAdded != null) ActivityAdded(this, new ActivityEventArgs(activity));
		}

		// Depth-first search of the whole control tree that holds the given control; children not yet created are not forced.
		internal static Control Find(Control from, Predicate<Control> match)
		{
			while (from.Parent != null) from = from.Parent;
			return Search(from, match);
		}

		static Control Search(Control c, Predicate<Control> match)
		{
			if (match(c)) return c;
			if (!c.HasControls()) return null;
			foreach (Control child in c.Controls)
			{
				Control found = Search(child, match);
				if (found != null) return found;
			}
			return null;
		}
	}
}

namespace Infragistics.WebUI.WebSchedule.Common
{
	public enum ActivityStatus { Confirmed = 1 }

	public enum ActivityShowTimeAs { Busy = 1 }

	public enum ActivityImportance { Medium = 1 }
}
