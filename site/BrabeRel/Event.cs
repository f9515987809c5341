/*
 * Reads an opportunity's event history from dbo.CRMTrans joined to dbo.EventTbl, so only
 * transactions whose EventID exists in EventTbl are seen. It follows CallCenter's open, query and
 * close sequence through its own DBConnection and Global: a "Success" or "Failure: ..." status
 * from the connection, or the bare exception message when a query fails. On failure the out
 * parameter gets an empty string or null. Integer ids are written into the SQL text, while the
 * user id in SelectCRMTrans is bound as a parameter.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Web.UI.WebControls;

namespace BrabeRel
{
    public class Event
    {
        DBConnection dbcon = new DBConnection();
        Global globalobj = new Global();


        /// <summary>
        /// Returns EventParam2 of the opportunity's newest transaction, using TOP 1 with CreatedOn
        /// descending. When two rows share the newest CreatedOn, the query does not fix which one
        /// is returned.
        /// </summary>
        public string GetLastReason(int OpportunityId,out string reason)
        {
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Stays empty when the opportunity has no transactions or the newest one has a
                    // NULL EventParam2.
                    reason = "";
                    //Query string to get the last reason
                    globalobj.sqlquery = "SELECT top 1 dbo.CRMTrans.EventParam2 FROM dbo.CRMTrans INNER JOIN dbo.EventTbl ON dbo.CRMTrans.EventID = dbo.EventTbl.EventID WHERE (dbo.CRMTrans.OpportunityID =" + OpportunityId + ") order by dbo.CRMTrans.CreatedOn desc";

                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        reason = dbcon.sqlDr["EventParam2"].ToString();
                    }


                    dbcon.sqlDr.Close();
                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();
                
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    reason = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                reason = "";
                return globalobj.retstring;
            }
        }

        //This method returns all the actions for the particular assigned opp. only works for closer
        //SelectCRMTrans Method. Returns all the actions for the particular assigned opp.
        public string SelectCRMTrans(int OpportunityId,string UserId, out DataSet resultds)
        {
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // CreatedOn is built from style 1 date text (mm/dd/yy), a space, and then the
                    // result of dbo.GetTZ_MarketerTimeWDST. That function is given @UserID and
                    // characters 13 to 19 of the style 0 text, which is the time part, e.g. "
                    // 3:07PM".
                    resultds = new DataSet();

                    //Query string to get data from CRMTrans table
                    globalobj.sqlquery = "SELECT CONVERT(VARCHAR, dbo.CRMTrans.CreatedOn, 1) + ' ' + dbo.GetTZ_MarketerTimeWDST(SUBSTRING(CONVERT(VARCHAR, dbo.CRMTrans.CreatedOn, 0), 13, 7),@UserID) AS CreatedOn "
                        + ", dbo.EventTbl.EventDescription,  dbo.CRMTrans.CRMTransId as ID, dbo.CRMTrans.EventParam2 AS Reason "
                        + "FROM dbo.CRMTrans INNER JOIN dbo.EventTbl ON dbo.CRMTrans.EventID = dbo.EventTbl.EventID WHERE (dbo.CRMTrans.OpportunityID = " + OpportunityId + ")  order by dbo.CRMTrans.CreatedOn desc";


                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    // Only @UserID is a parameter. Rows go into table "tblCRMTrans" with columns
                    // CreatedOn, EventDescription, ID and Reason, newest first.
                    dbcon.sqlDa.SelectCommand.Parameters.AddWithValue("@UserID", UserId ?? "");

                    //Fill the dataset with the Query results
                    dbcon.sqlDa.Fill(resultds, "tblCRMTrans");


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
                resultds = null;
                return globalobj.retstring;
            }
        }
        
        //For closer and admins only
        //SelectCRMTransDetails Method.Returns details of the opp. updates
        public string SelectCRMTransDetails(int CRMTransId,out Hashtable resulthash)
        {
            //Open SQL connection
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // An empty Hashtable means the CRMTransId matched nothing; null means a
                    // failure.
                    resulthash = new Hashtable();
                    // CreatedOn uses the same date and time text as SelectCRMTrans but without the
                    // time zone function, so it shows the time as stored.
                    globalobj.sqlquery = "SELECT dbo.EventTbl.EventParam1 AS DispLabel, dbo.EventTbl.EventParam2 AS ReasonLabel, dbo.CRMTrans.EventParam1 AS Disposition, dbo.CRMTrans.EventParam2 AS Reason, dbo.CRMTrans.CallCenterID, CONVERT(VARCHAR, dbo.CRMTrans.CreatedOn, 1) + ' ' + SUBSTRING(CONVERT(VARCHAR, dbo.CRMTrans.CreatedOn, 0), 13, 7) AS CreatedOn, dbo.CRMTrans.Createdby FROM dbo.CRMTrans INNER JOIN dbo.EventTbl ON dbo.CRMTrans.EventID = dbo.EventTbl.EventID WHERE (dbo.CRMTrans.CRMTransId = " + CRMTransId + ")";


                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();

                    if (dbcon.sqlDr.Read())
                    {
                        // Keys mostly match the column aliases, but CallCenterID is stored as
                        // "CCId" and Createdby as "CreatedBy"; Hashtable keys are case-sensitive
                        // by default, so callers must use these exact keys.
                        resulthash.Add("DispLabel", dbcon.sqlDr["DispLabel"].ToString());
                        resulthash.Add("ReasonLabel", dbcon.sqlDr["ReasonLabel"].ToString());
                        resulthash.Add("Disposition", dbcon.sqlDr["Disposition"].ToString());
                        resulthash.Add("Reason", dbcon.sqlDr["Reason"].ToString());
                        resulthash.Add("CCId", dbcon.sqlDr["CallCenterID"].ToString());
                        resulthash.Add("CreatedOn", dbcon.sqlDr["CreatedOn"].ToString());
                        resulthash.Add("CreatedBy", dbcon.sqlDr["Createdby"].ToString());
                    }
                    dbcon.sqlDr.Close();

                    //Close SQL Connection
                    globalobj.retstring = dbcon.CloseConnection();

                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    resulthash = null;
                    return ex.Message.ToString();
                }
            }
            else
            {
                resulthash = null;
                return globalobj.retstring;
            }
        }
    }
}
