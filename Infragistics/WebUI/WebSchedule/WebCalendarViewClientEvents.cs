using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using Infragistics.WebUI.Design;

namespace Infragistics.WebUI.WebSchedule
{
	/// <summary>
	/// Client Event class for the WebCalendarView class.
	/// </summary> 
	public class WebCalendarViewClientEvents : Infragistics.WebUI.WebControls.SmartClientEvents
	{
        /// <summary>
        /// Each property reads and writes its handler under the name at a fixed index here
        /// (Initialize 0 through MouseUp 6), so reordering, inserting or removing an entry silently
        /// moves a handler to another event.
        /// </summary>
        private static readonly string[]
            clientNames = new string[] { "initialize", "navigate", "renderday", "click", "dblclick", "mousedown", "mouseup" };

		/// <summary>
		/// The design-time editor is named by an assembly-qualified string rather than a type, so
		/// this runtime assembly takes no compile-time reference on the design assembly; the
		/// version and key must match that assembly or the property grid cannot load the editor.
		/// </summary>
		private const string ClientSideEventEditorTypeName = "Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb";

		/// <summary>
		/// Owner and view-state tracking are passed straight to the base class, which holds the
		/// stored handler names; the constructor is internal so only this library creates the
		/// collection for its control.
		/// </summary>
		internal WebCalendarViewClientEvents( object owner , bool trackViewState )
			: base( owner , trackViewState )
		{
		}

		/// <summary>
		/// Fires after the WebCalendarView has been created.
		/// </summary>
		/// <remarks>
        /// This event will be fired after the WebCalendarView has finished 
        /// loading, but before it renders, and will pass a reference to 
        /// the control object. It can accept two parameters, the first 
        /// being the WebCalendarView object itself and the second
        /// being the JScript event object.
        /// </remarks>
		[ LocalizedDescription("LC_WebCalendarViewClientEvents_P_Initialize") ]
		[ ClientSideEventArguments("oCalendarView") ]	// JScript 6/13/03
		[ NotifyParentProperty( true ) ]
		[ Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor)) ]
		[ DefaultValue("") ]
		public string Initialize
		{
			get 
			{
				// An unset handler reads back as an empty string, which matches the DefaultValue
				// attribute so the designer treats it as default and does not persist it.
				return this.GetValue(clientNames[0], String.Empty);
			}
			set
			{
				// Every setter stores under the key at its own index; copying a property must
				// update both the getter and setter index together.
				this.SetValue(clientNames[0], value );
			}
		}
		/// <summary>
		/// Fires after navigating to a new date/time or a view change.
		/// </summary>
		/// <remarks>
        /// This event is fired initially after the WebCalendarView has been 
        /// fully loaded, and subsequently after the active date is changed 
        /// or the view among the Day, Work Week, Week, and Month views is 
        /// changed. It provides a reference to the current WebCalendarView 
        /// object, the Window.Event object and a Date object that represents
        /// the active date.
        /// </remarks>
		[ ClientSideEventArguments("oCalendarView, oEvent, date") ]		// JScript 6/13/03
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LC_WebCalendarViewClientEvents_P_Navigate") ]
		[ Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor)) ]
		[ DefaultValue("") ]
		public string Navigate
		{
			get 
			{
				// Index 1 is "navigate".
				return this.GetValue(clientNames[1], String.Empty);
			}
			set
			{
				this.SetValue(clientNames[1], value );
			}
		}
		/// <summary>
		/// Fires for each day when creating day or month views.
		/// </summary>
		/// <remarks>
        /// This event is fired when initially creating the content for day
        /// or month views. It provides a reference to the current WebCalendarView 
        /// object, the Window.Event object and a Date object that represents
        /// the day being rendered. Applications can use this information
        /// to customize what is displayed within the cell for a particular
        /// day.
        /// </remarks>
		[ ClientSideEventArguments("oCalendarView, oEvent, day") ]	// JScript 6/13/03
		[ NotifyParentProperty( true ) ]
		[ LocalizedDescription("LC_WebCalendarViewClientEvents_P_RenderDay") ]
		[ Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor)) ]
		[ DefaultValue("") ]
		public string RenderDay
		{
			get 
			{
				// Index 2 is "renderday".
				return this.GetValue(clientNames[2], String.Empty);
			}
			set
			{
				this.SetValue(clientNames[2], value );
			}
		}
		/// <summary>
		/// Fires when an item in the view is clicked.
		/// </summary>
		/// <remarks>
        /// This event is fired when the user clicks an item on within any of the
        /// views. It provides a reference to the current WebCalendarView 
        /// object, the Window.Event object and the HTML element that was
        /// clicked within the view (if the cursor was over an appointment or
        /// time slot).
        /// </remarks>
		[ LocalizedDescription("LC_WebCalendarViewClientEvents_P_Click") ]
		[ ClientSideEventArguments("oCalendarView, oEvent, element") ]	// JScript 6/13/03
		[ NotifyParentProperty( true ) ]
		[ Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor)) ]
		[ DefaultValue("") ]
		public string Click
		{
			get 
			{
				// Index 3 is "click".
				return this.GetValue(clientNames[3], String.Empty);
			}
			set
			{
				this.SetValue(clientNames[3], value );
			}
		}
		/// <summary>
		/// Fires when an item in the view is double-clicked.
		/// </summary>
		/// <remarks>
        /// This event is fired when the user double-clicks an item on within 
        /// any of the views. It provides a reference to the current WebCalendarView 
        /// object, the Window.Event object and the HTML element that was
        /// clicked within the view (if the cursor was over an appointment or
        /// time slot).
        /// </remarks>
		[ LocalizedDescription("LC_WebCalendarViewClientEvents_P_DblClick") ]
		[ ClientSideEventArguments("oCalendarView, oEvent, element") ]	// JScript 6/13/03
		[ NotifyParentProperty( true ) ]
		[ Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor)) ]
		[ DefaultValue("") ]
		public string DblClick
		{
			get 
			{
				// Index 4 is "dblclick".
				return this.GetValue(clientNames[4], String.Empty);
			}
			set
			{
				this.SetValue(clientNames[4], value );
			}
		}
		/// <summary>
		/// Fires when the mouse button is depressed while over a view.
		/// </summary>
		/// <remarks>
        /// This event is fired when the user depresses the mouse button while 
        /// any of the views. It provides a reference to the current WebCalendarView 
        /// object, the Window.Event object and the HTML element that is directly
        /// beneath the mouse (if the cursor over an appointment or time slot).
        /// </remarks>
		[ LocalizedDescription("LC_WebCalendarViewClientEvents_P_MouseDown") ]
		[ ClientSideEventArguments("oCalendarView, oEvent, element") ]	// JScript 6/13/03
		[ NotifyParentProperty( true ) ]
		[ Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor)) ]
		[ DefaultValue("") ]
		public string MouseDown
		{
			get 
			{
				// Index 5 is "mousedown".
				return this.GetValue(clientNames[5], String.Empty);
			}
			set
			{
				this.SetValue(clientNames[5], value );
			}
		}
		/// <summary>
		/// Fires when the mouse button is released after being pressed within a view.
		/// </summary>
		/// <remarks>
        /// This event is fired when the user releases the mouse button after being pressed 
        /// within any of the views. It provides a reference to the current 
        /// WebCalendarView object, the Window.Event object and the HTML element
        /// that is directly beneath the mouse (if the cursor over an appointment or 
        /// time slot).
        /// </remarks>
		[ LocalizedDescription("LC_WebCalendarViewClientEvents_P_MouseUp") ]
		[ ClientSideEventArguments("oCalendarView, oEvent, element") ]	// JScript 6/13/03
		[ NotifyParentProperty( true ) ]
		[ Editor(ClientSideEventEditorTypeName, typeof(UITypeEditor)) ]
		[ DefaultValue("") ]
		public string MouseUp
		{
			get 
			{
				// Index 6 is "mouseup", the last entry, so a new event must be appended after it
				// with index 7.
				return this.GetValue(clientNames[6], String.Empty);
			}
			set
			{
				this.SetValue(clientNames[6], value );
			}
		}

		/// <summary>
		/// Protected method returning a string array of client event names
		/// </summary>
		protected override string[] GetClientEventNameList()
		{
			// The same array backs every property's key, so the returned order must stay in step
			// with the index each property uses; callers that change elements of the returned
			// array would change those keys too.
			return clientNames;
		}
	}
}
