// Stand-in for the vendor's dialog window: a container that shows its content while its state is Normal.
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.LayoutControls
{
    /// <summary>
    /// Only Normal and Hidden exist here, while the vendor enum also has Minimized and Maximized
    /// states.
    /// </summary>
    public enum DialogWindowState { Normal, Hidden }

    public class DialogWindowStateChangedEventArgs : EventArgs { }

    public class DialogHeader
    {
        public string CaptionText { get; set; }
    }

    [ParseChildren(false), PersistChildren(true)]
    public class WebDialogWindow : WebControl, IPostBackEventHandler
    {
        readonly DialogHeader header = new DialogHeader();
        public DialogHeader Header { get { return header; } }
        public event EventHandler<DialogWindowStateChangedEventArgs> StateChanged;

        public WebDialogWindow() : base(HtmlTextWriterTag.Div) { }

        public DialogWindowState WindowState
        {
            get { return (DialogWindowState)(ViewState["WindowState"] ?? DialogWindowState.Normal); }
            set { ViewState["WindowState"] = value; }
        }

        public void RaisePostBackEvent(string arg)
        {
            WindowState = DialogWindowState.Hidden;
            if (StateChanged != null) StateChanged(this, new DialogWindowStateChangedEventArgs());
        }

        protected override void Render(HtmlTextWriter w)
        {
            if (WindowState == DialogWindowState.Hidden) return;
            RenderBeginTag(w);
            w.RenderBeginTag(HtmlTextWriterTag.Div);
            w.WriteEncodedText(header.CaptionText ?? "");
            w.Write(" ");
            w.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, "close"));
            w.RenderBeginTag(HtmlTextWriterTag.A);
            w.Write("&#215;");
            w.RenderEndTag();
            w.RenderEndTag();
            RenderContents(w);
            RenderEndTag(w);
        }
    }
}
