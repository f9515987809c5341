// Stand-in for the vendor's calendar, date chooser and drop-down client events.
using System.Web.UI;
using System.Web.UI.WebControls;
using Infragistics.WebUI.WebControls;

namespace Infragistics.WebUI.WebSchedule
{
	public class WebCalendar : SmartWebControl
	{
		CalendarAutoPostBack autoPostBack;

		internal StateBag GetBag() { return ViewState; }

		public CalendarAutoPostBack AutoPostBack { get { return autoPostBack ?? (autoPostBack = new CalendarAutoPostBack(this)); } }

		public CalendarClientSideEvents ClientSideEvents
		{
			get
			{
				CalendarClientSideEvents events = (CalendarClientSideEvents)GetSubObject("ClientSideEvents");
				if (events == null) SetSubObject("ClientSideEvents", events = new CalendarClientSideEvents(IsTrackingViewState));
				return events;
			}
		}

		protected override IStateManager CreateSubObject(string id) { return id == "ClientSideEvents" ? ClientSideEvents : null; }
	}

	/// <summary>
	/// Renders only the base control's empty tag here, with no date field or drop-down, and its
	/// Calendar is never added to the page; the vendor chooser shows an editable date with a
	/// drop-down calendar.
	/// </summary>
	public class WebDateChooser : WebControl
	{
		internal WebCalendar calendar;

		public WebCalendar Calendar { get { return calendar ?? (calendar = new WebCalendar()); } }
	}
}

namespace Infragistics.WebUI.WebDropDown
{
	public class ClientSideEvents : IStateManager
	{
		StateBag viewState;

		protected StateBag ViewState
		{
			get
			{
				if (viewState == null)
				{
					viewState = new StateBag();
					if (IsTrackingViewState) ((IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}

		public bool IsTrackingViewState { get; private set; }

		string Get(string key) { return ViewState[key] as string ?? string.Empty; }

		public string AfterCloseUp { get { return Get("AfterCloseUp"); } set { ViewState["AfterCloseUp"] = value; } }
		public string AfterDropDown { get { return Get("AfterDropDown"); } set { ViewState["AfterDropDown"] = value; } }
		public string BeforeDropDown { get { return Get("BeforeDropDown"); } set { ViewState["BeforeDropDown"] = value; } }
		public string EditKeyDown { get { return Get("EditKeyDown"); } set { ViewState["EditKeyDown"] = value; } }
		public string EditKeyUp { get { return Get("EditKeyUp"); } set { ViewState["EditKeyUp"] = value; } }
		public string TextChanged { get { return Get("TextChanged"); } set { ViewState["TextChanged"] = value; } }
		public string ValueChanged { get { return Get("ValueChanged"); } set { ViewState["ValueChanged"] = value; } }

		public static bool IsDataPossible(ClientSideEvents events) { return events != null && events.viewState != null && events.viewState.Count > 0; }

		public virtual void LoadViewState(object savedState) { ((IStateManager)ViewState).LoadViewState(savedState); }

		public virtual object SaveViewState() { return viewState == null ? null : ((IStateManager)viewState).SaveViewState(); }

		public virtual void TrackViewState()
		{
			IsTrackingViewState = true;
			if (viewState != null) ((IStateManager)viewState).TrackViewState();
		}
	}
}
