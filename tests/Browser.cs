using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

// A plain browser for the tests: keeps cookies, follows redirects, and posts a page's form back
// with its hidden fields, as a browser does when a control is clicked.
public class Browser
{
    public const string Site = "http://127.0.0.1:8080/";
    readonly CookieContainer cookies = new CookieContainer();
    public string Html = "";
    public string Url = "";

    // A browser logged in through Login.aspx.
    public static Browser LogIn(string user, string password = "pw")
    {
        var b = new Browser();
        b.Get("Login.aspx");
        b.Click("btnLogin", "Login", new Dictionary<string, string> { { "txtUserName", user }, { "txtPassword", password } });
        return b;
    }

    public string Get(string path) { return Send(path.StartsWith("http") ? path : Site + path, null); }

    // Posts the current page back; fields override or add form values (a button: name => its text;
    // a LinkButton or a grid: "__EVENTTARGET" and "__EVENTARGUMENT").
    public string Post(Dictionary<string, string> fields)
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(Html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string type = Attr(m.Value, "type"), name = Attr(m.Value, "name");
            if (name == null || type == "submit" || type == "image" || type == "button" || ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")))
                continue;
            form[name] = WebUtility.HtmlDecode(Attr(m.Value, "value") ?? (type == "checkbox" || type == "radio" ? "on" : ""));
        }
        foreach (Match m in Regex.Matches(Html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            form[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
        foreach (Match m in Regex.Matches(Html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            Match o = Regex.Match(m.Groups[2].Value, "<option[^>]*selected[^>]*value=\"([^\"]*)\"|<option[^>]*value=\"([^\"]*)\"[^>]*selected");
            if (!o.Success) o = Regex.Match(m.Groups[2].Value, "<option[^>]*value=\"([^\"]*)\"");
            if (o.Success) form[m.Groups[1].Value] = WebUtility.HtmlDecode(o.Groups[1].Value + o.Groups[2].Value);
        }
        foreach (var f in fields) form[f.Key] = f.Value;
        var body = new StringBuilder();
        foreach (var f in form)
            body.Append(body.Length == 0 ? "" : "&").Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
        Match action = Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        string url = action.Success ? new System.Uri(new System.Uri(Url), WebUtility.HtmlDecode(action.Groups[1].Value)).ToString() : Url;
        return Send(url, body.ToString());
    }

    // Clicks a LinkButton, a grid's link or another control that posts back through __doPostBack.
    public string PostBack(string target, string argument = "")
    {
        return Post(new Dictionary<string, string> { { "__EVENTTARGET", target }, { "__EVENTARGUMENT", argument } });
    }

    // Clicks a submit button.
    public string Click(string name, string text = "x", Dictionary<string, string> fields = null)
    {
        var f = fields ?? new Dictionary<string, string>();
        f[name] = text;
        return Post(f);
    }

    string Send(string url, string body)
    {
        var request = (HttpWebRequest)WebRequest.Create(url);
        request.CookieContainer = cookies;
        request.AllowAutoRedirect = true;
        request.Timeout = 120000;
        if (body != null)
        {
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            using (Stream s = request.GetRequestStream()) s.Write(bytes, 0, bytes.Length);
        }
        HttpWebResponse response;
        try { response = (HttpWebResponse)request.GetResponse(); }
        catch (WebException ex) when (ex.Response != null) { response = (HttpWebResponse)ex.Response; }
        using (response)
        using (var reader = new StreamReader(response.GetResponseStream()))
        {
            Url = response.ResponseUri.ToString();
            Html = reader.ReadToEnd();
        }
        return Html;
    }

    static string Attr(string tag, string name)
    {
        Match m = Regex.Match(tag, "\\s" + name + "\\s*=\\s*\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? m.Groups[1].Value : null;
    }
}
