/*
 * Defines a server control that carries one dialog's settings (content URL, name, caption, width,
 * height and modality) and its client event handlers to the page. Each setting is kept through the
 * base class's GetValue and SetValue under a fixed string key, with a private default field passed
 * as the fallback. The client events object is created on first use and registered as a sub-object
 * under "ClientEvents", and CreateSubObject hands back that same object when the base asks for
 * that id. Output goes through a WebDialogActivatorRenderer: OnPreRender prepares it, then
 * RenderContents writes the content, the client creation call and the post data field.
 */
using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Data;
using System.Text;
using System.Globalization;
using System.Runtime;
using System.Resources;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;



namespace Infragistics.WebUI.WebDialog
{
	/// <summary>
	/// For Internal Usage Only
	/// </summary>
	[
	ToolboxData("<{0}:WebDialogActivator runat=server></{0}:WebDialogActivator>"),
	DefaultProperty(""),
	DefaultEvent(""),
	ToolboxItem(false)
	]
	[ ParseChildren( true ) ]
	internal class WebDialogActivator : Infragistics.WebUI.WebControls.SmartWebControl
	{
		#region Properties
		
		/// <summary>
		/// Keys under which each property is written by SetValue and read by GetValue; a getter and
		/// its setter must use the same key or a value that was set will not be read back.
		/// </summary>
		private const string ContentUrlId = "ContentUrl";
		private const string NameId = "Name";
		private const string CaptionId = "Caption";
		private const string FormWidthId = "FormWidth";
		private const string FormHeightId = "FormHeight";
		private const string ModalityId = "Modality";

		/// <summary>
		/// Fallback values passed to GetValue by the getters; nothing in this class assigns them
		/// after construction, so they stay null strings, zero sizes and SingleInstanceModal.
		/// </summary>
		private string defaultContentUrl = null;
		private string defaultName = null;
		private string defaultCaption = null;
		private int defaultFormWidth = 0;
		private int defaultFormHeight = 0;
		private DialogModality defaultModality = DialogModality.SingleInstanceModal;

		#endregion //Properties
		
		#region Ctor

		/// <summary>
		/// Dialog constructor
		/// </summary>
		public WebDialogActivator():base()
		{
			//Overrides
			this.clientScriptRegisterKey = "ig_webdialog";
			// Together with the registration key above, these fields tell the base class which
			// client script file to use and which embedded resource holds it; the default file
			// name is left empty.
			this.javaScriptFile = "ig_webdialog.js";
			this.defaultJavaScriptFileName = "";
			this.resourceJavaScript = "Infragistics.WebUI.WebSchedule.js.ig_webdialog.js";
		}
		#endregion //Ctor

		#region Overrides

		/// <summary>
		/// For the id "ClientEvents" this returns the ClientEvents property, which creates and
		/// registers the object on first use. The id string here must match the one used in that
		/// getter. Other ids go to the base.
		/// </summary>
		protected override IStateManager CreateSubObject(string id)
		{
			if ( id == "ClientEvents" ) return this.ClientEvents;
			return base.CreateSubObject (id);
		}

		protected override Infragistics.WebUI.WebControls.SmartRenderer CreateRenderer()
		{
			return new WebDialogActivatorRenderer( this, this.WebAgent );
		}
		/// <summary>
		/// Prepares the renderer before the control is rendered.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPreRender(System.EventArgs e)
		{
			// The base pre-render runs first, then EnsureRenderer makes sure the renderer field is
			// set before PreRender is called on it.
			base.OnPreRender(e);
			this.EnsureRenderer();
			this.renderer.PreRender();	
		}
		protected override void RenderContents(HtmlTextWriter writer)
		{
			// EnsureRenderer is called again so the renderer field is set even if OnPreRender did
			// not run before rendering.
			this.EnsureRenderer();
			this.renderer.RenderContents( writer );
			// The order is content markup first, then the client creation call naming
			// "WebDialogActivator", then the post data field.
			this.renderer.RenderControlCreate( writer, "WebDialogActivator" );
			this.renderer.RenderPostDataField( writer );
		}

		#endregion //Overrides

		#region Public Methods & Properties

		#region properties
		/// <summary>
		/// Gets or Sets a value, which is used to indicate location of the page to load dynamically.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("LC_WebDialogActivator_P_ContentUrl")]
		[NotifyParentProperty(true)]
		public string  ContentUrl
		{
			get
			{
				return (string)this.GetValue( ContentUrlId, this.defaultContentUrl);
			}
			set
			{
				this.SetValue( ContentUrlId, value );
			}
		}


		/// <summary>
		/// Returns/sets the name of the Dialog.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("LC_WebDialogActivator_P_Name")]
		[NotifyParentProperty(true)]
		[DefaultValueAttribute("")]
		public string Name
		{
			get
			{
				return (string)this.GetValue( NameId, this.defaultName );
			}
			set
			{
				this.SetValue( NameId, value );
			}
		}


		/// <summary>
		/// Returns/sets a static text string which is displayed in the title bar of the Dialog.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("LC_WebDialogActivator_P_Caption")]
		[NotifyParentProperty(true)]
		[DefaultValueAttribute("")]
		public string Caption
		{
			get
			{
				return (string)this.GetValue( CaptionId, this.defaultCaption );
			}
			set
			{
				this.SetValue( CaptionId, value );
			}
		}


		/// <summary>
		/// Returns/sets the width of the Dialog.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("LC_WebDialogActivator_P_FormWidth")]
		[NotifyParentProperty(true)]
		public int FormWidth
		{
			get
			{
				// The stored value is unboxed with an int cast, so only int values should be set
				// under FormWidthId. The same holds for FormHeight below.
				return (int)this.GetValue( FormWidthId, this.defaultFormWidth );
			}
			set
			{
				this.SetValue( FormWidthId, value );
			}
		}


		/// <summary>
		/// Returns/sets the height of the Dialog.
		/// </summary>
		[LocalizedCategory("Appearance")]
		[LocalizedDescription("LC_WebDialogActivator_P_FormHeight")]
		[NotifyParentProperty(true)]
		public int FormHeight
		{
			get
			{
				return (int)this.GetValue( FormHeightId, this.defaultFormHeight );
			}
			set
			{
				this.SetValue( FormHeightId, value );
			}
		}


		/// <summary>
		/// Returns/sets the mode of the Dialog
		/// </summary>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("The mode of the Dialog")]
		[NotifyParentProperty(true)]
		public DialogModality Modality
		{
			get
			{
				// Modality is stored boxed as a DialogModality and cast back here. Its fallback is
				// the SingleInstanceModal default field.
				return (DialogModality)this.GetValue( ModalityId, this.defaultModality );
			}
			set
			{
				this.SetValue( ModalityId, value );
			}
		}
		#endregion //properties

		#region Client Events
		
		/// <summary>
		/// This property returns an object containing all client events provided by this component.
		/// </summary>
		/// <seealso cref="WebDialogActivatorClientEvents"/>
		[LocalizedDescription("LC_WebDialogActivator_P_ClientEvents")]
		[NotifyParentProperty(true)]
		[PersistenceMode( PersistenceMode.InnerProperty ), 
		TypeConverter( typeof( ExpandableObjectConverter ) )]		
		public WebDialogActivatorClientEvents ClientEvents
		{
			get
			{
				// The as cast yields null both when nothing is stored under the key and when the
				// stored object is of another type. In either case a new events object is created
				// and stored.
				WebDialogActivatorClientEvents events = this.GetSubObject ("ClientEvents") as WebDialogActivatorClientEvents;
				if (events == null)
				{
					// IsTrackingViewState is passed so the new object knows whether the control is
					// already tracking view state when it is created.
					events = new WebDialogActivatorClientEvents (this, this.IsTrackingViewState);
					this.SetSubObject ("ClientEvents", events);
				}

				return events;
			}
		}

		#endregion //Client Events

		#endregion //Public Methods & Properties

		#region Private Methods & Properties


		#region Methods

		/// <summary>
		/// Reports the concrete control type to the base class.
		/// </summary>
		public override System.Type GetControlType()
		{
			return typeof( WebDialogActivator );
		}

		#endregion //Methods


		#endregion //Private Methods & Properties
	}
}
