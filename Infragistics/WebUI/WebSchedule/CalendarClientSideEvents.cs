using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Security.Permissions;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebSchedule
{
	#region CalendarClientSideEvents

	/// <summary>
	/// Used to set client side javascript handles for various events on the Calendar.
	/// </summary>
	public class CalendarClientSideEvents : IStateManager
	{
		/// <summary>
		/// These single-letter strings are the keys of the handlers in the saved view state. Each
		/// key must stay distinct and unchanged, or state saved earlier will load into the wrong
		/// handler or be lost.
		/// </summary>
		internal const string InitializeCalendarID = "A";
		internal const string DateClickedID = "B";
		internal const string MonthChangedID = "C";
		internal const string MonthChangingID = "D";
		internal const string ValueChangedID = "E";
		internal const string ValueChangingID = "F";
        internal const string RenderDayID = "G";

		/// <summary>
		/// The design-time editor type is named by a string, so it is resolved only when a designer
		/// loads it and this assembly needs no compile-time reference to the design assembly.
		/// </summary>
		private const string ClientSideEventEditor = "Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Default consturctor.
		/// </summary>
		public CalendarClientSideEvents() { }

		/// <summary>
		/// Passing true starts tracking at once, so values set right after construction are marked
		/// dirty and saved with the page.
		/// </summary>
		internal CalendarClientSideEvents(bool isTrack)
		{
			if(isTrack)
				((IStateManager) this).TrackViewState();
		}
		
        /// <summary>
        /// The client side event to fire when the Calendar is initialized.
		/// </summary>
		/// <remarks>
		/// <para>A function reference is automatically passed to this event handler that represents the client side calendar object.</para>
		/// </remarks>
		/// <version>2.00</version>
		[LocalizedDescription("LD_CalendarClientSideEvents_InitializeCalendar")]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty(true)]	
		[ClientSideEventArguments("oCalendar")]
		public string InitializeCalendar
		{
			get 
			{
				// Any stored value that is not a string, including a missing key, reads as an
				// empty string. The getter therefore never returns null, and HasData and Copy rely
				// on that when they test Length.
				object obj = ViewState[InitializeCalendarID];
				return (obj is string) ? (string)obj : string.Empty;
			}
			set { ViewState[InitializeCalendarID] = value; }
		}

		/// <summary>
		/// The client side event to fire when the a date is clicked on the Calendar.
		/// </summary>
		/// <remarks>
		/// <para>A function reference is automatically passed to this event handler that represents the client side calendar object, the date and the event object.</para>
		/// </remarks>
		/// <version>2.00</version>
		[LocalizedDescription("LD_CalendarClientSideEvents_DateClicked")]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		public string DateClicked
		{
			get 
			{
				object obj = ViewState[DateClickedID];
				return (obj is string) ? (string)obj : string.Empty;
			}
			set { ViewState[DateClickedID] = value; }
		}

		/// <summary>
		/// The client side event to fire when the the visible month has changed on the Calendar.
		/// </summary>
		/// <remarks>
		/// <para>A function reference is automatically passed to this event handler that represents the client side calendar object, the new date, and the event object.</para>
		/// </remarks>
		/// <version>2.00</version>
		[LocalizedDescription("LD_CalendarClientSideEvents_MonthChanged")]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		public string MonthChanged
		{
			get 
			{
				object obj = ViewState[MonthChangedID];
				return (obj is string) ? (string)obj : string.Empty;
			}
			set { ViewState[MonthChangedID] = value; }
		}

		/// <summary>
		/// The client side event to fire when the the visible month is about to change on the Calendar.
		/// </summary>
		/// <remarks>
		/// <para>A function reference is automatically passed to this event handler that represents the client side calendar object, the new date, and the event object.</para>
		/// <para>If the <b>cancel</b> property of the event object is set to <b>true</b> the month will not change.</para>
		/// </remarks>
		/// <version>2.00</version>
		[LocalizedDescription("LD_CalendarClientSideEvents_MonthChanging")]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		public string MonthChanging
		{
			get 
			{
				object obj = ViewState[MonthChangingID];
				return (obj is string) ? (string)obj : string.Empty;
			}
			set { ViewState[MonthChangingID] = value; }
		}

		/// <summary>
		/// The client side event to fire when the the selected date has changed on the Calendar.
		/// </summary>
		/// <remarks>
		/// <para>A function reference is automatically passed to this event handler that represents the client side calendar object, the new date, and the event object.</para>
		/// </remarks>
		/// <version>2.00</version>
		[LocalizedDescription("LD_CalendarClientSideEvents_ValueChanged")]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		public string ValueChanged
		{
			get 
			{
				object obj = ViewState[ValueChangedID];
				return (obj is string) ? (string)obj : string.Empty;
			}
			set { ViewState[ValueChangedID] = value; }
		}

		/// <summary>
		/// The client side event to fire when the the selected date is about to change on the Calendar.
		/// </summary>
		/// <remarks>
		/// <para>A function reference is automatically passed to this event handler that represents the client side calendar object, the new date, and the event object.</para>
		/// <para>If the <b>cancel</b> property of the event object is set to <b>true</b> the selected date will not change.</para>
		/// </remarks>
		/// <version>2.00</version>
		[LocalizedDescription("LD_CalendarClientSideEvents_ValueChanging")]
		[DefaultValue("")]
		[Editor(ClientSideEventEditor, typeof(UITypeEditor))]
		[NotifyParentProperty(true)]
		[ClientSideEventArguments("oCalendar, oDate, oEvent")]
		public string ValueChanging
		{
			get 
			{
				object obj = ViewState[ValueChangingID];
				return (obj is string) ? (string)obj : string.Empty;
			}
			set { ViewState[ValueChangingID] = value; }
		}

        /// <summary>
        /// The client side event to fire when a day is rendered on the Calendar.
        /// </summary>
        /// <remarks>
        /// <para>A function reference is automatically passed to this event handler that represents the client side calendar object, the day object, and the event object.</para>
        /// </remarks>
        /// <version>9.1</version>
        [LocalizedDescription("LD_CalendarClientSideEvents_RenderDay")]
        [DefaultValue("")]
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("oCalendar, oDay, oEvent")]
        public string RenderDay
        {
            get
            {
                object obj = ViewState[RenderDayID];
                return (obj is string) ? (string)obj : string.Empty;
            }
            set { ViewState[RenderDayID] = value; }
        }

		#region Object Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			string defaultString = string.Empty;

			// A text is returned only when at least one handler is set; otherwise the result is an
			// empty string.
			if(HasData())
			{
				try
				{
					// If the resource is missing, the exception is swallowed and the result stays
					// empty, so ToString never throws here.
					defaultString = SR.GetString("ToString_HasData");
				}
				catch(System.Resources.MissingManifestResourceException) {}
			}

			return defaultString;
		}

		/// <summary>
		/// This method clears any current properties by name.
		/// </summary>
		/// <remarks>
		/// <para class="body">This method can be used to clear properties and revert their values to
		/// their defaults.</para>
		/// </remarks>
		public void Reset()
		{
			// Clearing removes every handler key, so each getter then returns an empty string.
			// Tracking state is left unchanged.
			if (null != viewState)
				viewState.Clear();
		}

		#endregion //Object Methods

		#region Methods

		// <summary>
		// Determines whether any instance property has changed from the default value.
		// </summary>
		internal bool HasData()
		{
			// Returns early when the bag is missing or empty, so the getters below are not used to
			// create a bag.
			if(!IsDataPossible(this))
				return false;

			return 
				(this.InitializeCalendar.Length > 0		||
				this.DateClicked.Length > 0				||
				this.MonthChanged.Length > 0			||
				this.MonthChanging.Length > 0			||
				this.ValueChanged.Length > 0			||
				this.ValueChanging.Length > 0 			||
                this.RenderDay.Length > 0); 
		}

		/// <summary>
		/// Copy a sources properties into this instance.
		/// </summary>
		/// <param name="evts">The source to copy</param>
		public void Copy(CalendarClientSideEvents evts)
		{
			// A source that is null or has an empty bag is ignored, so copying from it leaves
			// every handler on this instance as it was.
			if(!IsDataPossible(evts))
				return;
			
			// Only non-empty source handlers are copied, so Copy merges into this instance and
			// never clears a handler the target already has.
			string str = evts.InitializeCalendar;
			if(str.Length > 0)
				InitializeCalendar = str;

			str = evts.DateClicked;
			if(str.Length > 0)
				DateClicked = str;

			str = evts.MonthChanged;
			if(str.Length > 0)
				MonthChanged = str;

			str = evts.MonthChanging;
			if(str.Length > 0)
				MonthChanging = str;

			str = evts.ValueChanged;
			if(str.Length > 0)
				ValueChanged = str;

			str = evts.ValueChanging;
			if(str.Length > 0)
				ValueChanging = str;

            str = evts.RenderDay;
            if (str.Length > 0)
                RenderDay = str;
		}

		internal static bool IsDataPossible(CalendarClientSideEvents evts)
		{
			// Data is possible only when a bag exists and holds at least one entry; an instance
			// whose bag was never created, or was cleared by Reset, counts as empty without
			// reading any property.
			return null != evts && null != evts.viewState && 0 < evts.viewState.Count;
		} 
		#endregion //Methods
		
		#region Properties

		#region Private Properties

		internal StateBag ViewState
		{
			get
			{
				if (null == viewState)
				{
					// The bag is created on first use, so an instance that is only read never
					// allocates one. If tracking started before the bag existed, the new bag
					// starts tracking here, so values set after that are still saved.
					viewState = new StateBag(false);
							
					if(this.isTrackingViewState)
						((IStateManager)viewState).TrackViewState();
				}

				return viewState;
			}
		} 

		#endregion //Private Properties

        #endregion //Properties

        #region Variables

        internal bool isTrackingViewState;
        internal System.Web.UI.StateBag viewState;

        #endregion //Variables


       #region IStateManager Interface Implementation

        #region Methods

        bool IStateManager.IsTrackingViewState
        {
            get
            {
                return this.isTrackingViewState;
            }
        }

 
        void IStateManager.LoadViewState(object savedState)
        {
			((IStateManager) ViewState).LoadViewState(savedState);
        }

        object IStateManager.SaveViewState()
        {
			// Returns null when no bag was ever created, so an untouched instance adds nothing to
			// the page state.
			if (null != viewState)
				return ((IStateManager) viewState).SaveViewState();
							
			return null;
        }


        void IStateManager.TrackViewState()
        {
			// A second call does nothing, so the bag's TrackViewState runs at most once through
			// this path.
			if (this.isTrackingViewState)
				return;

			this.isTrackingViewState = true;
				
			// With no bag yet, only the flag is set; the ViewState getter starts tracking on the
			// bag when it creates it.
			if (null != viewState)
				((IStateManager) viewState).TrackViewState();
        }

        #endregion
       #endregion
    }
	#endregion //CalendarClientSideEvents
}
