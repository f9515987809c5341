using System;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Data;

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
	ToolboxData("<{0}:WebDialogManager runat=server></{0}:WebDialogManager>"),
	DefaultProperty(""),
	DefaultEvent(""),
	ToolboxItem(false)
	]
	[ ParseChildren( true ) ]
	internal class WebDialogManager : Infragistics.WebUI.WebControls.SmartWebControl
	{
		#region Properties
		
		private const string ContentUrlId		= "ContentUrl";
		private const string NameId				= "Name";
		private const string CaptionId			= "Caption";
		private const string FormWidthId		= "FormWidth";
		private const string FormHeightId		= "FormHeight";
		private const string ModalityId			= "Modality";

		private string defaultContentUrl = null;
		private string defaultName = null;
		private string defaultCaption = null;
		private int defaultFormWidth = 0;
		private int defaultFormHeight = 0;
		private DialogModality defaultModality = DialogModality.SingleInstanceModal;

		#endregion //Properties
		
		#region Ctor
		/// <summary>
		/// Constructor
		/// </summary>
		public WebDialogManager():base()
		{
		}
		#endregion //Ctor

		#region Overrides

		/// <summary>
		/// Sub-object lookup during state restore returns the same ClientEvents instance the
		/// property exposes, so restored handlers are not lost.
		/// </summary>
		protected override IStateManager CreateSubObject(string id)
		{
			if ( id == "ClientEvents" ) return this.ClientEvents;
			return base.CreateSubObject (id);
		}

		protected override Infragistics.WebUI.WebControls.SmartRenderer CreateRenderer()
		{
			// The renderer receives the browser agent, so its output can depend on the requesting
			// browser.
			return new WebDialogManagerRenderer( this, this.WebAgent );
		}

		/// <summary>
		/// Prepares the renderer before the control is rendered.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnPreRender(System.EventArgs e)
		{
			// The base pre-render runs first, then the renderer is created or reused before its
			// own pre-render step.
			base.OnPreRender(e);
			this.EnsureRenderer();
			this.renderer.PreRender();	
		}
		protected override void RenderContents(HtmlTextWriter writer)
		{
			// This control writes the post-data field before its markup and creation script; the
			// renderer may rely on the field already being present.
			this.EnsureRenderer();
			this.renderer.RenderPostDataField( writer );
			this.renderer.RenderContents( writer );
			this.renderer.RenderControlCreate( writer, "WebDialogManager" );
		}

		#endregion //Overrides

		#region Public Methods & Properties

		#region properties
		/// <summary>
		/// Gets or Sets a value, which is used to indicate location of the page to load dynamically.
		/// </summary>
		[LocalizedCategory("Behavior")]
		[LocalizedDescription("LC_WebDialogManager_P_ContentUrl")]
		[NotifyParentProperty(true)]
		public string  ContentUrl
		{
			get
			{
				// Unset values return the null defaults above, and the sizes return 0.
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
		[LocalizedDescription("LC_WebDialogManager_P_Name")]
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
		[LocalizedDescription("LC_WebDialogManager_P_Caption")]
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
		[LocalizedDescription("LC_WebDialogManager_P_FormWidth")]
		[NotifyParentProperty(true)]
		public int FormWidth
		{
			get
			{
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
		[LocalizedDescription("LC_WebDialogManager_P_FormHeight")]
		[NotifyParentProperty(true)]
		public int FormHeight
		{
			get
			{
				// Zero is the unset height; the stored value is cast back to int, so it must
				// always be stored as an int.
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
				// Falls back to single-instance modal when nothing has been stored.
				return (DialogModality)this.GetValue( ModalityId, this.defaultModality );
			}
			set
			{
				this.SetValue( ModalityId, value );
			}
		}
		#endregion //Properties

		#region Client Events

		/// <summary>
		/// This property returns an object containing all client events provided by this component.
		/// </summary>
		/// <seealso cref="WebDialogManagerClientEvents"/>
		[LocalizedDescription("LC_WebDialogManager_P_ClientEvents")]
		[NotifyParentProperty(true)]
		[PersistenceMode( PersistenceMode.InnerProperty ), 
		TypeConverter( typeof( ExpandableObjectConverter ) )]
		
		public WebDialogManagerClientEvents ClientEvents
		{
			get
			{
				// Lazily creates the events object and registers it as a sub-object, so handler
				// strings are kept in view state across postbacks.
				WebDialogManagerClientEvents events = this.GetSubObject ("ClientEvents") as WebDialogManagerClientEvents;
				if (events == null)
				{
					events = new WebDialogManagerClientEvents (this, this.IsTrackingViewState);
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
		/// Reports this concrete type to the base control logic.
		/// </summary>
		public override System.Type GetControlType()
		{
			return typeof( WebDialogManager );
		}

		#endregion //Methods


		#endregion //Private Methods & Properties
	}
}
