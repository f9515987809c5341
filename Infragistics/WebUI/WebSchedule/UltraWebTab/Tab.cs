using System;
using System.ComponentModel;
using System.Globalization;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;

using Infragistics.Shared;
using System.Web;
using Style = Infragistics.WebUI.Shared.Style;

namespace Infragistics.WebUI.WebSchedule.UltraWebTab
{
	/// <summary>
	/// Represents a Tab in the TabStrip
	/// </summary>
	/// <remarks class="clsRe">
	/// Each <b>Tab</b> has a <see cref="Infragistics.WebUI.WebSchedule.UltraWebTab.Tab.ContentPane"/> property where you can
	/// declaratively define the pane's content in either a URL or controls
	/// of the WebScheduleGrid
	/// </remarks>
	/// <seealso cref="ContentPane"/>
	/// <seealso cref="Infragistics.WebUI.WebSchedule.UltraWebTab.Tab.ContentTemplate"/>
	public class Tab : TabItem 
	{
		/// <summary>
		/// Private variables.
		/// </summary>
		internal Style selectedStyle;
		internal Style hoverStyle;
		internal Style disabledStyle;
		
		private ContentPane			contentPane = null;
		private ITemplate	template = null;		
		internal int css = 0;
		internal bool templateModified = false;
		internal bool wasRendered = false;

		/// <summary>
		/// Default constructor, creates an instance of the Tab class.
		/// </summary>
		public Tab()
		{
			this.isTab = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Tab"/> class with the specified parameters.
		/// </summary>
		/// <param name="text">The tab item's text</param>
		public Tab( string text ) : base(text, true)
		{
			this.isTab = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Tab"/> class with the specified parameters.
		/// </summary>
		/// <param name="text">The tab item's text</param>
		internal	Tab( string text, bool isTrack ) : base(text, isTrack)
		{
			this.isTab = true;
		}
		
		#region Properties -> SelectedStyle
		/// <summary>
		/// Specifies Style attributes for the tab when it is selected.
		/// </summary>
		[ NotifyParentProperty( true ),
		  LocalizedDescription("LD_Tab_P_SelectedStyle"),
		  LocalizedCategory("LC_Appearance"),
		  TypeConverter( typeof(ExpandableObjectConverter) ),
		  PersistenceMode( PersistenceMode.InnerProperty ) ]
		public Style SelectedStyle
		{
			get
			{
				// The style is created lazily by the helper and stored back in the field, so later
				// calls return the same instance and follow the tab's tracking state.
				return this.selectedStyle = StyleHelper.GetProp( this.selectedStyle, this.isTrackingViewState );
			}
			set
			{
				// The getter runs here so the stored style exists, and the values of the given
				// style are applied to it.
				StyleHelper.SetProp( this.SelectedStyle, value );
			}
		}
		#endregion

		#region Properties -> HoverStyle
		/// <summary>
		/// Specifies Style attributes for the tab when the mouse hovers over it.
		/// </summary>
		[ NotifyParentProperty( true ),
		  LocalizedDescription("LD_Tab_P_HoverStyle"),
		  LocalizedCategory("LC_Appearance"),
		  TypeConverter( typeof(ExpandableObjectConverter) ),
		  PersistenceMode( PersistenceMode.InnerProperty ) ]
		public Style HoverStyle
		{
			get
			{
				return this.hoverStyle = StyleHelper.GetProp( this.hoverStyle, this.isTrackingViewState );
			}
			set
			{
				StyleHelper.SetProp( this.HoverStyle, value );
			}
		}
		#endregion

		#region Properties -> DisabledStyle
		/// <summary>
		/// Specifies Style attributes for the tab when it is disabled.
		/// </summary>
		[ NotifyParentProperty( true ),
		  LocalizedDescription("LD_Tab_P_DisabledStyle"),
		  LocalizedCategory("LC_Appearance"),
		  TypeConverter( typeof(ExpandableObjectConverter) ),
		  PersistenceMode( PersistenceMode.InnerProperty ) ]
		public Style DisabledStyle
		{
			get
			{
				return this.disabledStyle = StyleHelper.GetProp( this.disabledStyle, this.isTrackingViewState );
			}
			set
			{
				StyleHelper.SetProp( this.DisabledStyle, value );
			}
		}
		#endregion

		#region Properties -> HoverImage
		/// <summary>
		/// The <b>HoverImage</b> property determines the url of the image shown when the mouse hovers over the tab.
		/// </summary>
		[ LocalizedDescription("LD_Tab_P_HoverImage"),
		  LocalizedCategory("LC_Appearance"),
		  DefaultValue( "" ),
		  UrlProperty(),
		  Editor("Infragistics.WebUI.Design.FilePathUIEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))
		]
		public string HoverImage
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, Hover_Image, string.Empty );
			}
			set 
			{
				StyleHelper.SetProp( this.ViewState, Hover_Image, value, string.Empty );
			}
		}
		#endregion HoverImage

		#region Properties -> SelectedImage

		/// <summary>
		/// The <b>SelectedImage</b> property determines the url of the image shown when the tab is selected.
		/// </summary>
		[ LocalizedDescription("LD_Tab_P_SelectedImage"),
		  LocalizedCategory("LC_Appearance"),
		  DefaultValue( "" ),
		  UrlProperty(),
		  Editor("Infragistics.WebUI.Design.FilePathUIEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))
		]
		public string SelectedImage
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, Selected_Image, string.Empty );
			}
			set 
			{
				StyleHelper.SetProp( this.ViewState, Selected_Image, value, string.Empty );
			}
		}
		#endregion SelectedImage

		#region Properties -> DisabledImage

		/// <summary>
		/// The <b>DisabledImage</b> property determines the url of the image shown when the tab is disabled.
		/// </summary>
		[ LocalizedDescription("LD_Tab_P_DisabledImage"),
		  LocalizedCategory("LC_Appearance"),
		  DefaultValue( "" ),
		  UrlProperty(),
		  Editor("Infragistics.WebUI.Design.FilePathUIEditor, Fensarix.WebUI.Design.v13.1, Version=13.1.20131.2271, Culture=neutral, PublicKeyToken=7dd5c3163f2cd0cb", typeof(System.Drawing.Design.UITypeEditor))
		]
		public string DisabledImage
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, Disabled_Image, string.Empty );
			}
			set 
			{
				StyleHelper.SetProp( this.ViewState, Disabled_Image, value, string.Empty );
			}
		}
		#endregion DisabledImage

		#region Properties -> Enabled
		/// <summary>
		/// Indicates whether the current tab is enabled or not.
		/// </summary>
		[ LocalizedDescription("LD_Tab_P_Enabled"),
		  LocalizedCategory("LC_Behavior"),
		  DefaultValue( true ) ]
		public bool Enabled
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, Enabled_, true );
			}
			set 
			{
				StyleHelper.SetProp( this.ViewState, Enabled_, value, true );
			}
		}
		#endregion Enabled

		#region Properties -> Tooltip
		/// <summary>
		/// The tooltip for the current tab.
		/// </summary>
		[ LocalizedDescription("LD_Tab_P_Tooltip"),
		  LocalizedCategory("LC_Behavior"),
		  Localizable( true ),
		  DefaultValue( "" ) ]
		public string Tooltip
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, Tool_Tip, string.Empty );
			}
			set 
			{
				StyleHelper.SetProp( this.ViewState, Tool_Tip, value, string.Empty );
			}
		}
		#endregion Tooltip

		#region Properties -> ID
		/// <summary>
		/// Identifier for the control's ContentPane, this property is not used by the Tab control, but has to be accceble by the user.
		/// </summary>
		[
			Browsable( false ),
			EditorBrowsable( EditorBrowsableState.Never ),
			DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )
		]
		public string ID
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, ContentPaneID, string.Empty );
			}
			set 
			{
				StyleHelper.SetProp( this.ViewState, ContentPaneID, value, string.Empty );
			}
		}
		#endregion ID

		#region Properties -> AccessKey
		/// <summary>
		/// The letter denoting an access key (in conjunction with the Alt key) that takes the user to
		/// this tab.
		/// </summary>
		/// <remarks>
		/// Access keys are not case sensitive.  If AccessKey is assigned to "a", then alt+a and alt+A
		/// work.
		/// </remarks>
		[ LocalizedDescription("LD_Tab_P_AccessKey"),
		  LocalizedCategory("LC_Behavior"),
		  DefaultValue( "" ) ]
		public string AccessKey
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, AccessKeyID, string.Empty );
			}
			set
			{
				// A null or one-character value is accepted, and an empty string also passes.
				// Anything longer than one character throws.
				if ( (value != null) &&
					 (value.Length > 1) )
				{
					throw new ArgumentException("Value should contain no more than 1 letter.");
				}
				StyleHelper.SetProp( this.ViewState, AccessKeyID, value, string.Empty );
			}
		}
		#endregion

		#region Properties -> AsyncOption
		/// <summary>
		/// Overrides the Tab option for AsyncRendering
		/// </summary>
		[ LocalizedDescription("LD_Tab_P_AsyncOption"),
		  LocalizedCategory("LC_Behavior"),
		  DefaultValue( AsyncTabOption.NotSet ) ]
		public AsyncTabOption AsyncOption
		{
			get
			{
				// Any stored value that is not an AsyncTabOption is read as NotSet.
				object async = this.ViewState[AsyncOptionID];

				if (async is AsyncTabOption)
					return (AsyncTabOption)async;

				return AsyncTabOption.NotSet;
			}
			set
			{
				StyleHelper.SetProp(this.ViewState, AsyncOptionID, value, AsyncTabOption.NotSet);
			}
		}
		#endregion

		#region Properties -> ContentPane

		/// <summary>
		/// The area below the tab bar controlled (i.e., shown or hidden) by this tab.
		/// </summary>
		[ NotifyParentProperty( true ),
		  LocalizedDescription("LD_Tab_P_ContentPane"),
		  LocalizedCategory("LC_Appearance"),
		  TypeConverter( typeof(ExpandableObjectConverter) ),
		  PersistenceMode( PersistenceMode.InnerProperty ) ]
		public ContentPane ContentPane
		{
			get
			{
				// The pane is created on first access and its owner is set to this tab. Once
				// tracking has started, the pane is made to track too, so later changes reach the
				// saved state.
				if ( this.contentPane == null )
				{
					this.contentPane = new ContentPane();
					this.contentPane.SetOwner( this, true );
				}
				if ( this.isTrackingViewState )
					this.contentPane.TrackState();
				return this.contentPane;
			}
			set
			{
                // An incoming pane is first detached from any owner, or the old pane is detached
                // when null is assigned, before this tab takes ownership.
                if (value != null)
					value.SetOwner( null, false );
				else if ( this.contentPane != null )
					this.contentPane.SetOwner( null, false );

				this.contentPane = value;

				if ( this.contentPane != null )
					this.contentPane.SetOwner( this, false );
			}
		}
		#endregion

		#region Properties -> TargetUrl
		/// <summary>
		/// The location of content to be shown in this tab's pane.
		/// </summary>
		[ Browsable( false ),
		 DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		 EditorBrowsable( EditorBrowsableState.Never )]
		public string TargetUrl
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, Url_, string.Empty );
			}
			set 
			{
				StyleHelper.SetProp( this.ViewState, Url_, value, string.Empty );
			}
		}
		#endregion TargetUrl


		#region Properties -> UserControlUrl
		/// <summary>
		/// The location of user control to be loaded in this tab's pane.
		/// </summary>
		[ Browsable( false ),
		  DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
		  EditorBrowsable( EditorBrowsableState.Never ) ]
		public string UserControlUrl
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, UserControl_Url, string.Empty );
			}
			set 
			{
				string oldValue = this.UserControlUrl;
				// A null value against an empty stored URL is no change, so neither the tab nor
				// its owner is flagged for a rebuild.
				if (value == null && oldValue.Length ==0)
					return; // nothing's changed.

				if ( value == null )
					value = string.Empty;

				// The comparison ignores case, so "~/A.ascx" and "~/a.ascx" count as the same and
				// do not force the controls to be rebuilt.
				if ( value.ToLower( CultureInfo.InvariantCulture ).Equals( oldValue.ToLower( CultureInfo.InvariantCulture ) ) )
					return; // nothing's changed.

				// Changing the user control URL marks both this tab and its owner so the pane's
				// controls are created again on the next pass.
				this.templateModified = true;

				if ( this.owner != null )
				{
					this.owner.templateModified = true;
				}

				StyleHelper.SetProp( this.ViewState, UserControl_Url, value, string.Empty );
			}
		}
		#endregion UserControlUrl

		#region BorderColor
		internal Color BorderColor
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, Border_Color, Color.Empty );
			}
			set
			{
				StyleHelper.SetProp( this.ViewState, Border_Color, value, Color.Empty );
			}
		}
		#endregion

		#region BorderWidth
		internal Unit BorderWidth
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, Border_Width, Unit.Empty );
			}
			set
			{
				StyleHelper.SetProp( this.ViewState, Border_Width, value, Unit.Empty );
			}
		}
		#endregion

		#region BorderStyle
        internal BorderStyle BorderStyle
        {
            get
            {
                // The border style is stored as an int with NotSet as the default, and it is cast
                // back on read.
                return (BorderStyle)StyleHelper.GetProp( this.ViewState, Border_Style, (int)BorderStyle.NotSet );
            }
            set
            {
                StyleHelper.SetProp( this.ViewState, Border_Style, (int)value, (int)BorderStyle.NotSet );
            }
        }
		#endregion

		#region Properties -> Scrollable
        internal OverflowType Scrollable
		{
			get
			{
                // NotSet (zero) is the default stored value and is cast to OverflowType when read.
                return (OverflowType)StyleHelper.GetProp( this.ViewState, ScrollableID, (int)OverflowType.NotSet );
			}
			set
			{
				StyleHelper.SetProp( this.ViewState, ScrollableID, (int)value, (int)OverflowType.NotSet );
			}
		}
		#endregion

		#region Properties -> FrameTitle
		internal string FrameTitle
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, FrameTitleID, string.Empty );
			}
			set
			{
				StyleHelper.SetProp( this.ViewState, FrameTitleID, value, string.Empty );
			}
		}
		#endregion

		#region Properties -> EnableRelativeLayout
		internal bool EnableRelativeLayout
		{
			get
			{
				return StyleHelper.GetProp( this.ViewState, EnableRelativeLayoutID, false );
			}
			set
			{
				StyleHelper.SetProp( this.ViewState, EnableRelativeLayoutID, value, false );
			}
		}
		#endregion

		/// <summary>
		/// Attempts to find the server control specified by the id parameter.
		/// </summary>
		/// <param name="id">The identifier of the control to find. The id parameter can be the server control's Control.ID or the Control.UniqueID depending on how your method is called.</param>
		/// <returns>The specified server control</returns>
		public Control FindControl( string id )
		{
			// The owner's child controls are ensured first so the pane holds its controls before
			// the search starts.
			if ( this.owner != null )
				this.owner.EnsureChildren();
			// The search runs only inside this tab's content pane. It returns null when there is
			// no pane or the pane is empty.
			return this.FindControlRecursive( this.contentPane, id );
		}

        private Control FindControlRecursive( Control parent, string id )
		{
			if ( parent == null || parent.HasControls() == false )
				return null;
			Control found, nested;

			foreach ( Control child in parent.Controls )
			{
				// A match is accepted when the id equals the found control's ID, ignoring case, or
				// ends with ':' or '$' followed by that ID. A naming-container path such as
				// "x$btn" therefore matches a control whose ID is "btn".
				found = child.FindControl( id );
				if ( found != null )
				{
					id = id.ToLower( CultureInfo.InvariantCulture );
					string foundID = found.ID.ToLower( CultureInfo.InvariantCulture );
					if ( id.Equals( foundID ) || id.EndsWith( ":" + foundID ) || id.EndsWith( "$" + foundID ) )
						return found;
				}
				// The search is depth-first, so the first match in child order is returned.
				nested = FindControlRecursive( child, id );
				if ( nested != null )
					return nested;
			}
			return null;
		}

		#region Controls property
        /// <summary>
        /// This returns null rather than an empty collection when there is no pane or the pane has
        /// no controls.
        /// </summary>
        internal ControlCollection Controls()
		{
			if ( this.contentPane != null && this.contentPane.HasControls() )
				return this.contentPane.Controls;
			return null;
		}
		#endregion Controls property

		#region CopyFrom
        [ EditorBrowsable( EditorBrowsableState.Never ) ]
        public override void CopyFrom( TabItem source )
		{
			base.CopyFrom( source );
						
			// Only the base TabItem values are copied when the source is not a Tab.
			if ( source is Tab == false )
				return;
			Tab t = (Tab)source;
			this.Tooltip = t.Tooltip;
			this.Enabled = t.Enabled;
			this.HoverImage = t.HoverImage;
			this.SelectedImage = t.SelectedImage;
			this.DisabledImage = t.DisabledImage;
			this.HoverStyle.CopyFrom( t.HoverStyle );
			this.SelectedStyle.CopyFrom( t.SelectedStyle );
			this.DisabledStyle.CopyFrom( t.DisabledStyle );

			// The pane settings are read through t.ContentPane, which creates a pane on the source
			// when it has none.
			this.BorderColor = t.ContentPane.BorderColor;
			this.BorderWidth = t.ContentPane.BorderWidth;
			this.TargetUrl = t.ContentPane.TargetUrl;
			this.UserControlUrl = t.ContentPane.UserControlUrl;
			this.BorderStyle = t.ContentPane.BorderStyle;
			this.Scrollable = t.ContentPane.Scrollable;
			this.FrameTitle = t.ContentPane.FrameTitle;
			this.EnableRelativeLayout = t.ContentPane.EnableRelativeLayout;
			// The pane and template instances are shared with the source rather than duplicated.
			this.contentPane = t.contentPane;
			this.template = t.template;
		}
		#endregion CopyFrom

		#region Restore
		internal void Restore()
		{
			// The getter creates the pane if needed. The values stored in this tab's ViewState are
			// then pushed into it so it matches the saved client settings.
			ContentPane tabPane = this.ContentPane;

			// seed the ContentPane with the URL and other stored 
			// client properties
			tabPane.owner = this;
			tabPane.TargetUrl = this.TargetUrl;
			tabPane.UserControlUrl = this.UserControlUrl;
			tabPane.BorderColor = this.BorderColor;
			tabPane.BorderStyle = this.BorderStyle;
			tabPane.BorderWidth = this.BorderWidth;
			tabPane.Scrollable = this.Scrollable;
			tabPane.FrameTitle = this.FrameTitle;
			tabPane.EnableRelativeLayout = this.EnableRelativeLayout;
		}
		#endregion Restore

		#region SaveViewState
		/// <summary>
		/// Saves any state that was modified after the TrackViewState method was invoked.
		/// </summary>
		/// <returns>Returns the object that results from saving the view state of the TabItem.</returns>
		[  EditorBrowsable( EditorBrowsableState.Never ) ]
		public override object SaveViewState()
		{
			// The slots are ViewState, base style, selected, hover and disabled styles, then
			// content pane. LoadViewState reads slots 2 to 5 by the same positions, so the order
			// must stay the same.
			object[] state = new object[6];

			if ( this.viewState != null )
				state[0] = ((IStateManager)this.viewState).SaveViewState();
			if ( this.style != null )
				state[1] = ((IStateManager)this.style).SaveViewState();
			if ( this.selectedStyle != null )
				state[2] = ((IStateManager)this.selectedStyle).SaveViewState();
			if ( this.hoverStyle != null )
				state[3] = ((IStateManager)this.hoverStyle).SaveViewState();
			if ( this.disabledStyle != null )
				state[4] = ((IStateManager)this.disabledStyle).SaveViewState();
			// The pane is saved only when HasData returns a non-null value.
			if ( this.contentPane != null && this.contentPane.HasData() != null )
				state[5] = this.contentPane.SaveState();

			// if no state has been modified, clear the array.
			int i = state.Length;
			while ( i-- > 0 )
			{
				if ( state[i] != null )
					break;
			}
			if ( i < 0 )
				return null;
			return state;
		}
		#endregion SaveViewState

		#region LoadViewState
		/// <summary>
		/// Loads any saved state to the TabItem object.
		/// </summary>
		[  EditorBrowsable( EditorBrowsableState.Never ) ]
		public override void LoadViewState(object savedState)
		{
			if (!(savedState is object[]))
				return;

			// save off the current URL so we can compare it to the saved state
			string oldUrl = this.ViewState[UserControl_Url] as string;

			base.LoadViewState( savedState );
			object[] state = (object[])savedState;
			// Each slot is checked against the array length, so a shorter saved array loads
			// without an index error.
			if ( state.Length > 2 && state[2] != null )
				((IStateManager)this.SelectedStyle).LoadViewState(state[2]);
			if ( state.Length > 3 && state[3] != null )
				((IStateManager)this.HoverStyle).LoadViewState(state[3]);
			if ( state.Length > 4 && state[4] != null )
				((IStateManager)DisabledStyle).LoadViewState(state[4]);
			if ( state.Length > 5 && state[5] != null )
				this.ContentPane.LoadState(state[5]);

			string savedUrl = this.ViewState[UserControl_Url] as string;

			// A null value means the saved state held no user control URL, so there is nothing to
			// compare and no rebuild is flagged.
			if ( savedUrl == null )
				return; // nothing to compare to

			if ( oldUrl == null )
				oldUrl = string.Empty;

			// The saved URL is compared with the URL held before loading, ignoring case. Only a
			// real change flags the pane to be rebuilt.
			if ( savedUrl.ToLower( CultureInfo.InvariantCulture ).Equals( oldUrl.ToLower( CultureInfo.InvariantCulture ) ) )
				return; // nothing changed

			this.templateModified = true;

			if ( this.owner != null )
			{
				this.owner.templateModified = true;
			}
			
		}
		#endregion LoadViewState

		#region TrackViewState
		/// <summary>
		/// Causes state changes of the TabItem to be tracked.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never ) ]
		public override void TrackViewState()
		{
			// A second call returns at once, so child styles and the pane are not asked to start
			// tracking again.
			if (this.isTrackingViewState)
				return;

			base.TrackViewState();
			// Only styles that already exist start tracking here. Styles created later start
			// tracking inside their getters.
			StyleHelper.TrackState( this.selectedStyle );
			StyleHelper.TrackState( this.hoverStyle );
			StyleHelper.TrackState( this.disabledStyle );
			if ( this.contentPane != null )
				this.contentPane.TrackState();
		}
		#endregion TrackViewState

		#region SetDirty
		/// <summary>
		/// Mark all the data contained within this object as dirty so that it will get regenerated.  This is used when the control
		/// is in edit mode to regenerate the data with all the style changes made in the designer.
		/// </summary>
		[EditorBrowsable( EditorBrowsableState.Never ) ]
		public override void SetDirty()
		{
			// Only the three state styles are marked dirty here. The content pane is left as it
			// is.
			base.SetDirty();
			StyleHelper.DirtyState(selectedStyle);
			StyleHelper.DirtyState(hoverStyle);
			StyleHelper.DirtyState(disabledStyle);
		}
		#endregion SetDirty

		#region UserControl Support

		/// <summary>
		/// Specifies the HTML for a Tab.  It work in conjunction with <see cref="Infragistics.WebUI.WebSchedule.UltraWebTab.TemplatedTab"/>,
		/// accessible in the <see cref="Infragistics.WebUI.WebSchedule.UltraWebTab.TemplatedTab.ContentTemplate"/>.
		/// </summary>
		/// <remarks>
		/// <para class="notes">
		/// <b>TabContentTemplate</b> sets the content template to be a <see cref="Infragistics.WebUI.WebSchedule.UltraWebTab.ContentPane"/>.  The placeholder ID is
		/// {UltraWebTab_PlaceHolderID}
		/// </para>
		/// </remarks>
		/// <seealso cref="Infragistics.WebUI.WebSchedule.UltraWebTab.TemplatedTab.ContentTemplate"/>		
		[ Browsable( false ),
		  DefaultValue( null ),
		  PersistenceMode( PersistenceMode.InnerProperty ),
		  TemplateContainer( typeof( ContentPane ) ),
		  TemplateInstance( TemplateInstance.Single)]
		public ITemplate ContentTemplate
		{
			get
			{
				return	this.template;
			}
			set
			{			
				// assume we need to recreate the controls on postback
				// now that we have a template.  In the future we 
				// could optimize this by checking to see if the template
				// differs from what we have.
				this.templateModified = true;
				if ( this.owner != null )
				{
					this.owner.templateModified = true;
				}
				this.template = value;
			}
		}

		#endregion UserControl support
	}
}
