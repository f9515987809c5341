/*
 * Reads call center, team, user and CRM settings from SQL Server, one public method per value.
 * Each method returns a status string and hands the value back through an out parameter. Every
 * method takes the same path: open a new connection through DBConnection, run one SELECT, copy the
 * first row's column with ToString, close the reader and the connection, and return the close
 * result. The status is "Success" when all steps worked, DBConnection's "Failure: ..." text when
 * opening or closing failed, and the bare exception message when the query failed. Calls on one
 * instance reuse the same DBConnection and Global fields, overwriting the command, reader, adapter
 * and query text each time.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace BrabeRel
{
    /// <summary>
    /// Callers must compare the returned string with "Success" before using the out value, because
    /// every failure path still assigns a default: an empty string, a null DataSet, an array of two
    /// empty strings or a timeout of 2.
    /// </summary>
    public class CallCenter
    {
        /// <summary>
        /// Holds the connection, command, reader and adapter that every method here uses;
        /// OpenConnection replaces the connection on each call, so nothing carries over from the
        /// previous call.
        /// </summary>
        DBConnection dbcon = new DBConnection();
        /// <summary>
        /// Used as scratch space: retstring carries the status from OpenConnection to the check and
        /// on to the return, and sqlquery holds the SQL text of the current call.
        /// </summary>
        Global globalobj = new Global();

        //Only works for call centers
        //GetNews Method. Returns the news of the call center.
        public string GetNews(string CallCenterId, out string CCNews)
        {
            
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            // Any text other than "Success" is DBConnection's "Failure: ..." message, and the else
            // branch passes it straight back without running the query.
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Set before the query so that a call center id with no matching row still
                    // ends with "Success" and empty news.
                    CCNews = "";
                    //Query string to get the news
                    globalobj.sqlquery = "SELECT News FROM dbo.CallCenters WHERE (CallCenterID = @CallCenterID)";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    // A null id is sent as an empty string, so the parameter always has a value.
                    dbcon.sqlCom.Parameters.AddWithValue("@CallCenterID", CallCenterId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    // Only the first row is read; a NULL News column becomes an empty string,
                    // because DBNull's ToString returns one.
                    if (dbcon.sqlDr.Read())
                    {
                        CCNews = dbcon.sqlDr["News"].ToString();
                    }
                    // The status returned is the result of CloseConnection, so a failed close
                    // reports "Failure: ..." even though CCNews was already filled.
                    dbcon.sqlDr.Close() ;

                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();
                
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    CCNews = "";
                    // Errors close the connection and return the bare exception message with no
                    // "Failure: " prefix.
                    return ex.Message.ToString();
                }
            }
            else
            {
                CCNews = "";
                return globalobj.retstring;
            }
        }


        //GetTeamNews Method. Returns the News of the team
        public string GetTeamNews(string TeamId, out string TeamNews)
        {
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            // Same flow as GetNews, against dbo.TeamTbl and keyed by team id instead of call
            // center id.
            if (globalobj.retstring == "Success")
            {
                try
                {
                    TeamNews = "";
                    //Query string to get the team news
                    globalobj.sqlquery = "Select dbo.TeamTbl.News from dbo.TeamTbl where (TeamID=@TeamID)";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    // The team id is bound as a parameter; TeamNews stays empty when no TeamTbl
                    // row matches.
                    dbcon.sqlCom.Parameters.AddWithValue("@TeamID", TeamId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        TeamNews = dbcon.sqlDr["News"].ToString();
                    }
                    dbcon.sqlDr.Close();

                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    TeamNews = "";
                    // Query errors return the bare message here, while open and close failures
                    // carry a "Failure: " prefix; both differ from "Success".
                    return ex.Message.ToString();
                }
            }
            else
            {
                TeamNews = "";
                return globalobj.retstring;
            }
        }


        //Only works for call center  
        //Gets all the users in the call center
        public string SelectUsers(string CallCenter, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // A new DataSet is made on each call and handed to the caller; on any failure
                    // the caller gets null instead.
                    resultds = new DataSet();

                    // Name is FirstName and LastName joined by one space; with SQL Server's
                    // default null handling, a NULL in either column makes Name NULL.
                    globalobj.sqlquery = "SELECT FirstName + ' ' + LastName AS Name, UserID FROM dbo.Users WHERE (CallCenterID = @CallCenterID)";

                    // Fill runs the adapter's SelectCommand on the already open connection and
                    // puts the rows into a table named "tblUser" with columns Name and UserID. A
                    // call center with no users gives an empty table and still "Success".
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDa.SelectCommand.Parameters.AddWithValue("@CallCenterID", CallCenter ?? "");

                    //Fill the DataSet with query results
                    dbcon.sqlDa.Fill(resultds, "tblUser");


                    // Fill leaves a connection in the state it found it, so the connection opened
                    // above is still open and is closed here.
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    resultds = null;
                    return ex.Message.ToString();
                }
            }
            else
            {
                resultds = null;
                return globalobj.retstring;
            }
        }


        //Only works for call centers
        //GetStartTime Method. Returns the start time of the Marketing Center.
        public string GetSTime(string CallCenterId, out string STime)
        {
            
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                { 
                    // The column value goes through ToString, so a time or date type comes back as
                    // text in the application's current culture rather than as a typed value.
                    STime = "";

                    globalobj.sqlquery = "SELECT StartTime FROM dbo.CallCenters WHERE (CallCenterID = @CallCenterID)";


                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@CallCenterID", CallCenterId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    // If the call center id matches nothing, STime stays empty and the status is
                    // still "Success".
                    if (dbcon.sqlDr.Read())
                    {
                        //Get Start Time
                        STime = dbcon.sqlDr["StartTime"].ToString();
                    }

                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    STime = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                STime = "";
                return globalobj.retstring;
            }
        }



        //Only works for call centers
        //GetEndTime Method. Returns the end time of the Marketing Center.
        public string GetETime(string CallCenterId, out string ETime)
        {
            
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                { 
                    // Same shape as GetSTime but reads the EndTime column; the two are separate
                    // round trips, each opening and closing its own connection.
                    ETime = "";

                    globalobj.sqlquery = "SELECT EndTime FROM dbo.CallCenters WHERE (CallCenterID = @CallCenterID)";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@CallCenterID", CallCenterId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        //Get End Time
                        ETime = dbcon.sqlDr["EndTime"].ToString();
                    }


                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();
                
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    ETime = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                // Open failed: ETime is empty and the return is DBConnection's "Failure: ..."
                // text.
                ETime = "";
                return globalobj.retstring;
            }
        }


        //Only works for call centers
        //GetCompany Method. Returns the company of the call center
        public string GetCompany(string CallCenterId, out string Company)
        {
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT Company FROM dbo.CallCenters WHERE (CallCenterID = @CallCenterID)";

                    // Company is an out parameter, so every path must assign it; this empty
                    // default covers the no-row case and a NULL column.
                    Company = "";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@CallCenterID", CallCenterId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        //Get Company
                        Company = dbcon.sqlDr["Company"].ToString();
                    }


                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    // This close's own status is discarded; the caller receives the query's
                    // exception message.
                    dbcon.CloseConnection();
                    Company = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                Company = "";
                return globalobj.retstring;
            }
        }

        //Queries crm table 
        //GetCRMSTime Method. Returns the start time of the CRM(Push).
        public string GetCRMSTime(out string STime)
        {
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    STime = "";

                    // dbo.CRM is read with no WHERE or ORDER BY, so only the first row the server
                    // returns is used, whichever call center the caller belongs to.
                    globalobj.sqlquery = "SELECT StartTime FROM dbo.CRM";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    // No parameters are added because this query takes none.
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        //Get Start Time
                        STime = dbcon.sqlDr["StartTime"].ToString();
                    }


                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    STime = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                STime = "";
                return globalobj.retstring;
            }
        }


        //GetCRMETime Method. Returns the end time of the CRM(Pull).
        public string GetCRMETime(out string ETime)
        {
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    ETime = "";

                    // Reads EndTime from the first dbo.CRM row, the counterpart of GetCRMSTime's
                    // StartTime.
                    globalobj.sqlquery = "SELECT EndTime FROM dbo.CRM";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    // An empty dbo.CRM table leaves ETime empty while the status is still
                    // "Success".
                    if (dbcon.sqlDr.Read())
                    {
                        //Get End Time
                        ETime = dbcon.sqlDr["EndTime"].ToString();
                    }


                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    ETime = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                ETime = "";
                return globalobj.retstring;
            }
        }


        //Works for call centers
        //GetZipCode Method. Returns the zip code for the Marketing Center.
        public string GetZipCode(string CallCenterId, out string ZipCode)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Default for both the no-row case and a NULL Zip column.
                    ZipCode = "";

                    globalobj.sqlquery = "SELECT Zip FROM dbo.CallCenters WHERE (CallCenterID = @CallCenterID)";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@CallCenterID", CallCenterId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        //Get Zip Code
                        ZipCode = dbcon.sqlDr["Zip"].ToString();
                    }

                    // The reader is closed before the connection; the returned status then comes
                    // from CloseConnection.
                    dbcon.sqlDr.Close() ;

                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();
                
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    ZipCode = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                ZipCode = "";
                return globalobj.retstring;
            }
        }


        //Current DST dates only works for US  
        //GetUnitedStatesDSTDates Method. Returns DST dates in string array  
        public string GetUnitedStatesDSTDates(out string[] DSTdates)
        {
            // The array is created and emptied before the connection opens, so every path,
            // including an open failure, returns two elements: index 0 for DSTon and index 1 for
            // DSToff.
            DSTdates = new string[2];
            DSTdates[0]="";
            DSTdates[1]="";
            
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                { 
                    // Both columns come from the first dbo.CRM row in one query, whereas
                    // GetCRMDSTOn and GetCRMDSTOff each take their own round trip.
                    globalobj.sqlquery = "SELECT DSTon,DSToff FROM dbo.CRM";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        //Get DST values
                        DSTdates[0] = dbcon.sqlDr["DSTon"].ToString();
                        DSTdates[1] = dbcon.sqlDr["DSToff"].ToString();
                    }

                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();
                
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    // Both entries are reset, so a failure after DSTdates[0] was filled does not
                    // return one filled entry and one empty one.
                    DSTdates[0] = "";
                    DSTdates[1] = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                DSTdates[0] = "";
                DSTdates[1] = "";
                return globalobj.retstring;
            }
        }

        //GetClosersByTeamNCallcenter Method. Returns the closers of the selected call center for the selected team
        public string GetClosersByTeamNCallcenter(string CallCenter, int teamID, out DataSet resultds)
        {
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();

                    //Query string to get the closers
                    globalobj.sqlquery = "SELECT dbo.Users.FirstName + ' ' + dbo.Users.LastName AS Name,dbo.Users.UserID FROM dbo.Users INNER JOIN dbo.UserGroupTbl ON dbo.Users.UserID = dbo.UserGroupTbl.UserID WHERE (CallCenterID = @CallCenterID AND TEAMID=" + teamID + "AND dbo.UserGroupTbl.GroupID = 4)";

                  
                    // teamID is written into the SQL text as a number, while the call center id is
                    // bound through @CallCenterID. Only users joined to a UserGroupTbl row with
                    // GroupID 4 are returned, in a "tblUser" table shaped like SelectUsers'
                    // result.
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDa.SelectCommand.Parameters.AddWithValue("@CallCenterID", CallCenter ?? "");

                    //Fill the Dataset with results
                    dbcon.sqlDa.Fill(resultds, "tblUser");


                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    resultds = null;
                    return ex.Message.ToString();
                }
            }
            else
            {
                // Open failed, so no DataSet is built and the caller gets null with the "Failure:
                // ..." text.
                resultds = null;
                return globalobj.retstring;
            }
        }


        //Queries crm table
        //GetCRMDSTOn Method. Returns CRM's DST Start date.
        public string GetCRMDSTOn(out string DSTOn)
        {
            
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Returns only DSTOn, the same column GetUnitedStatesDSTDates places at index
                    // 0.
                    DSTOn = "";
                    //Query string to get the DST start date
                    globalobj.sqlquery = "SELECT DSTOn FROM dbo.CRM";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    // An empty dbo.CRM table or a NULL DSTOn both leave an empty string with
                    // "Success".
                    if (dbcon.sqlDr.Read())
                    {
                        DSTOn = dbcon.sqlDr["DSTOn"].ToString();
                    }
                    dbcon.sqlDr.Close() ;


                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();
                
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    DSTOn = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                DSTOn = "";
                return globalobj.retstring;
            }
        }


        //Queries crm table
        //GetCRMDSTOff Method. Returns CRM's DST End date.
        public string GetCRMDSTOff(out string DSTOff)
        {
            
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Returns only DSTOff, the same column GetUnitedStatesDSTDates places at index
                    // 1.
                    DSTOff = "";
                    //Query string to get the DST end date
                    globalobj.sqlquery = "SELECT DSTOff FROM dbo.CRM";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        // As with DSTOn, the value is passed on as text, and no date parsing
                        // happens here.
                        DSTOff = dbcon.sqlDr["DSTOff"].ToString();
                    }


                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    DSTOff = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                DSTOff = "";
                return globalobj.retstring;
            }
        }


        //Queries crm table
        //GetCRMTimeOut Method. Returns CRM's Timeout value.
        public string GetCRMTimeOut(out float timeOut)
        {
            
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // 2 is the fallback timeout, returned on every failure path and when dbo.CRM
                    // has no row.
                    timeOut = 2;
                    //Query string to get the timeout
                    globalobj.sqlquery = "SELECT Timeout FROM dbo.CRM";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        // float.Parse uses the current culture: "1.5" gives 1.5 where '.' is the
                        // decimal separator. A NULL Timeout becomes "" and throws FormatException,
                        // so the catch returns that message with timeOut 2.
                        timeOut = float.Parse(dbcon.sqlDr["Timeout"].ToString());
                    }


                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    timeOut = 2;
                    return ex.Message.ToString();
                }
            }
            else
            {
                // Open failed: the fallback of 2 is returned alongside the "Failure: ..." text.
                timeOut = 2;
                return globalobj.retstring;
            }
        }

    }
}
