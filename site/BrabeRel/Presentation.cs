/*
 * Reads single columns of one PresentationTbl row, chosen by PresentationID, and hands them back
 * through out parameters while the return value carries a status string. Every method follows one
 * sequence on the instance's shared connection object: open the connection, compare the open
 * result to "Success", build the query into the shared Global object, run a reader, read at most
 * one row, close the reader, then close the connection. The status is the open result when opening
 * fails, the exception message when the query or a conversion throws, and otherwise whatever
 * CloseConnection returns. Callers must inspect the status before trusting the out values.
 */
using System;
using System.Data.SqlClient;


namespace BrabeRel
{
    public class Presentation
    {
        #region Variables

        /// <summary>
        /// Connection holder reused by every method. Each call replaces its sqlCom and sqlDr, so
        /// one instance must not run two calls at once.
        /// </summary>
        DBConnection dbcon = new DBConnection();
        /// <summary>
        /// Scratch storage: retstring holds the latest open or close result and sqlquery the latest
        /// query text. Each call overwrites both.
        /// </summary>
        Global globalobj = new Global();

        #endregion

        #region Presentation Methods

        //--------------------------------------------------------------------- 
        // Retrive Presentation Script for a presentation from SQL Database
        //--------------------------------------------------------------------- 
        public string GetPresentationScript(int PresentationId, out string script)
        {
            // Left unassigned here; the try and the catch each set it, while the open-failure
            // branch returns directly without it.
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            // Only the exact string "Success" counts as an open connection. Any other text is
            // passed back unchanged as the status, and no query runs.
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT Script FROM dbo.PresentationTbl WHERE (PresentationID = " + PresentationId + ")";
                    // The out parameter gets a default before the reader runs, so a missing row
                    // leaves the caller an empty string rather than an unassigned value.
                    script = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    // At most one row is read. If several rows matched the id, only the first one
                    // the server returns is used.
                    if (dbcon.sqlDr.Read())
                    {
                        // A NULL Script column becomes an empty string through DBNull's ToString,
                        // so callers cannot tell a NULL from an empty script or a missing row.
                        script = dbcon.sqlDr["Script"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    // On success the status is CloseConnection's result, not a fixed value. A
                    // failure to close therefore shows up here even though the script was already
                    // read.
                    status = globalobj.retstring;
                }

                catch (Exception ex)
                {
                    // The close result is discarded here, so the exception message, for example
                    // from a missing column or a timeout, becomes the status.
                    dbcon.CloseConnection();
                    script = "";
                    status = ex.Message.ToString();
                }
            }
            else
            {
                script = "";
                // Returns before the try block, leaving script empty and passing back the open
                // result as the status.
                return globalobj.retstring;
            }
            return status;
        }

        //--------------------------------------------------------------------- 
        // Retrive Presentation Title for a presentation from SQL Database
        //--------------------------------------------------------------------- 
        public string GetPresentationTitle(int PresentationId, out string title)
        {
            // Uses the same open, query, first-row read and close sequence as
            // GetPresentationScript, reading the Title column instead.
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT Title FROM dbo.PresentationTbl WHERE (PresentationID = " + PresentationId + ")";
                    title = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // A NULL Title also reads as an empty string.
                        title = dbcon.sqlDr["Title"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    title = "";
                    status = ex.Message.ToString();
                }
            }
            else
            {
                title = "";
                return globalobj.retstring;
            }
            return status;
        }
        //--------------------------------------------------------------------- 
        // Get Campaign Id
        //--------------------------------------------------------------------- 
        //Purpose:Get Campaign Id
        public string GetCampaignId(int PresentationId, out string CampaignId)
        {
            // Uses the same sequence. CampaignID is returned as text, so a stored 42 comes back as
            // "42", and a missing row or NULL comes back as "".
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT CampaignID FROM dbo.PresentationTbl WHERE (PresentationID = " + PresentationId + ")";
                    CampaignId = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        CampaignId = dbcon.sqlDr["CampaignID"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    CampaignId = "";
                    status = ex.Message.ToString();
                }
            }
            else
            {
                CampaignId = "";
                return globalobj.retstring;
            }
            return status;

        }


        public string CheckMarketerCanSell(int PresentationID, out bool CanSell)
        {
            // Uses the same sequence, but the out value is a bool that stays false whenever the
            // row is missing or any step fails.
            string status;

            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "Select MarketerCanSell from dbo.PresentationTbl where presentationID=" + PresentationID;
                    CanSell = false;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // The column is turned into text and parsed: a bit value gives "True" or
                        // "False". A NULL gives "", which Convert.ToBoolean rejects with a
                        // FormatException, so the catch leaves CanSell false and the status
                        // becomes that exception's message.
                        CanSell = Convert.ToBoolean(dbcon.sqlDr["MarketerCanSell"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    CanSell = false;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                CanSell = false;
                return globalobj.retstring;
            }
            return status;
        }

        //For Getting Reubuttal Script
        public string GetPresentationReubuttalScript(int PresentationId, out string script)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // RebuttalScript is aliased to Script, so the read below uses the same column
                    // name as the other script getters.
                    globalobj.sqlquery = "SELECT RebuttalScript as Script FROM dbo.PresentationTbl WHERE (PresentationID = " + PresentationId + ")";
                    script = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        script = dbcon.sqlDr["Script"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }

                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    script = "";
                    status = ex.Message.ToString();
                }
            }
            else
            {
                script = "";
                return globalobj.retstring;
            }
            return status;
        }
        //For Getting terms Script
        public string GetPresentationtermsScript(int PresentationId, out string script)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // TermsScript is aliased to Script, so the same reader line as the other
                    // script getters applies.
                    globalobj.sqlquery = "SELECT TermsScript as Script FROM dbo.PresentationTbl WHERE (PresentationID = " + PresentationId + ")";
                    script = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        script = dbcon.sqlDr["Script"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }

                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    script = "";
                    status = ex.Message.ToString();
                }
            }
            else
            {
                script = "";
                return globalobj.retstring;
            }
            return status;
        }
        //For Getting Closer Script
        public string GetPresentationCloserScript(int PresentationId, out string script)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // CloserScript is aliased to Script for the same shared read pattern.
                    globalobj.sqlquery = "SELECT CloserScript as Script FROM dbo.PresentationTbl WHERE (PresentationID = " + PresentationId + ")";
                    script = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        script = dbcon.sqlDr["Script"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }

                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    script = "";
                    status = ex.Message.ToString();
                }
            }
            else
            {
                script = "";
                return globalobj.retstring;
            }
            return status;
        }

        //--------------------------------------------------------------------- 
        // Retrive Weblink for a presentation from SQL Database
        //--------------------------------------------------------------------- 
        public string GetSurveyWeblink(int PresentationId, out string weblink, out string weblinklabel, out string passLeadID)
        {
            // Three values come from one row. All three start empty and are reset to empty on
            // every failure path, so the caller never receives a partly filled set.
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT WebLink,WebLinkLabel,PassLeadID  FROM dbo.PresentationTbl WHERE (PresentationID = " + PresentationId + ")";
                    weblink = "";
                    weblinklabel = "";
                    passLeadID = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // The values are trimmed, so leading or trailing blanks stored in the
                        // table never reach the caller.
                        weblink = dbcon.sqlDr["WebLink"].ToString().Trim();
                        weblinklabel = dbcon.sqlDr["WebLinkLabel"].ToString().Trim();
                        // Convert.ToString also turns a NULL into an empty string. PassLeadID is
                        // handed back as text whatever its column type is.
                        passLeadID = Convert.ToString(dbcon.sqlDr["PassLeadID"]).Trim();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    weblink = "";
                    weblinklabel = "";
                    passLeadID = "";
                    status = ex.Message.ToString();
                }
            }
            else
            {
                weblink = "";
                weblinklabel = "";
                passLeadID = "";
                return globalobj.retstring;
            }
            return status;
        }
        #endregion





    }
}
