using System.ComponentModel;
using System.Web.UI;

namespace Infragistics.WebUI.WebSchedule
{
    #region CalendarAutoPostBack

    /// <summary>
    /// Use this class to specify the <see cref="WebCalendar"/> AutoPostback behavior.
    /// </summary>
    /// <remarks>
    /// <p class="body">If you set any of the properties on this object to <b>true</b>, 
    /// the calendar will automatically post back to the server when the event that you have enabled auto post back on fires.</p>
    /// </remarks>
    public class CalendarAutoPostBack
    {
        /// <summary>
        /// These keys are stored in the owner's bag, which also holds the owner's own entries, so
        /// they must not collide with the keys the owner uses.
        /// </summary>
        internal const string MonthChangedID = "MonthID";
        internal const string ValueChangedID = "ValueID";

		WebCalendar owner;
        #region CalendarAutoPostBack Constructor
        /// <summary>
        /// Constructor
        /// </summary>
		public CalendarAutoPostBack(WebCalendar owner)
		{
			// A null owner is rejected here because every property reads and writes the owner's
			// bag.
			if(null == owner)
				throw new System.ArgumentException("Null parameter in constructor of CalendarAutoPostBack is not allowed");

			this.owner = owner;
		}
        #endregion //CalendarAutoPostBack Constructor

        #region Methods
		
		// <summary>
		// Requests to return an instance of StateBag.
		// </summary>
		private StateBag ViewState
		{
			// No bag is kept here; every read and write goes through the owner, so these settings
			// are saved and restored with the owner's view state.
			get{ return owner.GetBag(); }
		}

        #endregion //Methods

        #region Properties

        #region public properties

        /// <summary>
        /// Gets or sets a value that indicates whether the <b>WebCalendar</b> will automatically post back when the selected date changes.
        /// </summary>
        [LocalizedDescription("LD_CalendarAutoPostBack_ValueChanged")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool ValueChanged
        {
            get
            {
                object obj = ViewState[ValueChangedID];
                // A missing key or a value that is not a bool reads as false, which matches
                // DefaultValue(false).
                return (obj is bool) ? (bool)obj : false;
            }
            set
            {
                ViewState[ValueChangedID] = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the <b>WebCalendar</b> will automatically post back when the visible month changes.
        /// </summary>
        [LocalizedDescription("LD_CalendarAutoPostBack_VisibleMonthChanged")]
        [DefaultValue(false)]
        [NotifyParentProperty(true)]
        public bool VisibleMonthChanged
        {
            get
            {
                object obj = ViewState[MonthChangedID];
                return (obj is bool) ? (bool)obj : false;
            }
            set
            {
                ViewState[MonthChangedID] = value;
            }
        }
        #endregion //public properties

		#region Object Methods

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString()
		{
			// Builds "VisibleMonthChanged", "ValueChanged", or both joined by ", " (for example
			// "VisibleMonthChanged, ValueChanged"). When neither is set the result is an empty
			// string.
			string text = string.Empty;

			if(this.VisibleMonthChanged)
				text = "VisibleMonthChanged";

			if(!this.ValueChanged)
				return text;

			if(text.Length > 0)
				text += ", ";

			return text + "ValueChanged";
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
			// Removing the keys makes the getters fall back to false and leaves the owner's other
			// entries in the bag untouched.
			if(null != ViewState[MonthChangedID])
				ViewState.Remove(MonthChangedID);
			if(null != ViewState[ValueChangedID])
				ViewState.Remove(ValueChangedID);
		}

		#endregion //Object Methods

		#region Non-Public Methods
		// <summary>
		// Determines whether any instance property has changed from the default value.
		// </summary>
		internal bool HasData()
		{
			// True when at least one postback switch is on.
			return (VisibleMonthChanged || ValueChanged);
		}

		#endregion
		#endregion //Properties
    }
    #endregion //CalendarAutoPostBack
}
