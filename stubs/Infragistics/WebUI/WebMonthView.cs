// Stand-in for the vendor's month view control: a month of its WebScheduleInfo's activities (each marked with its key) and resources as an HTML table, with a form to add one.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebSchedule
{
	// Its buttons post back under its UniqueID with the value Previous, Next or Add; Add also posts
	// UniqueID$date, UniqueID$time (parsed as invariant "yyyy-MM-dd HH:mm" or similar) and UniqueID$subject.
	public class WebMonthView : WebControl, IPostBackDataHandler
	{
		string command, date, time, subject;

		public string WebScheduleInfoID
		{
			get { return (string)ViewState["WebScheduleInfoID"] ?? string.Empty; }
			set { ViewState["WebScheduleInfoID"] = value; }
		}

		WebScheduleInfo Info { get { return (WebScheduleInfo)WebScheduleInfo.Find(this, c => c is WebScheduleInfo && c.ID == WebScheduleInfoID); } }

		protected override HtmlTextWriterTag TagKey { get { return HtmlTextWriterTag.Div; } }

		public bool LoadPostData(string postDataKey, NameValueCollection postCollection)
		{
			command = postCollection[UniqueID];
			date = postCollection[UniqueID + "$date"];
			time = postCollection[UniqueID + "$time"];
			subject = postCollection[UniqueID + "$subject"];
			return command != null;
		}

		public void RaisePostDataChangedEvent()
		{
			WebScheduleInfo info = Info;
			DateTime month = info.ActiveDay.AddDays(1 - info.ActiveDay.Day);
			if (command == "Previous") info.ActiveDay = month.AddMonths(-1);
			else if (command == "Next") info.ActiveDay = month.AddMonths(1);
			else if (command == "Add")
			{
				DateTime start = DateTime.Parse(date + " " + time, CultureInfo.InvariantCulture);
				Appointment a = new Appointment(info);
				a.StartDateTimeUtc = start.ToUniversalTime();
				a.Subject = subject;
				info.AddActivity(a);
				info.ActiveDay = start;
			}
		}

		protected override void RenderContents(HtmlTextWriter w)
		{
			WebScheduleInfo info = Info;
			DateTime day = info == null ? DateTime.Today : info.ActiveDay;
			DateTime first = day.AddDays(1 - day.Day);
			Dictionary<DateTime, List<Activity>> byDay = new Dictionary<DateTime, List<Activity>>();
			if (info != null)
				foreach (Activity a in info.Activities)
				{
					if (a.StartDateTimeUtc == DateTime.MinValue) continue;
					DateTime d = a.StartDateTimeUtc.ToLocalTime().Date;
					if (!byDay.ContainsKey(d)) byDay[d] = new List<Activity>();
					byDay[d].Add(a);
				}

			w.RenderBeginTag(HtmlTextWriterTag.Table);
			w.RenderBeginTag(HtmlTextWriterTag.Tr);
			w.RenderBeginTag(HtmlTextWriterTag.Th);
			Button(w, "Previous");
			w.RenderEndTag();
			w.AddAttribute(HtmlTextWriterAttribute.Colspan, "5");
			w.RenderBeginTag(HtmlTextWriterTag.Th);
			w.WriteEncodedText(first.ToString("MMMM yyyy", CultureInfo.CurrentCulture));
			if (info != null)
				foreach (Resource r in info.Resources) w.WriteEncodedText(" - " + r.Name);
			w.RenderEndTag();
			w.RenderBeginTag(HtmlTextWriterTag.Th);
			Button(w, "Next");
			w.RenderEndTag();
			w.RenderEndTag();
			w.RenderBeginTag(HtmlTextWriterTag.Tr);
			for (int i = 0; i < 7; i++)
			{
				w.RenderBeginTag(HtmlTextWriterTag.Th);
				w.WriteEncodedText(CultureInfo.CurrentCulture.DateTimeFormat.AbbreviatedDayNames[i]);
				w.RenderEndTag();
			}
			w.RenderEndTag();
			for (DateTime d = first.AddDays(-(int)first.DayOfWeek); d.Month == first.Month || d < first; d = d.AddDays(7))
			{
				w.RenderBeginTag(HtmlTextWriterTag.Tr);
				for (int i = 0; i < 7; i++)
				{
					DateTime cell = d.AddDays(i);
					w.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
					w.RenderBeginTag(HtmlTextWriterTag.Td);
					if (cell.Month == first.Month)
					{
						w.Write(cell.Day);
						List<Activity> list;
						if (byDay.TryGetValue(cell, out list))
						{
							list.Sort((x, y) => x.StartDateTimeUtc.CompareTo(y.StartDateTimeUtc));
							foreach (Activity a in list)
							{
								w.AddAttribute("data-key", Convert.ToString(a.DataKey, CultureInfo.InvariantCulture));
								w.RenderBeginTag(HtmlTextWriterTag.Div);
								Appointment ap = a as Appointment;
								w.WriteEncodedText(a.StartDateTimeUtc.ToLocalTime().ToShortTimeString() + " " + (ap == null ? "" : ap.Subject));
								w.RenderEndTag();
							}
						}
					}
					w.RenderEndTag();
				}
				w.RenderEndTag();
			}
			w.RenderEndTag();

			w.RenderBeginTag(HtmlTextWriterTag.Div);
			Field(w, "Date", "date", "date");
			Field(w, "Time", "time", "time");
			Field(w, "Subject", "subject", "text");
			Button(w, "Add");
			w.RenderEndTag();
		}

		void Button(HtmlTextWriter w, string value)
		{
			w.AddAttribute(HtmlTextWriterAttribute.Type, "submit");
			w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID);
			w.AddAttribute(HtmlTextWriterAttribute.Value, value);
			w.RenderBeginTag(HtmlTextWriterTag.Input);
			w.RenderEndTag();
		}

		void Field(HtmlTextWriter w, string label, string name, string type)
		{
			w.RenderBeginTag(HtmlTextWriterTag.Label);
			w.WriteEncodedText(label + " ");
			w.AddAttribute(HtmlTextWriterAttribute.Type, type);
			w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$" + name);
			w.RenderBeginTag(HtmlTextWriterTag.Input);
			w.RenderEndTag();
			w.RenderEndTag();
			w.Write(" ");
		}
	}
}
