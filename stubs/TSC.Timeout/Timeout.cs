// Stand-in for the TSC.Timeout session-timeout control: warns before the session ends, keeps it alive on request, then leaves for TimeoutURL.
using System.Globalization;
using System.Web;
using System.Web.UI;

namespace TSC.Timeout
{
    public class Timeout : Control
    {
        public float AboutToTimeoutMinutes { get; set; }
        public float TimeoutMinutes { get; set; }
        public string TimeoutURL { get; set; }
        public string ButtonCssClass { get; set; }
        public string ButtonText { get; set; } = "Continue";

        protected override void Render(HtmlTextWriter writer)
        {
            if (TimeoutMinutes <= 0) return;
            writer.Write("<div id=\"{0}\" style=\"display:none;position:fixed;top:0;left:0;right:0;z-index:1000;padding:8px;text-align:center;background:#ffffe0;border-bottom:1px solid #999\">Your session is about to expire. <input type=\"button\" value=\"{1}\" class=\"{2}\" /></div>",
                ClientID, HttpUtility.HtmlAttributeEncode(ButtonText), HttpUtility.HtmlAttributeEncode(ButtonCssClass));
            writer.Write("<script type=\"text/javascript\">(function(){{var d=document.getElementById('{0}'),a,t;" +
                "function s(){{clearTimeout(a);clearTimeout(t);d.style.display='none';a=setTimeout(function(){{d.style.display='block';}},{1});t=setTimeout(function(){{location.href='{2}';}},{3});}}" +
                "d.getElementsByTagName('input')[0].onclick=function(){{var r=new XMLHttpRequest();r.open('GET',location.href,true);r.send();s();}};s();}})();</script>",
                ClientID, Ms(AboutToTimeoutMinutes), HttpUtility.JavaScriptStringEncode(TimeoutURL), Ms(TimeoutMinutes));
        }

        static string Ms(float minutes) { return ((long)(minutes * 60000)).ToString(CultureInfo.InvariantCulture); }
    }
}
