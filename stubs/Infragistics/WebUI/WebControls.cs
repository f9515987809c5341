// Stand-in for the vendor's base web control, client-events and renderer classes of its older web controls.
using System;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.WebUI.WebControls
{
	public abstract class SmartWebControl : WebControl
	{
		protected string clientScriptRegisterKey, javaScriptFile, defaultJavaScriptFileName, resourceJavaScript;
		protected SmartRenderer renderer;
		readonly Hashtable subObjects = new Hashtable();

		protected string WebAgent { get { return Context == null ? null : Context.Request.UserAgent; } }

		protected void EnsureRenderer() { if (renderer == null) renderer = CreateRenderer(); }

		protected virtual SmartRenderer CreateRenderer() { return new SmartRenderer(this); }

		protected virtual IStateManager CreateSubObject(string id) { return null; }

		public virtual Type GetControlType() { return GetType(); }

		protected internal object GetValue(string key, object defaultValue) { return ViewState[key] ?? defaultValue; }

		protected void SetValue(string key, object value) { ViewState[key] = value; }

		protected internal IStateManager GetSubObject(string id) { return (IStateManager)subObjects[id]; }

		protected void SetSubObject(string id, IStateManager value) { subObjects[id] = value; }

		protected override void TrackViewState()
		{
			base.TrackViewState();
			foreach (IStateManager o in subObjects.Values) o.TrackViewState();
		}

		protected override object SaveViewState()
		{
			Hashtable states = new Hashtable();
			foreach (DictionaryEntry e in subObjects)
			{
				object s = ((IStateManager)e.Value).SaveViewState();
				if (s != null) states[e.Key] = s;
			}
			object b = base.SaveViewState();
			return b == null && states.Count == 0 ? null : new Pair(b, states);
		}

		protected override void LoadViewState(object savedState)
		{
			Pair p = savedState as Pair;
			if (p == null) return;
			base.LoadViewState(p.First);
			foreach (DictionaryEntry e in (Hashtable)p.Second)
			{
				IStateManager o = GetSubObject((string)e.Key) ?? CreateSubObject((string)e.Key);
				if (o != null) o.LoadViewState(e.Value);
			}
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			EnsureRenderer();
			renderer.RenderControlCreate(writer, GetControlType().Name);
		}
	}

	public class SmartRenderer
	{
		protected readonly SmartWebControl owner;

		public SmartRenderer(SmartWebControl owner) { this.owner = owner; }

		public virtual void PreRender() { }

		public virtual void RenderContents(HtmlTextWriter writer) { }

		public virtual void RenderPostDataField(HtmlTextWriter writer)
		{
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "hidden");
			writer.AddAttribute(HtmlTextWriterAttribute.Name, owner.UniqueID);
			writer.AddAttribute(HtmlTextWriterAttribute.Id, owner.ClientID + "_data");
			writer.RenderBeginTag(HtmlTextWriterTag.Input);
			writer.RenderEndTag();
		}

		// Writes a script object naming the control's type and its client event handlers.
		public void RenderControlCreate(HtmlTextWriter writer, string typeName)
		{
			SmartClientEvents events = owner.GetSubObject("ClientEvents") as SmartClientEvents;
			writer.AddAttribute(HtmlTextWriterAttribute.Type, "text/javascript");
			writer.RenderBeginTag(HtmlTextWriterTag.Script);
			writer.Write("window[{0}]={{type:{1},events:{2}}};", HttpUtility.JavaScriptStringEncode(owner.ClientID, true),
				HttpUtility.JavaScriptStringEncode(typeName, true), events == null ? "{}" : events.ToScript());
			writer.RenderEndTag();
		}
	}

	public abstract class SmartClientEvents : IStateManager
	{
		readonly StateBag bag = new StateBag();

		protected SmartClientEvents(object owner, bool trackViewState)
		{
			Owner = owner;
			if (trackViewState) ((IStateManager)this).TrackViewState();
		}

		protected object Owner { get; private set; }

		protected string GetValue(string name, string defaultValue) { return bag[name] as string ?? defaultValue; }

		protected void SetValue(string name, string value) { bag[name] = value; }

		protected virtual string[] GetClientEventNameList() { return new string[0]; }

		protected virtual bool IsAutoPostBack(int indexOfClientEventName) { return false; }

		// {name:["handler",postsBack],...} for each event that has a handler.
		internal string ToScript()
		{
			StringBuilder sb = new StringBuilder("{");
			string[] names = GetClientEventNameList();
			for (int i = 0; i < names.Length; i++)
			{
				string handler = GetValue(names[i], string.Empty);
				if (handler.Length == 0) continue;
				if (sb.Length > 1) sb.Append(',');
				sb.Append(HttpUtility.JavaScriptStringEncode(names[i], true)).Append(":[")
					.Append(HttpUtility.JavaScriptStringEncode(handler, true)).Append(IsAutoPostBack(i) ? ",true]" : ",false]");
			}
			return sb.Append('}').ToString();
		}

		bool IStateManager.IsTrackingViewState { get { return ((IStateManager)bag).IsTrackingViewState; } }
		void IStateManager.TrackViewState() { ((IStateManager)bag).TrackViewState(); }
		object IStateManager.SaveViewState() { return ((IStateManager)bag).SaveViewState(); }
		void IStateManager.LoadViewState(object state) { ((IStateManager)bag).LoadViewState(state); }
	}
}
