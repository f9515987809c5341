/*
 * Holds the script handler names for the dialog's six client events, each stored in the base
 * SmartClientEvents under a fixed event name. Each property reads and writes the entry at one
 * index of clientNames, and GetClientEventNameList hands that same array to the base. The array
 * order therefore ties each property to the name the base sees. Getters pass String.Empty as the
 * fallback, which matches their empty DefaultValueAttribute.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;
using System.ComponentModel;
using System.Drawing.Design;
using Infragistics.WebUI.Shared;
using Infragistics.WebUI.WebControls;
using Infragistics.WebUI.Design;


namespace Infragistics.WebUI.WebDialog
{
	/// <summary>
	/// For Internal Usage Only
	/// </summary>
	public class WebDialogActivatorClientEvents : Infragistics.WebUI.WebControls.SmartClientEvents
	{
		
		/// <summary>
		/// Internal, so only this assembly creates instances; the activator passes itself as owner
		/// along with its view-state tracking flag.
		/// </summary>
		internal WebDialogActivatorClientEvents( object owner, bool trackViewState ) : base( owner, trackViewState )
		{
		}

		
		/// <summary>
		/// Index positions matter: DialogLoading is 0 and DialogClosed is 5. Adding an event means
		/// appending a name here and adding a property that uses the new index. Reordering the
		/// entries would change which event each property writes.
		/// </summary>
		private static readonly string[] clientNames = new string[] 
		{
			"DialogLoading",
			"DialogLoaded",
			"DialogValidating",
			"DialogValidated",
			"DialogClosing",
			"DialogClosed"
		};

		/// <summary>
		/// Occurs before asynchronous content loading.
		/// </summary>
		[NotifyParentProperty(true)]		
		[LocalizedDescription("LC_WebDialogActivator_P_DialogLoading")]
		[DefaultValueAttribute("")]
		public string DialogLoading
		{
			get
			{
				return this.GetValue( clientNames[ 0 ] , String.Empty);
			}
			set
			{
				this.SetValue( clientNames[ 0 ] , value );
			}
		}

		/// <summary>
		/// Occurs after the completion of asynchronous loading.
		/// </summary>
		[NotifyParentProperty(true)]		
		[LocalizedDescription("LC_WebDialogActivator_P_DialogLoaded")]
		[DefaultValueAttribute("")]
		public string DialogLoaded
		{
			get
			{
				return this.GetValue( clientNames[ 1 ] , String.Empty);
			}
			set
			{
				this.SetValue( clientNames[ 1 ] , value );
			}
		}

		/// <summary>
		/// Occurs before the loaded dialog is validated.
		/// </summary>
		[NotifyParentProperty(true)]		
		[LocalizedDescription("LC_WebDialogActivator_P_DialogValidating")]
		[DefaultValueAttribute("")]
		public string DialogValidating
		{
			get
			{
				return this.GetValue( clientNames[ 2 ] , String.Empty);
			}
			set
			{
				this.SetValue( clientNames[ 2 ] , value );
			}
		}

		/// <summary>
		/// Occurs after the loaded dialog is validated.
		/// </summary>
		[NotifyParentProperty(true)]		
		[LocalizedDescription("LC_WebDialogActivator_P_DialogValidated")]
		[DefaultValueAttribute("")]
		public string DialogValidated
		{
			get
			{
				return this.GetValue( clientNames[ 3 ] , String.Empty);
			}
			set
			{
				this.SetValue( clientNames[ 3 ] , value );
			}
		}

		/// <summary>
		/// Occurs before the Dialog is closed.
		/// </summary>
		[NotifyParentProperty(true)]		
		[LocalizedDescription("LC_WebDialogActivator_P_DialogClosing")]
		[DefaultValueAttribute("")]
		public string DialogClosing
		{
			get
			{
				return this.GetValue( clientNames[ 4 ] , String.Empty);
			}
			set
			{
				this.SetValue( clientNames[ 4 ] , value );
			}
		}

		/// <summary>
		/// Occurs after the Dialog is closed.
		/// </summary>
		[NotifyParentProperty(true)]		
		[LocalizedDescription("LC_WebDialogActivator_P_DialogClosed")]
		[DefaultValueAttribute("")]
		public string DialogClosed
		{
			get
			{
				return this.GetValue( clientNames[ 5 ] , String.Empty);
			}
			set
			{
				this.SetValue( clientNames[ 5 ] , value );
			}
		}

		/// <summary>
		/// Returns the static array itself rather than a copy, so every instance and the base share
		/// the same six names.
		/// </summary>
		protected override string[] GetClientEventNameList()
		{
			return clientNames;
		}
	}
}
