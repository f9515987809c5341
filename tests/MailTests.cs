/*
 * Checks SendEmail against a throwaway SMTP server. Listen opens a loopback listener on port 25
 * before Send is called and records every line the client sends. The test then looks in that
 * transcript for the recipients, the subject, the base64 HTML body and the attachment name.
 * Another test deletes the EmailAdmin row of DBPrefTbl to get the missing-server message, then
 * restores it, then sends with nothing listening to get a result of -1. ReadFile is run inside a
 * page written into the ASP.NET host's directory.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

public class MailTests
{
    // A one-message SMTP server on 127.0.0.1:25 (the server DBPrefTbl's EmailAdmin row names); gives back what the client sent.
    static Task<string> Listen()
    {
        var l = new TcpListener(IPAddress.Loopback, 25);
        // The listener starts before the task is queued, so it is already accepting when Send
        // connects.
        l.Start();
        return Task.Run(() =>
        {
            using (var c = l.AcceptTcpClient())
            {
                var r = new StreamReader(c.GetStream());
                var w = new StreamWriter(c.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                var all = new StringBuilder();
                bool data = false;
                w.WriteLine("220 test");
                // Every line read, commands and message data alike, is appended after it is
                // handled. In DATA mode only a lone dot ends the message. Otherwise DATA gets 354,
                // QUIT gets 221 and ends the loop, and any other command gets 250.
                for (string line; (line = r.ReadLine()) != null; all.AppendLine(line))
                    if (data) { if (line == ".") { data = false; w.WriteLine("250 OK"); } }
                    else if (line.StartsWith("DATA")) { data = true; w.WriteLine("354 go on"); }
                    else if (line.StartsWith("QUIT")) { w.WriteLine("221 bye"); break; }
                    else w.WriteLine("250 OK");
                // Stopping the listener frees port 25 for the next test that calls Listen.
                l.Stop();
                return all.ToString();
            }
        });
    }

    static string Send(string attachment, out int intResult)
    {
        intResult = 0;
        string result = "";
        return new SendEmail().SendMail("from@test.local", "to@test.local", "cc@test.local", "bcc@test.local", attachment, "Weekly report", "<b>Sales up</b>", ref intResult, ref result);
    }

    [Fact]
    public async Task MailGoesToTheServerOfEmailAdminWithCopiesAndAttachment()
    {
        string file = Path.Combine(Path.GetTempPath(), "att" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllText(file, "attached");
        var got = Listen();
        int i;
        Assert.Equal("Successfull", Send(file, out i));
        string m = await got;
        Assert.Equal(0, i);
        foreach (var to in new[] { "to", "cc", "bcc" }) Assert.Contains("RCPT TO:<" + to + "@test.local>", m);
        Assert.Contains("Subject: Weekly report", m);
        // The regex takes the first non-space run after the HTML part's headers. Its base64
        // decoding must end with the body that Send passed.
        string html = Regex.Match(m, "text/html; charset=utf-8\\s+content-transfer-encoding: base64\\s+(\\S+)").Groups[1].Value;
        Assert.EndsWith("<b>Sales up</b>", Encoding.UTF8.GetString(Convert.FromBase64String(html)));
        Assert.Contains("filename=" + Path.GetFileName(file), m);
        File.Delete(file);
    }

    [Fact]
    public void NoEmailAdminRowOrNoServerIsReported()
    {
        int i;
        var row = Db.Table("SELECT * FROM DBPrefTbl WHERE ProcessID = 'EmailAdmin'").Rows[0];
        Db.Exec("DELETE FROM DBPrefTbl WHERE ProcessID = 'EmailAdmin'");
        try { Assert.Equal("Cannot find SMTP Server.", Send("", out i)); }
        finally
        {
            Db.Exec("INSERT INTO DBPrefTbl (ProcessID, SMTPServerName, SMTPEMailAddress, SMTPEMailPassword) VALUES ('EmailAdmin', @s, @a, @p)",
                "@s", row["SMTPServerName"], "@a", row["SMTPEMailAddress"], "@p", row["SMTPEMailPassword"]);
        }
        // The missing-row case leaves intResult at 0. The second send has the row back but nothing
        // listening, so it gives -1 and nothing after the colon.
        Assert.Equal(0, i);
        Assert.Equal("Mail Unsuccessful : ", Send("", out i));
        Assert.Equal(-1, i);
    }

    [Fact]
    public void ReadFileReadsAFileOfTheSite()
    {
        var h = AspHost.Get();
        File.WriteAllText(Path.Combine(AspHost.Dir, "mail.htm"), "Dear <b>customer</b>");
        File.WriteAllText(Path.Combine(AspHost.Dir, "read.aspx"), "<%= new SendEmail().ReadFile(\"mail.htm\") %>|<%= new SendEmail().ReadFile(\"none.htm\") %>|");
        // A file that exists comes back as is, and a missing one gives an empty string, hence the
        // two bars with nothing between them.
        Assert.Equal("Dear <b>customer</b>||", h.Request("read.aspx", "", null));
    }
}
