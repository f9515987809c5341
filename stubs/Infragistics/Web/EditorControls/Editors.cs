// Stand-in for the vendor's editor controls: a month calendar, a date-time editor and a mask editor.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.EditorControls
{
    public class CalendarSelectedDateChangedEventArgs : EventArgs { }

    public class WebMonthCalendar : System.Web.UI.WebControls.Calendar
    {
        public event EventHandler<CalendarSelectedDateChangedEventArgs> SelectedDateChanged;

        protected override void OnSelectionChanged()
        {
            base.OnSelectionChanged();
            if (SelectedDateChanged != null) SelectedDateChanged(this, new CalendarSelectedDateChangedEventArgs());
        }
    }

    public class WebDateTimeEditor : TextBox
    {
        /// <summary>
        /// Fixed here, unlike the vendor editor's configurable display and edit formats.
        /// </summary>
        const string Format = "MM/dd/yyyy HH:mm";

        public DateTime MinValue
        {
            get { return (DateTime)(ViewState["MinValue"] ?? DateTime.MinValue); }
            set { ViewState["MinValue"] = value; }
        }

        public object Value
        {
            get
            {
                DateTime d;
                if (!DateTime.TryParseExact(Text, Format, CultureInfo.InvariantCulture, DateTimeStyles.None, out d) && !DateTime.TryParse(Text, out d))
                    return null;
                return d < MinValue ? MinValue : d;
            }
            set { Text = value == null ? "" : ((DateTime)value).ToString(Format, CultureInfo.InvariantCulture); }
        }

        public DateTime Date
        {
            get { return (DateTime)(Value ?? DateTime.MinValue); }
            set { Value = value; }
        }
    }

    public class WebMaskEditor : TextBox
    {
        /// <summary>
        /// Never applied here, and RawText keeps only digits, unlike the vendor editor, which
        /// enforces this mask.
        /// </summary>
        public string InputMask { get; set; }
        public string RawText { get { return Regex.Replace(Text, "[^0-9]", ""); } }
    }
}
