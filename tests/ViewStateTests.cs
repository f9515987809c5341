/*
 * Hosts ASP.NET inside the test process to check PersistViewStatePage. AspHost.Get builds the
 * application directory once, copying the test output into its bin and the test config in as
 * web.config. Request pushes a GET, or a form POST, through HttpRuntime and blocks until the
 * request ends. ViewStateTestPage puts the query value into ViewState on the first request and
 * writes ViewState back on every request. The postback can therefore echo the value only if the
 * state stored in ViewStateTbl under the __DATABASE_VIEWSTATE key was reloaded.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Web.Hosting;
using Xunit;

// ASP.NET hosted in the test process: an application directory of its own whose bin holds the test
// assemblies and whose web.config is the tests' config; tests write their pages into Dir.
public class AspHost : MarshalByRefObject
{
    static AspHost host;
    public static string Dir;

    public static AspHost Get()
    {
        // The host is made once and reused, so pages that different tests write into Dir share one
        // application.
        if (host != null) return host;
        Dir = Path.Combine(Path.GetTempPath(), "asphost" + Guid.NewGuid().ToString("N"));
        string bin = Path.Combine(Dir, "bin");
        Directory.CreateDirectory(bin);
        foreach (var f in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory)) File.Copy(f, Path.Combine(bin, Path.GetFileName(f)));
        File.Copy(Path.Combine(bin, "Tests.dll.config"), Path.Combine(Dir, "web.config"));
        // The temporary directory is deleted when the test domain unloads.
        AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(Dir, true);
        // CreateApplicationHost starts a separate application domain and returns a proxy to an
        // AspHost inside it, which is why the class derives from MarshalByRefObject.
        return host = (AspHost)ApplicationHost.CreateApplicationHost(typeof(AspHost), "/", Dir);
    }

    // Requests a page (posting form when given) and returns the response body.
    public string Request(string page, string query, string form)
    {
        var w = new StringWriter();
        var r = new Worker(page, query, form, w);
        HttpRuntime.ProcessRequest(r);
        // ProcessRequest may finish asynchronously. Waiting on Done, which EndOfRequest sets,
        // makes sure the writer holds the whole response before it is read.
        r.Done.WaitOne();
        return w.ToString();
    }

    class Worker : SimpleWorkerRequest
    {
        readonly byte[] body;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);
        public Worker(string page, string query, string form, TextWriter w) : base(page, query, w) { if (form != null) body = Encoding.UTF8.GetBytes(form); }
        public override string GetHttpVerbName() { return body == null ? "GET" : "POST"; }
        public override byte[] GetPreloadedEntityBody() { return body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override string GetKnownRequestHeader(int i)
        {
            // Headers are reported only for a POST. The form content type lets ASP.NET parse the
            // body as fields, and the length is the UTF-8 byte count.
            return body == null ? null : i == HeaderContentType ? "application/x-www-form-urlencoded" : i == HeaderContentLength ? body.Length.ToString() : null;
        }
        public override void EndOfRequest() { base.EndOfRequest(); Done.Set(); }
    }
}

public class ViewStateTestPage : PersistViewStatePage
{
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        // Only the first request seeds ViewState from the query. On a postback the value must come
        // from the restored state.
        if (!IsPostBack) ViewState["v"] = Request["v"];
        Response.Write("[" + ViewState["v"] + "]");
    }
}

public class ViewStateTests
{
    [Fact]
    public void ViewStateIsKeptInTheDatabaseAcrossAPostBack()
    {
        var h = AspHost.Get();
        File.WriteAllText(Path.Combine(AspHost.Dir, "vs.aspx"), "<%@ Page Inherits=\"ViewStateTestPage\" %><form runat=\"server\"></form>");
        string v = Guid.NewGuid().ToString("N"), html = h.Request("vs.aspx", "v=" + v, null);
        Assert.Contains("[" + v + "]", html);
        string guid = Regex.Match(html, "name=\"__DATABASE_VIEWSTATE\" value=\"([^\"]+)\"").Groups[1].Value;
        // Exactly one row exists under the key the page emitted, so the state was written to the
        // table.
        Assert.Equal(1, Convert.ToInt32(Db.Scalar("SELECT COUNT(*) FROM ViewStateTbl WHERE guid = @g", "@g", guid)));
        string vs = Regex.Match(html, "name=\"__VIEWSTATE\"[^>]*value=\"([^\"]*)\"").Groups[1].Value;
        // The postback sends no v, so the echoed value can only come from the view state looked up
        // by the guid. Posting __VIEWSTATE is what makes ASP.NET treat the request as a postback.
        Assert.Contains("[" + v + "]", h.Request("vs.aspx", "", "__VIEWSTATE=" + HttpUtility.UrlEncode(vs) + "&__DATABASE_VIEWSTATE=" + guid));
        Db.Exec("DELETE FROM ViewStateTbl WHERE guid = @g", "@g", guid);
    }
}
