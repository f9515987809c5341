using System;

namespace Infragistics.WebUI.WebSchedule
{
    #region VisibleMonthChangedEventArgs
     
    /// <summary>
    /// Arguments passed in the <b>VisibleMonthChanging</b> event handler.
    /// </summary>
    /// <remarks>
    /// <p class="body">This allows you to retrieve the current visible month for the associated calendar, 
    /// and retrieve the new month that is being visible. Additionally, you have access to the <see cref="ValueChangedEventArgs.Cancel"/> flag that allows
    /// you to cancel the new month, if necessary.</p>
    /// </remarks>
    public class VisibleMonthChangedEventArgs : ValueChangedEventArgs
    {

		/// <summary>
		/// Adds no members of its own; the month change uses the same Value, OldValue and Cancel as
		/// a date change.
		/// </summary>
		internal VisibleMonthChangedEventArgs( WebCalendar calendar, DateTime value, DateTime oldValue)
			:base(calendar, value, oldValue)
		{
		}

 
    }
	#endregion //VisibleMonthChangedEventArgs
}
