/*
 * Looks up single properties of a zip code in ZipCodesTbl, one query per method. Each method
 * follows the same sequence: open a connection, go on only if it returns "Success", run a
 * parameterized SELECT, read at most one row, then close the reader and the connection. The value
 * comes back in an out parameter, which defaults to "", 0 or false. The returned string is the
 * close-connection status, an exception message, or the failed open status. All methods of one
 * instance share its connection and status objects.
 */
using System;
using System.Data.SqlClient;
using System.Web;

namespace BrabeRel
{
    /// <summary>
    /// Get properties of a Zip code
    /// </summary>
    public class ZipCode
    {
        /// <summary>
        /// Gets TimeZone of the Zip code
        /// </summary>
        /// <param name="ZipCode"></param>
        /// <param name="TimeZone"></param>
        /// <returns></returns>
        public string GetTimeZone(string ZipCode, out string TimeZone)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // TOP (1) keeps one row when a zip code appears more than once; with no ORDER
                    // BY, the server decides which duplicate supplies TimeZone. GetCity and
                    // GetState leave out TOP but still read only the first row.
                    globalobj.sqlquery = "SELECT TOP (1) TimeZone FROM dbo.ZipCodesTbl WHERE (ZIPCode = @ZipCode)";
                    TimeZone = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    // A null ZipCode is sent as "", so the query runs and simply finds no row
                    // unless a row has an empty zip code.
                    dbcon.sqlCom.Parameters.AddWithValue("@ZipCode", ZipCode ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        TimeZone = dbcon.sqlDr["TimeZone"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    TimeZone = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                TimeZone = "";
                return globalobj.retstring;
            }
        }
        /// <summary>
        /// Gets UTC of the Zip code
        /// </summary>
        /// <param name="ZipCode"></param>
        /// <param name="UTC"></param>
        /// <returns></returns>
        public string GetUTC(string ZipCode, out float UTC)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Same lookup as GetTimeZone, but for the UTC column.
                    globalobj.sqlquery = "SELECT TOP (1) UTC FROM dbo.ZipCodesTbl WHERE (ZIPCode = @ZipCode)";
                    UTC = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@ZipCode", ZipCode ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // float.Parse uses the current culture: "-5" gives -5.0 under any culture,
                        // while "-3.5" needs a culture whose decimal separator is a period. A NULL
                        // UTC reads as "" and throws, which leaves UTC at 0 and returns the
                        // exception message.
                        UTC = float.Parse(dbcon.sqlDr["UTC"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    // A zip code that is not found also leaves UTC at 0, the same as a stored
                    // offset of zero; only exceptions and failed opens change the returned string.
                    UTC = 0;
                    return ex.Message.ToString();
                }
            }
            else
            {
                UTC = 0;
                return globalobj.retstring;
            }
        }

        public string isZipCodeExists(string ZipCode, out bool Status)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Status is true when at least one row has this zip code; duplicate rows do
                    // not change the answer.
                    globalobj.sqlquery = "SELECT ZipCode FROM dbo.ZipCodesTbl WHERE (ZIPCode = @ZipCode)";
                    Status = false;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@ZipCode", ZipCode ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        Status = true;
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    Status = false;
                    return ex.Message.ToString();
                }
            }
            else
            {
                Status = false;
                return globalobj.retstring;
            }
        }

        /// <summary>
        /// Gets City of the Zip Code
        /// </summary>
        /// <param name="ZipCode"></param>
        /// <param name="City"></param>
        /// <returns></returns>
        public string GetCity(string ZipCode, out string City)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // No TOP here. If the zip code has several rows, the first one the reader
                    // returns supplies City.
                    globalobj.sqlquery = "SELECT City FROM dbo.ZipCodesTbl WHERE (ZIPCode = @ZipCode)";
                    City = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@ZipCode", ZipCode ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        City = dbcon.sqlDr["City"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    City = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                City = "";
                return globalobj.retstring;
            }
        }
        /// <summary>
        /// Gets State of the Zip Code
        /// </summary>
        /// <param name="ZipCode"></param>
        /// <param name="State"></param>
        /// <returns></returns>
        public string GetState(string ZipCode, out string State)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The value comes from the StateName column; there is no column called State
                    // in this query.
                    globalobj.sqlquery = "SELECT StateName FROM dbo.ZipCodesTbl WHERE (ZIPCode = @ZipCode)";
                    State = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@ZipCode", ZipCode ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        State = dbcon.sqlDr["StateName"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    State = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                State = "";
                return globalobj.retstring;
            }
        }
        /// <summary>
        /// Gets DST of the Zip Code
        /// </summary>
        /// <param name="ZipCode"></param>
        /// <param name="DST"></param>
        /// <returns></returns>
        public string GetDST(string ZipCode, out string DST)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT TOP (1) DST FROM dbo.ZipCodesTbl WHERE (ZIPCode = @ZipCode)";
                    DST = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@ZipCode", ZipCode ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // The value is returned as the column's text form without further parsing:
                        // a bit column would read "True" or "False", and a NULL reads as "".
                        DST = dbcon.sqlDr["DST"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    DST = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                DST = "";
                return globalobj.retstring;
            }
        }

        /// <summary>
        /// Per-instance connection and status objects, shared by all six lookup methods of this
        /// class and overwritten on every call.
        /// </summary>
        private DBConnection dbcon = new DBConnection();
        private Global globalobj = new Global();
    }
    
}
