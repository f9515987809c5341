using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Xml.Serialization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Resources;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebSchedule
{
    /// <summary>
    /// An object that defines a set of client event handlers for a WebDateChooser Control.
    /// </summary>
    
    public class WebDateChooserClientSideEvents : Infragistics.WebUI.WebDropDown.ClientSideEvents
    {
        /// <summary>
        /// Assembly-qualified type name of the design-time editor, resolved by name so this
        /// assembly needs no compile-time reference to it; the version and key must match the
        /// deployed design assembly or the editor will not load.
        /// </summary>
        private const string ClientSideEventEditor = 
			"Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1" +
			", Version=13.1.20131.2271" +
			", Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";
		
		/// <summary>
		/// The owning control; every Calendar* property and the calendar half of view state go
		/// through it, so it must be set before any of them are used.
		/// </summary>
		private WebDateChooser dateChooser;


        /// <summary>
        /// Calendar handlers are not stored here but forwarded to the calendar's own event set, so
        /// they persist with that object's view state.
        /// </summary>
        private CalendarClientSideEvents CalendarEvents
        {
            get { return this.dateChooser.Calendar.ClientSideEvents; }
        }

        #region Constructor

        public WebDateChooserClientSideEvents( WebDateChooser dateChooser )
        {
            this.dateChooser = dateChooser;
        }

        #endregion //Constructor

        #region Event Hooks
        /// <summary>
        /// Gets or sets a client-side event handler 
        /// that will be attached to the WebDateChooser's InitializeDateChooser event.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        ///  A reference to the WebDateChooser object is passed as a parameter to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [ClientSideEventArguments("oDateChooser")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_InitializeDateChooser")]
        [NotifyParentProperty(true)]
        public string InitializeDateChooser
        {
            get
            {
				// An unset handler reads as an empty string, never null, so HasData can test
				// Length directly.
				object o = this.ViewState["InitializeDateChooser"];
				return o == null ? "" : (string)o;
            }

            set
            {
				this.ViewState["InitializeDateChooser"] = value;
            }
        }
	
        /// <summary>
        /// Gets or sets a client-side event handler that will be attached to the WebDateChooser.OnBlur event.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// This event is raised when the WebDateChooser loses focus.
        /// </p>
        /// <p class="body">
        /// A reference to the WebDateChooser object and the event object are passed in as parameters to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [ClientSideEventArguments("oDateChooser, dummy, oEvent")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_OnBlur")]
        [NotifyParentProperty(true)]
        public string OnBlur
        {
            get
            {
				object o = this.ViewState["OnBlur"];
				return o == null ? "" : (string)o;
            }

            set
            {
				this.ViewState["OnBlur"] = value;
            }
        }
	
        /// <summary>
        /// Gets or sets a client-side event handler 
        /// that will be attached to the WebDateChooser's InvalidDateEntered event.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A reference to the WebDateChooser object, an object containing useful information  
        /// for the error and a reference to the event object is passed as a parameters to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [ClientSideEventArguments("oDateChooser,oInvalidEventArgs,oEvent")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_InvalidDateEntered")]
        [NotifyParentProperty(true)]
        public string InvalidDateEntered
        {
            get
            {
				object o = this.ViewState["InvalidDateEntered"];
				return o == null ? "" : (string)o;
            }

            set
            {
				this.ViewState["InvalidDateEntered"] = value;
            }
        }

        /// <summary>
        /// Gets or sets client-side event handler 
        /// that will be attached to the Calendar.DateClicked event.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A reference to the WebDateChooser’s Calendar, the date for that the click event ocurred, a reference to the event object are passed as parameters to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [ClientSideEventArguments("oCalendar, oDate, oEvent")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_CalendarDateClicked")]
        [NotifyParentProperty(true)]
        public string CalendarDateClicked
        {
            get
            {
                // Reads and writes go straight to the calendar; nothing is kept in this object's
                // ViewState.
                return this.CalendarEvents.DateClicked;
            }
            set
            {
                this.CalendarEvents.DateClicked = value;
            }
        }

        /// <summary>
        /// Gets or sets a client-side event handler 
        /// that will be attached to the WebDateChooser.Calendar's MonthChanged event.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A reference to the WebDateChooser’s Calendar, the starting date of the Calendar's month, and a reference to the event object are passed as parameters to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_CalendarMonthChanged")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("oCalendar, oDate, oEvent")]
        public string CalendarMonthChanged
        {
            get
            {
                return this.CalendarEvents.MonthChanged;
            }
            set
            {
                this.CalendarEvents.MonthChanged = value;
            }
        }
        /// <summary>
        /// Gets or sets a client-side event handler that will be attached to the 
        /// WebDateChooser.Calendar's MonthChanging event.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A reference to the WebDateChooser’s Calendar, the starting date of the new  visible month,
        /// and a reference to the event object are passed as parameters to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_CalendarMonthChanging")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("oCalendar, oDate, oEvent")]
        public string CalendarMonthChanging
        {
            get
            {
                return this.CalendarEvents.MonthChanging;
            }
            set
            {
                this.CalendarEvents.MonthChanging = value;
            }
        }

        /// <summary>
        /// Gets or sets a client-side event handler 
        /// that will be attached to the WebDateChooser.Calendar's ValueChanged event.
        /// Occurs when a new value is set to the Calendar.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A reference to the WebDateChooser’s Calendar, the first day of the first visible
        /// week of the current displayed month, and a reference to the event object are passed 
        /// as parameters to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_CalendarValueChanged")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("oCalendar, oDate, oEvent")]
        public string CalendarValueChanged
        {
            get
            {
                return this.CalendarEvents.ValueChanged;
            }
            set
            {
                this.CalendarEvents.ValueChanged = value;
            }
        }

        /// <summary>
        /// Gets or sets a client-side event handler 
        /// that will be attached to the WebDateChooser.Calendar's ValueChanging event.
        /// Occurs when the value of the Calendar is changing.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A reference to the WebDateChooser’s Calendar, the first day of the first visible week of the current displayed month, and a reference to the event object are passed as parameters to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_CalendarValueChanging")]
        [NotifyParentProperty(true)]
        [ClientSideEventArguments("oCalendar, oDate, oEvent")]
        public string CalendarValueChanging
        {
            get
            {
                return this.CalendarEvents.ValueChanging;
            }
            set
            {
                this.CalendarEvents.ValueChanging = value;
            }
        }
	
        /// <summary>
        /// Gets or sets a client-side event handler  that will be attached to the 
        /// WebDateChooser.Calendar's RenderDay event.
        /// Occurs when a calendar day cell is rendered. This event will be
		/// invoked every time something in the Calendar was updated and a day was
		/// re-rendered.
        /// </summary>
        /// <remarks>
        /// <p class="body">
        /// A reference to the WebDateChooser’s Calendar, a day being rendered, and a reference to
        /// the event object are passed as parameters to the event handler.
        /// </p>
        /// </remarks>
        [Editor(ClientSideEventEditor, typeof(UITypeEditor))]
        [DefaultValue("")]
        [ClientSideEventArguments("oCalendar, oDay, oEvent")]
        [LocalizedDescription("LD_WebDateChooserClientSideEvents_P_CalendarRenderDay")]
        [NotifyParentProperty(true)]
        public string CalendarRenderDay
        {
            get
            {
                return this.CalendarEvents.RenderDay;
            }
            set
            {
                this.CalendarEvents.RenderDay = value;
            }
        }
        #endregion

        #region Methods
 
        public override string ToString()
		{
			string s = string.Empty;

			// Returns an empty string when no handler is set, so a property grid shows a blank
			// entry for the default state.
			if ( this.HasData() )
			{
				try 
				{ 
					// A missing resource leaves the empty string rather than throwing, so
					// displaying the object cannot fail on a missing localization resource.
					s = SR.GetString("ToString_HasData");
				}
				catch ( MissingManifestResourceException ) 
				{
				}
			}

			return s;
		}

        #endregion Methods

		internal bool HasData() 
		{
			// Short-circuits before any handler property is read when the base class reports that
			// no data can exist.
			if ( false == Infragistics.WebUI.WebDropDown.ClientSideEvents.IsDataPossible(this) )
				return false;

			// Only the drop-down's own handlers are checked; calendar handlers are reported by the
			// calendar's HasData and are saved separately.
			return this.AfterCloseUp.Length > 0 || 
				this.AfterDropDown.Length > 0 ||
				this.BeforeDropDown.Length > 0 ||
				this.EditKeyDown.Length > 0 ||
				this.EditKeyUp.Length > 0 ||
				this.InitializeDateChooser.Length > 0 ||
				this.InvalidDateEntered.Length > 0 ||
				this.OnBlur.Length > 0 ||
				this.TextChanged.Length > 0 ||
				this.ValueChanged.Length > 0;
		}

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void LoadViewState(object savedState)
        {
			// State is expected as the two-element array from SaveViewState; any other shape,
			// including null, is ignored and nothing is restored.
			if ( savedState is object[] )
			{
				object[] arr = (object[])savedState;
				if(arr.Length > 0)
				{
					// Element 0 holds the base handlers and is restored first; element 1 may be
					// null when the calendar had nothing to save.
					base.LoadViewState(arr[0]);
					if ( arr.Length > 1 )
					{
						//calendar is kept on separate array element
                        ((IStateManager)this.CalendarEvents).LoadViewState( arr[1] );
					}
				}
			}
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override object SaveViewState()
        {
			// Layout is fixed: [0] this object's state, [1] calendar state or null. LoadViewState
			// depends on this order.
			object[] arr = new object[2];

			arr[0] = base.SaveViewState();

			//only save calendar state if it has data
			arr[1] = (this.dateChooser != null && 
				this.dateChooser.calendar != null && 
				this.dateChooser.calendar.ClientSideEvents.HasData() ) ? 
				((IStateManager)this.CalendarEvents).SaveViewState() : null;

			return arr;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void TrackViewState()
        {
			// Calendar tracking is started only when the calendar already has handlers, matching
			// the condition used when saving.
			base.TrackViewState();
			//track calendar changes only if it has data
			if ( this.dateChooser != null && 
				this.dateChooser.calendar != null && 
				this.dateChooser.calendar.ClientSideEvents.HasData() )
			{
                ((IStateManager)this.CalendarEvents).TrackViewState();
			}
        }
    }
}
