/*
 * Sends one HTML email through SMTP settings read from the DBPrefTbl row whose ProcessID is
 * 'EmailAdmin', and reads text files from the web application for use as content. SendMail returns
 * its outcome as a string and also writes it into the MailResult reference. intResult is changed
 * only on failure, to -1.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Data.SqlClient;
using System.Text;
using BrabeRel;
using System.Web;

public class SendEmail
{
    public SendEmail()
    {

    }
    /// <summary>
    /// This function will define the path of file required to replace keyboard
    /// </summary>
    /// <param name="FileName"></param>
    /// <returns></returns>
    public string ReadFile(string FileName)
    {
        // Server.MapPath resolves FileName against the current request, so this works only while a
        // request is being handled. Any failure there or in reading, including a missing file,
        // returns "" instead of throwing.
        try
        {
            string FilePath;
            FilePath = HttpContext.Current.Server.MapPath(FileName);
            StreamReader objStreamReader = File.OpenText(FilePath);
            string readContents = objStreamReader.ReadToEnd();
            objStreamReader.Close();
            return readContents;
        }
        catch (Exception)
        {
            return "";
        }
    }
    /// <summary>
    /// This function will set parameters required to send email
    /// </summary>
    /// <param name="From"></param>
    /// <param name="To"></param>
    /// <param name="CC"></param>
    /// <param name="BCC"></param>
    /// <param name="AttachmentFilePath"></param>
    /// <param name="Subject"></param>
    /// <param name="Body"></param>
    /// <param name="intResult"></param>
    /// <param name="MailResult"></param>
    /// <returns></returns>
    public string SendMail(string From, string To, string CC, string BCC, string AttachmentFilePath, string Subject, string Body, ref int intResult, ref string MailResult)
    {
        // Created per call, unlike the BrabeRel classes, so SendMail keeps no connection state
        // between calls.
        DBConnection dbcon = new DBConnection();
        try
        {
            String SMTPServerlName = null;
            String SMTPEMailAddress = null;
            String SMTPEMailPassword = null;

            // The open result is not checked. If the connection is not open, ExecuteReader below
            // throws and the catch reports failure.
            dbcon.OpenConnection();

            String sqlqury = "SELECT SMTPServerName, SMTPEMailAddress, SMTPEMailPassword FROM dbo.DBPrefTbl " +
                             "WHERE (ProcessID = 'EmailAdmin')";

            dbcon.sqlCom = new SqlCommand(sqlqury, dbcon.sqlCon);
            dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
            if (dbcon.sqlDr.Read())
            {
                SMTPServerlName = dbcon.sqlDr["SMTPServerName"].ToString();                
                SMTPEMailAddress = dbcon.sqlDr["SMTPEMailAddress"].ToString();
                SMTPEMailPassword = dbcon.sqlDr["SMTPEMailPassword"].ToString();
            }
            dbcon.sqlDr.Close();
            dbcon.CloseConnection();
            System.Net.Mail.SmtpClient SmtpServer = new System.Net.Mail.SmtpClient();
            // Null only when no 'EmailAdmin' row exists, since reading a row always assigns
            // strings.
            if (SMTPServerlName != null)
            {
                SmtpServer.Host = SMTPServerlName;  
                SmtpServer.Credentials = new System.Net.NetworkCredential(SMTPEMailAddress, SMTPEMailPassword);
                // Port 25 with SSL turned off below, so the server must accept plain SMTP with
                // these credentials.
                SmtpServer.Port = 25;
                //---------------------------------------------------------------------------------------------
                
                System.Net.Mail.MailMessage mail = new System.Net.Mail.MailMessage(From, To, Subject, Body);                
                
                // CC, BCC and AttachmentFilePath must not be null, since Trim is called on them.
                // CC and BCC each hold one address parsed by MailAddress, and an invalid one
                // throws into the catch.
                if (CC.Trim() != "")
                {
                    mail.CC.Add(new MailAddress(CC));
                }                
                
                if (BCC.Trim() != "")
                {
                    mail.Bcc.Add(new MailAddress(BCC));
                }

                System.Net.Mail.Attachment AttachMentFile = null;
                if (AttachmentFilePath.Trim() != "")
                {
                    // The Attachment constructor opens the file at once, so a missing path fails
                    // here, before any send.
                    AttachMentFile = new System.Net.Mail.Attachment(AttachmentFilePath);
                }
                if (AttachMentFile != null)
                {
                    mail.Attachments.Add(AttachMentFile);
                }
                mail.IsBodyHtml = true;
                SmtpServer.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                SmtpServer.EnableSsl = false;
                mail.SubjectEncoding = System.Text.Encoding.UTF8;
                mail.BodyEncoding = System.Text.Encoding.UTF8;
                // Disposing the message closes its attachment's file, whether the send succeeds
                // or fails.
                using (mail)
                {
                    SmtpServer.Send(mail);
                }
                MailResult = "Successfull";                
            }
            else
            {
                MailResult = "Cannot find SMTP Server.";
            }
            return MailResult;
        }
        catch (Exception)
        {
            dbcon.CloseConnection();
            // Every failure, from a bad address to an SMTP error, yields this same text and sets
            // intResult to -1.
            MailResult = "Mail Unsuccessful : " ;
            intResult = -1;
            return MailResult;
        }
    }
}
