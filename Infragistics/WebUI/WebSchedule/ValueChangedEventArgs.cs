using System;

namespace Infragistics.WebUI.WebSchedule
{
    #region ValueChangingEventArgs
    /// <summary>
    /// Arguments passed in the <b>ValueChanging</b> event handler.
    /// </summary>
    /// <remarks>
    /// <p class="body">This allows you to retrieve the current selected date (<see cref="ValueChangedEventArgs.OldValue"/> from the associated calendar, 
    /// and retrieve the new date (<see cref="ValueChangedEventArgs.Value"/>) that is being selected. Additionally, you have access to the <see cref="ValueChangedEventArgs.Cancel"/> flag that allows
    /// you to cancel the selected date change, if necessary.</p>
    /// <seealso cref="WebCalendar.ValueChanging"/>
    /// <seealso cref="ValueChangedEventArgs.Value"/>
    /// <seealso cref="ValueChangedEventArgs.OldValue"/>
    /// <seealso cref="ValueChangedEventArgs.Cancel"/> 
    /// </remarks>
    public class ValueChangedEventArgs : EventArgs
    {	
		private WebCalendar calendar;
		private DateTime oldValue; 
		private DateTime value;
		private bool cancel;

		/// <summary>
		/// The parameters come in the order new value first, then old value.
		/// </summary>
		internal ValueChangedEventArgs( WebCalendar calendar, DateTime value, DateTime oldValue)
		{
			this.calendar = calendar;
			this.oldValue = oldValue;
			this.value = value;
		}

		/// <summary>
		/// Reference to <see cref="WebCalendar"/> for which event was triggered.
		/// </summary>
		public WebCalendar Calendar
		{
			get{ return this.calendar; }
		}

		/// <summary>
		/// Current <b>SelectedDate</b> value for associated Calendar.
		/// </summary>
		public DateTime OldValue
		{
			get{ return this.oldValue; }
		}

		/// <summary>
		/// The new value for SelectedDate.
		/// </summary>
		public DateTime Value
		{
			get{ return this.value; }
			// Value is writable, so a handler can replace the date that will be applied; OldValue
			// is read-only.
			set{ this.value = value; }
		}

		/// <summary>
		/// determines if event was canceled.
		/// </summary>
		public bool Cancel	
		{
			get{ return this.cancel; }
			// Cancel starts as false; a handler sets it to true to ask that the change not be
			// applied.
			set{ this.cancel = value; }
		}

	}
	#endregion //ValueChangingEventArgs
}
