// Stand-in for the vendor's tab strip base classes: tab item, content pane and style helpers.
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using Style = Infragistics.WebUI.Shared.Style;

namespace Infragistics.WebUI.WebSchedule.UltraWebTab
{
	public enum AsyncTabOption { NotSet }

	public enum OverflowType { NotSet }

	internal class TabStrip : Control
	{
		internal bool templateModified;

		internal void EnsureChildren() { EnsureChildControls(); }
	}

	public abstract class TabItem
	{
		protected const string Hover_Image = "HoverImage", Selected_Image = "SelectedImage", Disabled_Image = "DisabledImage",
			Enabled_ = "Enabled", Tool_Tip = "Tooltip", ContentPaneID = "ContentPaneID", AccessKeyID = "AccessKey",
			AsyncOptionID = "AsyncOption", Url_ = "TargetUrl", UserControl_Url = "UserControlUrl", Border_Color = "BorderColor",
			Border_Width = "BorderWidth", Border_Style = "BorderStyle", ScrollableID = "Scrollable", FrameTitleID = "FrameTitle",
			EnableRelativeLayoutID = "EnableRelativeLayout";

		internal bool isTab, isTrackingViewState;
		internal StateBag viewState;
		internal Style style;
		internal TabStrip owner;

		protected TabItem() { }

		protected TabItem(string text, bool isTrack)
		{
			if (isTrack) TrackViewState();
			Text = text;
		}

		protected StateBag ViewState
		{
			get
			{
				if (viewState == null)
				{
					viewState = new StateBag();
					if (isTrackingViewState) ((IStateManager)viewState).TrackViewState();
				}
				return viewState;
			}
		}

		public string Text
		{
			get { return StyleHelper.GetProp(ViewState, "Text", string.Empty); }
			set { StyleHelper.SetProp(ViewState, "Text", value, string.Empty); }
		}

		public Style Style { get { return style = StyleHelper.GetProp(style, isTrackingViewState); } }

		public virtual void CopyFrom(TabItem source)
		{
			Text = source.Text;
			Style.CopyFrom(source.Style);
		}

		public abstract object SaveViewState();

		// Slot 0 holds the item's ViewState, slot 1 its style; subclasses add further slots.
		public virtual void LoadViewState(object savedState)
		{
			object[] state = (object[])savedState;
			if (state[0] != null) ((IStateManager)ViewState).LoadViewState(state[0]);
			if (state.Length > 1 && state[1] != null) ((IStateManager)Style).LoadViewState(state[1]);
		}

		public virtual void TrackViewState()
		{
			isTrackingViewState = true;
			if (viewState != null) ((IStateManager)viewState).TrackViewState();
			StyleHelper.TrackState(style);
		}

		public virtual void SetDirty()
		{
			if (viewState != null) viewState.SetDirty(true);
			StyleHelper.DirtyState(style);
		}
	}

	public class ContentPane : Control
	{
		internal Tab owner;

		// A new pane of a tab takes the values the tab keeps for it.
		internal void SetOwner(Tab tab, bool restore)
		{
			owner = tab;
			if (restore && tab != null) tab.Restore();
		}

		internal void TrackState() { TrackViewState(); }

		internal StateBag HasData() { return ViewState.Count > 0 ? ViewState : null; }

		internal object SaveState() { return SaveViewState(); }

		internal void LoadState(object state) { LoadViewState(state); }

		public string TargetUrl { get { return StyleHelper.GetProp(ViewState, "TargetUrl", string.Empty); } set { StyleHelper.SetProp(ViewState, "TargetUrl", value, string.Empty); } }
		public string UserControlUrl { get { return StyleHelper.GetProp(ViewState, "UserControlUrl", string.Empty); } set { StyleHelper.SetProp(ViewState, "UserControlUrl", value, string.Empty); } }
		public Color BorderColor { get { return StyleHelper.GetProp(ViewState, "BorderColor", Color.Empty); } set { StyleHelper.SetProp(ViewState, "BorderColor", value, Color.Empty); } }
		public BorderStyle BorderStyle { get { return StyleHelper.GetProp(ViewState, "BorderStyle", BorderStyle.NotSet); } set { StyleHelper.SetProp(ViewState, "BorderStyle", value, BorderStyle.NotSet); } }
		public Unit BorderWidth { get { return StyleHelper.GetProp(ViewState, "BorderWidth", Unit.Empty); } set { StyleHelper.SetProp(ViewState, "BorderWidth", value, Unit.Empty); } }
		public OverflowType Scrollable { get { return StyleHelper.GetProp(ViewState, "Scrollable", OverflowType.NotSet); } set { StyleHelper.SetProp(ViewState, "Scrollable", value, OverflowType.NotSet); } }
		public string FrameTitle { get { return StyleHelper.GetProp(ViewState, "FrameTitle", string.Empty); } set { StyleHelper.SetProp(ViewState, "FrameTitle", value, string.Empty); } }
		public bool EnableRelativeLayout { get { return StyleHelper.GetProp(ViewState, "EnableRelativeLayout", false); } set { StyleHelper.SetProp(ViewState, "EnableRelativeLayout", value, false); } }
	}

	internal static class StyleHelper
	{
		internal static Style GetProp(Style style, bool track)
		{
			if (style == null)
			{
				style = new Style();
				if (track) ((IStateManager)style).TrackViewState();
			}
			return style;
		}

		internal static void SetProp(Style target, Style value) { target.CopyFrom(value); }

		internal static T GetProp<T>(StateBag bag, string key, T defaultValue)
		{
			object o = bag[key];
			return o is T ? (T)o : defaultValue;
		}

		// A default value is not stored, so it leaves no view state.
		internal static void SetProp<T>(StateBag bag, string key, T value, T defaultValue)
		{
			if (Equals(value, defaultValue)) bag.Remove(key);
			else bag[key] = value;
		}

		internal static void TrackState(Style style) { if (style != null) ((IStateManager)style).TrackViewState(); }

		internal static void DirtyState(Style style) { if (style != null) style.SetDirty(); }
	}
}
