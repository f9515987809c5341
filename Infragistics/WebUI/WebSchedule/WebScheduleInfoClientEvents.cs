/*
 * Stores the names of client-side script handlers for a schedule info component's events, one
 * string property per event. Each property is keyed by one entry in a shared name table. Getters
 * and setters delegate to the base class's GetValue and SetValue under that key, and an unset
 * handler reads back as the empty string. The base class gets the table through
 * GetClientEventNameList and asks IsAutoPostBack for each index, so a position in the table
 * decides both the storage key and whether that event posts back.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Infragistics.WebUI;
using Infragistics.WebUI.Design;
using Infragistics.WebUI.WebSchedule;
using Infragistics.WebUI.WebControls;


namespace Infragistics.WebUI.WebSchedule
{
	/// <summary>
	/// Object for public client properties
	/// </summary>
	public class WebScheduleInfoClientEvents : SmartClientEvents
	{	
		/// <summary>
		/// Owner and view state flag go straight to the base class. The constructor is internal, so
		/// instances come only from this assembly, and IsAutoPostBack later casts this owner to
		/// WebScheduleInfo.
		/// </summary>
		internal WebScheduleInfoClientEvents(object owner, bool trackViewState) : base( owner, trackViewState )
		{
		}

		/// <summary>
		/// Array position is each event's key: every property reads and writes clientNames at a
		/// fixed index, and IsAutoPostBack tests index 1 by number. A new event should be appended
		/// here with its own index, because inserting in the middle shifts the key of every later
		/// property.
		/// </summary>
		private static readonly string[] clientNames = 
		{
			"ActiveDayChanging", // 0
			"ActiveDayChanged", // 1
			"ActivityAdding", // 2
			"ActivityDialogEdit", // 3
			"ActivityUpdating", // 4
			"ActivityDeleting", // 5
			"ActivityDialogOpening", // 6
			"ReminderDialogOpening", // 7
			"ActiveResourceChanging", // 8
			"ActiveResourceChanged" // 9
		}; 
		
		/// <summary>
		/// DefaultValue("") matches the string.Empty fallback passed to GetValue, so an unset
		/// handler counts as the default value. ClientSideEventArguments gives the parameters the
		/// handler script receives, here both the old and the new date.
		/// </summary>
		[
			LocalizedDescription("LC_WebScheduleInfo_P_ActiveDayChanging"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent, oldDate, newDate")
		]
		public string ActiveDayChanging  
		{
			get 
			{ 
				// With no handler set, the fallback argument makes this return string.Empty rather
				// than null.
				return this.GetValue( clientNames[0], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[0], value );
			}
		}
		
		/// <summary>
		/// Only this event's index, 1, can post back. Its script arguments carry just the new date,
		/// since the change has already happened.
		/// </summary>
		[
			LocalizedDescription("LC_WebScheduleInfo_P_ActiveDayChanged"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent, newDate")
		]
		public string ActiveDayChanged  
		{
			get 
			{ 
				return this.GetValue( clientNames[1], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[1], value );
			}
		}

		/// <summary>
		/// Adding, deleting and updating handlers all receive the activity object and an id. The
		/// updating handler also receives the proposed changes.
		/// </summary>
		[
			LocalizedDescription("LC_WebScheduleInfo_P_ActivityAdding"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent, oActivity, id")
		]
		public string ActivityAdding  
		{
			get 
			{ 
				return this.GetValue( clientNames[2], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[2], value );
			}
		}
		
		/// <summary>
		/// This handler receives the edit properties of the activity dialog instead of an activity
		/// object.
		/// </summary>
		[
			LocalizedDescription("LC_WebScheduleInfo_P_ActivityDialogEdit"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent, oActivityEditProps")
		]
		public string ActivityDialogEdit  
		{
			get 
			{ 
				return this.GetValue( clientNames[3], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[3], value );
			}
		}

		[
			LocalizedDescription("LC_WebScheduleInfo_P_ActivityUpdating"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent, oActivityUpdateProps, oActivity, id")
		]
		public string ActivityUpdating
		{
			get 
			{ 
				return this.GetValue( clientNames[4], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[4], value );
			}
		}

		[
			LocalizedDescription("LC_WebScheduleInfo_P_ActivityDeleting"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent, oActivity, id")
		]
		public string ActivityDeleting  
		{
			get 
			{ 
				return this.GetValue( clientNames[5], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[5], value );
			}
		}

		/// <summary>
		/// The opening handler receives both the dialog and the activity it is opened for.
		/// </summary>
		[
			LocalizedDescription("LC_WebScheduleInfo_P_ActivityDialogOpening"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent, oDialog, oActivity")
		]
		public string ActivityDialogOpening
		{
			get 
			{ 
				return this.GetValue( clientNames[6], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[6], value );
			}
		}

		/// <summary>
		/// The reminder dialog handler gets only the schedule info and event objects.
		/// </summary>
		[
			LocalizedDescription("LC_WebScheduleInfo_P_ReminderDialogOpening"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent")
		]
		public string ReminderDialogOpening  
		{
			get 
			{ 
				return this.GetValue( clientNames[7], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[7], value );
			}
		}
		
		/// <summary>
		/// The resource-changing handler receives the key of the resource about to become active.
		/// </summary>
		[
			LocalizedDescription("LC_WebScheduleInfoClientEvents_P_ARChanging"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent, newResKey")
		]
		public string ActiveResourceChanging  
		{
			get 
			{ 
				return this.GetValue( clientNames[8], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[8], value );
			}
		}
		
		/// <summary>
		/// Once the resource has changed, the handler receives no resource key, only the schedule
		/// info and event objects.
		/// </summary>
		[
			LocalizedDescription("LC_WebScheduleInfoClientEvents_P_ARChanged"),
			DefaultValue(""),
			NotifyParentProperty(true),
			Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor )),
			ClientSideEventArguments("oScheduleInfo, oEvent")
		]
		public string ActiveResourceChanged  
		{
			get 
			{ 
				return this.GetValue( clientNames[9], string.Empty ); 
			}

			set 
			{
				this.SetValue( clientNames[9], value );
			}
		}

		/// <summary>
		/// Only ActiveDayChanged (index 1 in clientNames) can post back on its own; every other event
		/// stays client-side. Renumbering clientNames without updating this index would attach the
		/// postback to the wrong event.
		/// </summary>
		protected override bool IsAutoPostBack(int indexOfClientEventName)
		{
			// Any other index, including one outside the table, returns false without touching the
			// owner.
			if ( indexOfClientEventName != 1 )
				return false;

			// Whether ActiveDayChanged posts back is decided from the owning WebScheduleInfo at call
			// time, so the same handler name may or may not post back depending on what the owner
			// has registered. The cast assumes the owner passed to the constructor is a
			// WebScheduleInfo.
			return ((WebScheduleInfo)this.Owner).ActiveDayEventsRegistered();
		}
		/// <summary>
		/// The base class uses this list to map indexes to names, so its order must stay in step
		/// with the indexes used by the properties above.
		/// </summary>
		protected override string[] GetClientEventNameList()
		{
			// Returns the static array itself rather than a copy, so every instance shares it and
			// callers must treat it as read-only.
			return WebScheduleInfoClientEvents.clientNames;
		}

	}
}
