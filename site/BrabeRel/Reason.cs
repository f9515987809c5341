/*
 * Lookups over the reason, reason-category, disposition and opportunity tables, each returning a
 * status string and delivering its data through an out parameter. Every method opens the
 * instance's connection and proceeds only when the open result is "Success". It then runs one
 * query built into the shared Global object, reads the first row or fills a table, and closes the
 * connection; an exception is caught and its message becomes the status. Single-value lookups
 * leave a default (0, false or null) when nothing matches, while the two list methods fill a
 * DataTable that is empty on no match and null on failure. The count and percentage methods group
 * a user's or a closer's opportunities by ReasonID and keep only the requested reason.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace BrabeRel
{
    public class Reason
    {
        #region Variables

        /// <summary>
        /// Shared by all methods. sqlCom, sqlDr and sqlDa are replaced on each call, so calls on
        /// one instance must not overlap.
        /// </summary>
        DBConnection dbcon = new DBConnection();
        /// <summary>
        /// Holds the most recent open or close result and query text. Each call overwrites both.
        /// </summary>
        Global globalobj = new Global();

        #endregion

        #region Reason Methods

        //--------------------------------------------------------------------- 
        // Select Reasons Categories from SQL database
        //--------------------------------------------------------------------- 
        public string SelectReasonCategories(out DataTable resultdt)
        {
            // On open failure or exception the out table is null. When the query simply matches
            // nothing, it is an empty table, so callers must test for null before reading rows.
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultdt = new DataTable();
                    // The inner join pairs each category with the disposition whose DispositionID
                    // equals its CategoryID and uses that disposition's Label, aliased Category,
                    // as the name. Categories with no such disposition and CategoryID 0 are left
                    // out, and rows come back in CategoryID order.
                    globalobj.sqlquery = "SELECT dbo.ReasonCatTbl.CategoryID, dbo.DispositionTbl.Label as Category FROM dbo.ReasonCatTbl INNER JOIN dbo.DispositionTbl ON dbo.ReasonCatTbl.CategoryID = dbo.DispositionTbl.DispositionID  Where ReasonCatTbl.CategoryID <> 0 ORDER BY dbo.ReasonCatTbl.CategoryID";
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    // Fill runs on the connection opened above and loads all rows into the table,
                    // so no reader has to be closed before CloseConnection.
                    dbcon.sqlDa.Fill(resultdt);
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    resultdt = null;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                resultdt = null;
                return globalobj.retstring;
            }
            return status;
        }

        //--------------------------------------------------------------------- 
        // Select Reasons from SQL database based on category Id
        //--------------------------------------------------------------------- 
        public string SelectReasons(int CategoryId, out DataTable resultdt)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultdt = new DataTable();
                    // Returns the ReasonID and Reason columns for one category, ordered by
                    // DisplayOrder. A category with no reasons gives an empty table, not null.
                    globalobj.sqlquery = "SELECT ReasonID, Reason FROM dbo.ReasonsTbl WHERE (CategoryID = " + CategoryId + ") ORDER BY DisplayOrder";
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDa.Fill(resultdt);
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    // Null here, as on open failure, distinguishes an error from a category that
                    // has no reasons.
                    resultdt = null;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                resultdt = null;
                return globalobj.retstring;
            }
            return status;
        }


        //--------------------------------------------------------------------- 
        // Get Reason from SQL database based on Reason Id
        //--------------------------------------------------------------------- 
        public string GetReason(int ReasonId, out string ReasonTitle)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT Reason FROM dbo.ReasonsTbl WHERE (ReasonID = " + ReasonId + ")";
                    // Unlike the Presentation getters, this defaults to null rather than an empty
                    // string. Null means there is no matching ReasonID or a step failed, while a
                    // NULL Reason column in a found row still reads as "".
                    ReasonTitle = null;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        ReasonTitle = dbcon.sqlDr["Reason"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    ReasonTitle = null;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                ReasonTitle = null;
                return globalobj.retstring;
            }
            return status;
        }
        //--------------------------------------------------------------------- 
        // Get Reason from SQL database based on Reason 
        //--------------------------------------------------------------------- 
        public string GetReasonId(string Reason, out int ReasonId)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The reason text is bound as a parameter, so it is compared as a value; a
                    // reason containing a quote needs no escaping.
                    globalobj.sqlquery = "SELECT ReasonId FROM dbo.ReasonsTbl WHERE (Reason = @Reason)";
                    ReasonId = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    // A null Reason is replaced by "", so the parameter always carries a string.
                    // The lookup then matches only rows whose Reason is empty.
                    dbcon.sqlCom.Parameters.AddWithValue("@Reason", Reason ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    // If several reasons share the same text, only the first row returned is used.
                    // No match leaves ReasonId at 0.
                    if (dbcon.sqlDr.Read())
                    {
                        // The id is read back as text and parsed with int.Parse. A value that does
                        // not parse lands in the catch, which resets ReasonId to 0.
                        ReasonId = int.Parse(dbcon.sqlDr["ReasonId"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    ReasonId = 0;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                ReasonId = 0;
                return globalobj.retstring;
            }
            return status;
        }
        //-------------------------------------------------------------------------------------
        // Get Consider Contact from RReasonsTbl from SQL database based on Reason Id
        //-------------------------------------------------------------------------------------
        public string ISConsiderContactByReasonID(int ReasonId, out bool ISConsdierContact)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT ConsiderContact FROM dbo.ReasonsTbl WHERE (ReasonID = " + ReasonId + ")";
                    // Defaults to false, so a missing ReasonID and a failure both read as not
                    // considered a contact.
                    ISConsdierContact = false;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // The stored value is converted to text and parsed: "True" or "False"
                        // gives the bool. A NULL gives "", which Convert.ToBoolean rejects, so the
                        // catch path sets false and the status becomes the exception message.
                        ISConsdierContact = Convert.ToBoolean(Convert.ToString(dbcon.sqlDr["ConsiderContact"]));
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    ISConsdierContact = false;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                ISConsdierContact = false;
                return globalobj.retstring;
            }
            return status;
        }
        //---------------------------------------------------------------------------------------
        // Get Disposition Label from SQL database based on Disposition Id
        //---------------------------------------------------------------------------------------
        public string GetDispositionLabel(int DispositionId, out string DispositionLabel)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT Label FROM dbo.DispositionTbl WHERE (DispositionID = " + DispositionId + ")";
                    // Defaults to null like GetReason, so null means no matching DispositionID or
                    // a failure, not an empty label.
                    DispositionLabel = null;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        DispositionLabel = dbcon.sqlDr["Label"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    DispositionLabel = null;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                DispositionLabel = null;
                return globalobj.retstring;
            }
            return status;
        }

        //--------------------------------------------------------------------- 
        // Get DisPosition from SQL database based on Disposition 
        //--------------------------------------------------------------------- 
        public string GetDispositionId(string Disposition, out int DispositionId)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The label is matched as a bound parameter against DispositionTbl.label. This
                    // is the reverse of GetDispositionLabel: text in, id out.
                    globalobj.sqlquery = "SELECT DispositionID FROM dbo.DispositionTbl WHERE (label = @Disposition)";
                    DispositionId = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    // A null Disposition becomes "", so only a disposition with an empty label
                    // could match.
                    dbcon.sqlCom.Parameters.AddWithValue("@Disposition", Disposition ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        DispositionId = int.Parse(dbcon.sqlDr["DispositionID"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    DispositionId = 0;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                DispositionId = 0;
                return globalobj.retstring;
            }
            return status;
        }

        //--------------------------------------------------------------------- 
        // Get Total number of Ops for call made by user with specific Reason Id
        //--------------------------------------------------------------------- 
        public string GetTotalOps(int ReasonID, string UserID, out int TOps)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Grouping by ReasonID and keeping only the requested group through HAVING
                    // gives at most one row. For a user with 3 opportunities under reason 5 and 2
                    // under reason 7, asking for reason 5 gives Total 3. A reason the user never
                    // used gives no row, so TOps stays 0.
                    globalobj.sqlquery = "SELECT COUNT(*) AS Total FROM dbo.OpportunityTbl WHERE (UserId = @UserID) GROUP BY ReasonID" +
                                         " HAVING (ReasonID = " + ReasonID + ")";
                    TOps = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    // UserID is bound as a parameter while ReasonID, an int, is written into the
                    // query text. A null UserID becomes "" and matches only rows with an empty
                    // UserId.
                    dbcon.sqlCom.Parameters.AddWithValue("@UserID", UserID ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        TOps = int.Parse(dbcon.sqlDr["Total"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    TOps = 0;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                TOps = 0;
                return globalobj.retstring;
            }
            return status;
        }
        //--------------------------------------------------------------------- 
        // Get Total Percentage of Ops for call made by user with specific Reason Id
        //--------------------------------------------------------------------- 
        public string GetTotalOpsPercent(int ReasonID, string UserID, out float TOpsPercent)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The subquery counts all of the user's opportunities; the outer query counts
                    // those under the requested reason. Multiplying by 100.00 makes the division
                    // decimal rather than integer, so 1 of 8 gives 12.5 and 3 of 8 gives 37.5
                    // instead of 0.
                    globalobj.sqlquery = "SELECT 100.00*COUNT(*)/(SELECT COUNT(*) AS TotalPercent FROM dbo.OpportunityTbl WHERE (UserId = @UserID))" +
                                         " AS TotalPercent FROM dbo.OpportunityTbl WHERE (UserId = @UserID) GROUP BY ReasonID HAVING" +
                                         " (ReasonID =" + ReasonID + ")";
                    TOpsPercent = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserID", UserID ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // Decimal.Round with no mode rounds a midpoint to the even neighbour, so
                        // 12.5 becomes 12 and 37.5 becomes 38. The result then goes through text
                        // into a float, and a reason with no rows for the user leaves it at 0.
                        TOpsPercent = float.Parse(Decimal.Round(Convert.ToDecimal(dbcon.sqlDr["TotalPercent"].ToString()), 0).ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    TOpsPercent = 0;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                TOpsPercent = 0;
                return globalobj.retstring;
            }
            return status;
        }


        //--------------------------------------------------------------------- 
        // Get Total number of Ops for call made by closer with specific Reason Id
        //--------------------------------------------------------------------- 
        public string GetTotalOpsForCloser(int ReasonID, string UserID, out int TOps)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Same grouping as GetTotalOps, but it filters on the Closer column, so it
                    // counts opportunities in which the given id is the closer.
                    globalobj.sqlquery = "SELECT COUNT(*) AS Total FROM dbo.OpportunityTbl WHERE (Closer=@UserID) GROUP BY ReasonID" +
                                         " HAVING (ReasonID = " + ReasonID + ")";
                    TOps = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    // The id is bound the same way; a null id becomes "" and matches only rows
                    // with an empty Closer.
                    dbcon.sqlCom.Parameters.AddWithValue("@UserID", UserID ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        TOps = int.Parse(dbcon.sqlDr["Total"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    TOps = 0;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                TOps = 0;
                return globalobj.retstring;
            }
            return status;
        }
        //-----------------------------------------------------------------------------
        // Get Total Percentage of Ops for call made by closer with specific Reason Id
        //-----------------------------------------------------------------------------
        public string GetTotalOpsPercentForCloser(int ReasonID, string UserID, out float TOpsPercent)
        {
            string status;
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Same percentage query as GetTotalOpsPercent, with both counts restricted to
                    // rows whose Closer equals the id. The base is therefore the closer's total: 2
                    // of 5 gives 40.
                    globalobj.sqlquery = "SELECT 100.00*COUNT(*)/(SELECT COUNT(*) AS TotalPercent FROM dbo.OpportunityTbl WHERE (Closer=@UserID))" +
                                         " AS TotalPercent FROM dbo.OpportunityTbl WHERE (Closer=@UserID ) GROUP BY ReasonID HAVING" +
                                         " (ReasonID =" + ReasonID + ")";
                    TOpsPercent = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserID", UserID ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // Same rounding as the user version: midpoint to even, then through text
                        // into a float.
                        TOpsPercent = float.Parse(Decimal.Round(Convert.ToDecimal(dbcon.sqlDr["TotalPercent"].ToString()), 0).ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    status = globalobj.retstring;

                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    TOpsPercent = 0;
                    status = ex.Message.ToString();
                }
            }
            else
            {
                TOpsPercent = 0;
                return globalobj.retstring;
            }
            return status;
        }
        #endregion
    }
}
