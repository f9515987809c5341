/*
 * Exposes the seven client-side events of the day view as string properties, each stored by the
 * base SmartClientEvents under a lowercase name taken from clientNames. Properties and names are
 * tied only by array index, and GetClientEventNameList gives the base that same array. Each
 * property carries design-time metadata: a localized description key, a client-side event editor,
 * an empty default value, and a ClientSideEventArguments list naming the arguments its handler
 * receives.
 */
namespace Infragistics.WebUI.WebSchedule
{
	using System;
	using System.Data;
	using System.Security.Permissions;
	using System.Web;
	using System.Web.SessionState;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using System.ComponentModel;
	using System.Drawing.Design;
	using Infragistics.WebUI.WebControls;
	using Infragistics.WebUI.WebSchedule;
	using Infragistics.WebUI.Design;

	/// <summary>
	/// This object provides a interface for working with the client events of the Web Day View control.
	/// </summary>
	/// <seealso cref="WebDayView"/>
	public class WebDayViewClientEvents: SmartClientEvents
	{
		
		/// <summary>
		/// Internal constructor; the owner and its view-state tracking flag are handed straight to
		/// the base.
		/// </summary>
		internal WebDayViewClientEvents( object owner, bool trackViewState ) : base( owner, trackViewState )
		{
		}

		


		/// <summary>
		/// Index 0 is initialize and index 6 is mouseup. Each property below reads one fixed index,
		/// so new names must be appended rather than inserted, or existing properties would map to
		/// the wrong event.
		/// </summary>
		private static readonly string[] clientNames = new string[] 
		{
			"initialize",
			"navigatenext",
			"navigateprevious",
			"click",
			"dblclick",
			"mousedown",
			"mouseup"
		};

		/// <summary>
		/// The Initialize handler receives only oDayView, while every other event here also
		/// receives oEvent.
		/// </summary>
		[LocalizedDescription("LC_WebDayViewClientEvents_P_Initialize")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[DefaultValueAttribute("")]
		[ClientSideEventArguments("oDayView")]
		public string Initialize
		{
			get
			{
				// string.Empty is the fallback passed to GetValue, which matches the empty
				// DefaultValueAttribute, so an unset handler is written as an empty default.
				return this.GetValue( clientNames[ 0 ] , string.Empty );
			}
			set
			{
				this.SetValue( clientNames[ 0 ] , value );
			}
		}
		
		/// <summary>
		/// Both navigation events pass numberOfDays after oDayView and oEvent; NavigateNext uses
		/// index 1 and NavigatePrevious uses index 2.
		/// </summary>
		[LocalizedDescription("LC_WebDayViewClientEvents_P_NavigateNext")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[DefaultValueAttribute("")]
		[ClientSideEventArguments("oDayView, oEvent, numberOfDays")]
		public string NavigateNext
		{
			get
			{
				return this.GetValue( clientNames[ 1 ] , string.Empty );
			}
			set
			{
				this.SetValue( clientNames[ 1 ] , value );
			}
		}
		
		[LocalizedDescription("LC_WebDayViewClientEvents_P_NavigatePrevious")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[DefaultValueAttribute("")]
		[ClientSideEventArguments("oDayView, oEvent, numberOfDays")]
		public string NavigatePrevious
		{
			get
			{
				return this.GetValue( clientNames[ 2 ] , string.Empty );
			}
			set
			{
				this.SetValue( clientNames[ 2 ] , value );
			}
		}
		
		/// <summary>
		/// The four mouse events, at indexes 3 to 6, share one argument list that ends with
		/// element.
		/// </summary>
		[LocalizedDescription("LC_WebDayViewClientEvents_P_Click")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[DefaultValueAttribute("")]
		[ClientSideEventArguments("oDayView, oEvent, element")]
		public string Click
		{
			get
			{
				return this.GetValue( clientNames[ 3 ] , string.Empty );
			}
			set
			{
				this.SetValue( clientNames[ 3 ] , value );
			}
		}
		
		[LocalizedDescription("LC_WebDayViewClientEvents_P_DblClick")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[DefaultValueAttribute("")]
		[ClientSideEventArguments("oDayView, oEvent, element")]
		public string DblClick
		{
			get
			{
				return this.GetValue( clientNames[ 4 ] , string.Empty );
			}
			set
			{
				this.SetValue( clientNames[ 4 ] , value );
			}
		}
		
		[LocalizedDescription("LC_WebDayViewClientEvents_P_MouseDown")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[DefaultValueAttribute("")]
		[ClientSideEventArguments("oDayView, oEvent, element")]
		public string MouseDown
		{
			get
			{
				return this.GetValue( clientNames[ 5 ] , string.Empty );
			}
			set
			{
				this.SetValue( clientNames[ 5 ] , value );
			}
		}
		
		[LocalizedDescription("LC_WebDayViewClientEvents_P_MouseUp")]
		[NotifyParentProperty(true)]
		[Editor("Infragistics.WebUI.Design.ClientSideEventEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof( UITypeEditor ) )]
		[DefaultValueAttribute("")]
		[ClientSideEventArguments("oDayView, oEvent, element")]
		public string MouseUp
		{
			get
			{
				return this.GetValue( clientNames[ 6 ] , string.Empty );
			}
			set
			{
				this.SetValue( clientNames[ 6 ] , value );
			}
		}
		
		/// <summary>
		/// Returns the shared static array, not a copy, so all instances give the base the same
		/// seven names in the same order.
		/// </summary>
		protected override string[] GetClientEventNameList()
		{
			return clientNames;
		}
	}

}
