using System.Web.UI;
using System.ComponentModel;

namespace Infragistics.WebUI.WebSchedule
{
	/// <summary>
	/// AutoPostBack holds information about what action in the editor 
	/// will lead to an AutoPostBack. 
	/// </summary>
	public class WebDateChooserAutoPostBack : System.Web.UI.IStateManager
	{
		/// <summary>
		/// Kept separately from the StateBag so tracking can be switched on before the bag is
		/// created.
		/// </summary>
		private bool isTrackingViewState;
		private StateBag _viewState;

        private WebDateChooser dateChooser;

        #region Constructor

        public WebDateChooserAutoPostBack()
        {
        }

        public WebDateChooserAutoPostBack( WebDateChooser dateChooser ) 
        {
            this.dateChooser = dateChooser;
        }

        #endregion //Constructor

        #region Properties
        /// <summary>
        /// Gets or sets a value that determines whether a AutoPostBack will occur 
        /// when the value of the WebDateChooser is set.
        /// </summary>
		[DefaultValue(false)]
        [LocalizedDescription("LD_WebDateChooserAutoPostBack_P_ValueChanged")]
        [NotifyParentProperty(true)]
		public bool ValueChanged 
		{
			get 
			{
				// Unset means no postback; the stored value is boxed bool, so the cast is valid
				// only because the setter writes bools.
				if(ViewState["ValueChanged"] == null)
					return false;

				return (bool)ViewState["ValueChanged"];
			}
			set 
			{
				ViewState["ValueChanged"] = value;
			}
		}

        /// <summary>
        /// Gets or sets a value that determines whether a AutoPostBack will occur when the currently shown month of the WebDateChooser Calendar has changed.
        /// </summary>
		[DefaultValue(false)]
        [LocalizedDescription("LD_WebDateChooserAutoPostBack_P_CalendarMonthChanged")]
        [NotifyParentProperty(true)]
		public bool CalendarMonthChanged 
        {
			get 
			{
				// Until set here, the value falls back to the calendar's VisibleMonthChanged
				// setting, so both objects read the same default.
				if ( this.ViewState["CalendarMonthChanged"] == null )
					return this.dateChooser.Calendar.AutoPostBack.VisibleMonthChanged;

				return (bool)ViewState["CalendarMonthChanged"];
			}
			set 
			{
				// The same value is written to the calendar and to this bag, keeping the two in
				// step; the setter needs a dateChooser, so the parameterless constructor cannot be
				// used with it.
				ViewState["CalendarMonthChanged"] = this.dateChooser.Calendar.AutoPostBack.VisibleMonthChanged = value;
			}
		}
        #endregion //Properties

        #region Methods


        /// <summary>
        /// Returns a string containing a space-separated list 
        /// of all enabled AutoPostBack events.
        /// </summary>
		public override string ToString()
		{
			// Example: both flags true gives "ValueChanged CalendarMonthChanged"; neither gives an
			// empty string.
			string s = string.Empty;

			if(this.ValueChanged)
				s = "ValueChanged";

  			if(this.CalendarMonthChanged)
			{
				if(s.Length > 0)
					s += " ";

				s += "CalendarMonthChanged";
			}

			return s;
		}

        #endregion Methods

        #region data persistence 

		/// <summary>
		/// Determines if the control is tracking it's view state changes.
		/// </summary>
		protected bool IsTrackingViewState
		{
			get
			{
				return this.isTrackingViewState;
			}
			set
			{
				this.isTrackingViewState = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="StateBag"/> that contains all of the state for this <see cref="WebDateChooserAutoPostBack"/>.
		/// <para class="body">This is the object that is used to persist the properties of this <see cref="WebDateChooserAutoPostBack"/>  across postbacks.
		/// Normally, there is no need to access this property directly, but it is available to allow simplified persistence or derivation features to be implemented.</para>
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		protected StateBag ViewState 
		{
			get 
			{
				if ( this._viewState == null ) 
				{
					// Created lazily with case-sensitive keys; if tracking was already on, the new
					// bag tracks too, so values set afterwards are marked dirty and saved.
					this._viewState = new StateBag(false);
					if ( this.IsTrackingViewState )
                    {
						//track the statebag since the control is already tracking
                        ((IStateManager)this._viewState).TrackViewState( );
					}
				}
				return this._viewState;
			}
		}

		#endregion data persistence

		#region IStateManager implementation

		bool IStateManager.IsTrackingViewState{
			get{ return this.IsTrackingViewState;}
		}

		/// <summary>
		/// Restores property data from a saved state.
		/// </summary>
		void IStateManager.LoadViewState(object savedState) 
		{
			//viewstate should be only StateBag --> don't cast savedState to StateBag
			//because the control can return object[] with single element --> 
			//the saved StateBag
			if ( savedState != null )
			{
				((IStateManager)this.ViewState).LoadViewState(savedState);
			}
		}

		/// <summary>
		/// Saves any state that has been modified after the TrackViewState method was invoked.
		/// </summary>
		object IStateManager.SaveViewState()
		{
			object viewState = null;

			//do not initialize _viewState StateBag unless really necessary
			if(this._viewState != null)
				viewState = ((IStateManager)this.ViewState).SaveViewState();

			return viewState;
		}

		/// <summary>
		/// Causes the control to track changes to its state that occur after view state tracking is turned on, so that it can be persisted across page requests.
		/// </summary>
		void IStateManager.TrackViewState()
		{
			//do not track twice if already tracking
			if(this.IsTrackingViewState)
				return;

			this.IsTrackingViewState = true;
			// With no bag yet, the flag alone is enough; the ViewState getter starts tracking when
			// it creates the bag.
			if ( this._viewState != null )
			{
				((IStateManager)this._viewState).TrackViewState();
			}
		}

		#endregion IStateManager implementation
	}
}
