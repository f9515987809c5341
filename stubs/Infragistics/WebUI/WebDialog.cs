// Stand-in for the vendor's dialog renderers, dialog modality and dialog manager client events.
using System.Web.UI;
using Infragistics.WebUI.WebControls;

namespace Infragistics.WebUI.WebDialog
{
	public enum DialogModality { SingleInstanceModal }

	internal class WebDialogManagerClientEvents : SmartClientEvents
	{
		internal WebDialogManagerClientEvents(object owner, bool trackViewState) : base(owner, trackViewState) { }
	}

	// Writes a link that opens ContentUrl in a window named Name, sized FormWidth x FormHeight when given.
	internal class WebDialogManagerRenderer : SmartRenderer
	{
		internal WebDialogManagerRenderer(SmartWebControl owner, string webAgent) : base(owner) { }

		public override void RenderContents(HtmlTextWriter writer)
		{
			string url = (string)owner.GetValue("ContentUrl", null);
			if (url == null) return;
			int width = (int)owner.GetValue("FormWidth", 0), height = (int)owner.GetValue("FormHeight", 0);
			writer.AddAttribute(HtmlTextWriterAttribute.Href, url);
			writer.AddAttribute(HtmlTextWriterAttribute.Target, (string)owner.GetValue("Name", null) ?? "_blank");
			writer.AddAttribute(HtmlTextWriterAttribute.Onclick, "window.open(this.href,this.target,'"
				+ (width > 0 && height > 0 ? "width=" + width + ",height=" + height : "") + "');return false;");
			writer.RenderBeginTag(HtmlTextWriterTag.A);
			writer.WriteEncodedText((string)owner.GetValue("Caption", null) ?? url);
			writer.RenderEndTag();
		}
	}

	internal class WebDialogActivatorRenderer : WebDialogManagerRenderer
	{
		internal WebDialogActivatorRenderer(SmartWebControl owner, string webAgent) : base(owner, webAgent) { }
	}
}
