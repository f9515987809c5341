/*
 * Reads and updates lead records in SQL Server, one lead id per call. Two methods copy a joined
 * lead-and-opportunity row into a Hashtable, two fetch a single LeadTbl column, and four write
 * (three LeadTbl updates and one DNCTbl insert). Every public method runs the same sequence: open
 * the shared connection, continue only on the exact text "Success", run one command, close the
 * reader if there is one, then close the connection and return its status string, with the data
 * handed back through an out parameter. On an exception the connection is closed, the out value
 * becomes null or 0, and the exception message is returned in place of the status, so callers must
 * check the returned string rather than catch. Command, reader and status live on fields shared by
 * all methods, so calls on one Lead instance must not overlap.
 */
using System;
using System.Data.SqlClient;
using System.Collections;
namespace BrabeRel

{public class Lead
{
    /// <summary>
    /// Holds the connection plus the current command and reader; each method replaces sqlCom and
    /// sqlDr, so their values only mean something during a single call.
    /// </summary>
    DBConnection dbcon = new DBConnection();

    /// <summary>
    /// Used here only as scratch space: retstring carries the open or close status, sqlquery the
    /// text of the last query, and retint the last affected-row count.
    /// </summary>
    Global globalobj = new Global();
    /// <summary>
    /// Returns the status string and fills resulthash with 18 string fields from the lead's first
    /// joined row; the keys are distinct literals, so Add never meets a duplicate.
    /// </summary>
    public string GetLeadDetails(int LeadId, out Hashtable resulthash)
    {
        globalobj.retstring = dbcon.OpenConnection();
        // Any other text is an error from OpenConnection and is passed straight back with
        // resulthash null.
        if (globalobj.retstring == "Success")
        {
            try
            { 
                // Created inside the try so that a failure partway through the Adds lets the catch
                // discard the partial table by setting it to null.
                resulthash = new Hashtable();
                // LeadId is an int, so it is spliced in as digits: for 42 the text holds
                // GetTZ_LeadZone(42) and LeadID = 42. The inner join returns no row for a lead
                // without an OpportunityTbl row. Under SQL Server's default null concatenation,
                // Name is NULL, and so an empty string, when either name part is NULL.
                globalobj.sqlquery = "SELECT FirstName + ' ' + LastName as Name,LeadType,Source,Fax,WebSite, Address1, Address2, City, State, Zip, Phone, AltPhone, Email,dbo.LeadTbl.CustomerID,Isnull(dbo.OpportunityTbl.Closer,'') as Closer,Isnull(dbo.OpportunityTbl.UserID,'') as Marketer, dbo.GetTZ_LeadZone(" + LeadId + ") AS LeadZone, dbo.GetTZ_LeadTimeWDST(GETUTCDate(), " + LeadId + ") AS LeadTime FROM dbo.LeadTbl inner join dbo.OpportunityTbl ON dbo.LeadTbl.LeadID = dbo.OpportunityTbl.LeadID WHERE (dbo.LeadTbl.LeadID = " + LeadId + ")";
                dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                // Only the first row is read, and further opportunity rows for the lead are
                // ignored. With no row, resulthash stays empty but non-null, and the status is
                // still returned.
                if (dbcon.sqlDr.Read())
	                {
                        // A database NULL arrives as DBNull, whose ToString gives an empty string,
                        // so every value stored in the table is a string and never null.
                        resulthash.Add("Name", dbcon.sqlDr["Name"].ToString());
                        resulthash.Add("Address1", dbcon.sqlDr["Address1"].ToString());
                        resulthash.Add("Address2", dbcon.sqlDr["Address2"].ToString());
                        resulthash.Add("City", dbcon.sqlDr["City"].ToString());
                        resulthash.Add("Closer", dbcon.sqlDr["Closer"].ToString());
                        resulthash.Add("State", dbcon.sqlDr["State"].ToString());
                        resulthash.Add("Zip", dbcon.sqlDr["Zip"].ToString());
                        resulthash.Add("Phone", dbcon.sqlDr["Phone"].ToString());
                        resulthash.Add("AltPhone", dbcon.sqlDr["AltPhone"].ToString());
                        resulthash.Add("Email", dbcon.sqlDr["Email"].ToString());
                        resulthash.Add("LeadZone", dbcon.sqlDr["LeadZone"].ToString());
                        resulthash.Add("LeadTime", dbcon.sqlDr["LeadTime"].ToString());
                        resulthash.Add("Fax", dbcon.sqlDr["Fax"].ToString());
                        resulthash.Add("WebSite", dbcon.sqlDr["WebSite"].ToString());
                        resulthash.Add("Source", dbcon.sqlDr["Source"].ToString());
                        resulthash.Add("LeadType", dbcon.sqlDr["LeadType"].ToString());
                        resulthash.Add("CustomerID", dbcon.sqlDr["CustomerID"].ToString());
                        resulthash.Add("Marketer", dbcon.sqlDr["Marketer"].ToString());
	                }
                // The reader has to be closed before the connection is closed. An exception above
                // skips both closes, and the catch closes the connection, which closes the reader
                // with it.
                dbcon.sqlDr.Close();
                // The method's result is whatever CloseConnection reports, not the earlier open
                // status.
                globalobj.retstring = dbcon.CloseConnection();
                return globalobj.retstring; 
            }
            catch (Exception ex)
            { 
                // The close status is dropped here because the exception message takes its place
                // as the return value.
                dbcon.CloseConnection();
                // Null rather than empty marks a failure, which keeps it apart from a lead that
                // simply was not found.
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

    /// <summary>
    /// Follows the same flow and failure handling as GetLeadDetails, but selects every column of
    /// both tables plus the computed ones and copies 50 named fields.
    /// </summary>
    public string GetLeadAllDetails(int LeadId, out Hashtable resulthash)
    {
        globalobj.retstring = dbcon.OpenConnection();
        if (globalobj.retstring == "Success")
        {
            try
            {
                resulthash = new Hashtable();
                // Closer and Marketer are aliased after *, so the reads below must get the ISNULL
                // versions, or a null column from the other table may be read instead.
                globalobj.sqlquery = "SELECT *,FirstName + ' ' + LastName as Name,Isnull(dbo.OpportunityTbl.Closer,'') as Closer,Isnull(dbo.OpportunityTbl.UserID,'') as Marketer, dbo.GetTZ_LeadZone(" + LeadId + ") AS LeadZone, dbo.GetTZ_LeadTimeWDST(GETUTCDate(), " + LeadId + ") AS LeadTime FROM dbo.LeadTbl inner join dbo.OpportunityTbl ON dbo.LeadTbl.LeadID = dbo.OpportunityTbl.LeadID WHERE (dbo.LeadTbl.LeadID = " + LeadId + ")";
                dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                if (dbcon.sqlDr.Read())
                {
                    resulthash.Add("Name", dbcon.sqlDr["Name"].ToString());
                    // * already holds LeadTbl's own Closer, which the name would find first, so
                    // the ISNULL alias is read by its place, fourth from the end.
                    resulthash.Add("Closer", dbcon.sqlDr[dbcon.sqlDr.FieldCount - 4].ToString());
                    resulthash.Add("LeadZone", dbcon.sqlDr["LeadZone"].ToString());
                    resulthash.Add("LeadTime", dbcon.sqlDr["LeadTime"].ToString());
                    resulthash.Add("Marketer", dbcon.sqlDr["Marketer"].ToString());
                    // LeadID exists in both tables; a lookup by name gets the first match, the
                    // LeadTbl column, and the join condition makes the two values equal anyway.
                    resulthash.Add("LeadID", dbcon.sqlDr["LeadID"].ToString());
                    resulthash.Add("ClientID", dbcon.sqlDr["ClientID"].ToString());
                    resulthash.Add("CustomerID", dbcon.sqlDr["CustomerID"].ToString());
                    resulthash.Add("Class", dbcon.sqlDr["Class"].ToString());
                    resulthash.Add("CCBatch", dbcon.sqlDr["CCBatch"].ToString());
                    resulthash.Add("CallCenterID", dbcon.sqlDr["CallCenterID"].ToString());
                    resulthash.Add("Company", dbcon.sqlDr["Company"].ToString());
                    resulthash.Add("FirstName", dbcon.sqlDr["FirstName"].ToString());
                    resulthash.Add("MI", dbcon.sqlDr["MI"].ToString());
                    resulthash.Add("LastName", dbcon.sqlDr["LastName"].ToString());
                    resulthash.Add("Address1", dbcon.sqlDr["Address1"].ToString());
                    resulthash.Add("Address2", dbcon.sqlDr["Address2"].ToString());
                    resulthash.Add("City", dbcon.sqlDr["City"].ToString());
                    resulthash.Add("State", dbcon.sqlDr["State"].ToString());
                    resulthash.Add("Zip", dbcon.sqlDr["Zip"].ToString());
                    resulthash.Add("Country", dbcon.sqlDr["Country"].ToString());
                    resulthash.Add("Phone", dbcon.sqlDr["Phone"].ToString());
                    resulthash.Add("Fax", dbcon.sqlDr["Fax"].ToString());
                    resulthash.Add("AltPhone", dbcon.sqlDr["AltPhone"].ToString());
                    resulthash.Add("Email", dbcon.sqlDr["Email"].ToString());
                    resulthash.Add("Source", dbcon.sqlDr["Source"].ToString());
                    resulthash.Add("LastTransDate", dbcon.sqlDr["LastTransDate"].ToString());
                    resulthash.Add("LastTransAmount", dbcon.sqlDr["LastTransAmount"].ToString());
                    resulthash.Add("LastPayType", dbcon.sqlDr["LastPayType"].ToString());
                    resulthash.Add("AltID", dbcon.sqlDr["AltID"].ToString());
                    resulthash.Add("Active", dbcon.sqlDr["Active"].ToString());
                    resulthash.Add("Notes", dbcon.sqlDr["Notes"].ToString());
                    resulthash.Add("TimeZone", dbcon.sqlDr["TimeZone"].ToString());
                    resulthash.Add("Status", dbcon.sqlDr["Status"].ToString());
                    resulthash.Add("Reassigned", dbcon.sqlDr["Reassigned"].ToString());
                    resulthash.Add("ReassignDate", dbcon.sqlDr["ReassignDate"].ToString());
                    resulthash.Add("CreatedOn", dbcon.sqlDr["CreatedOn"].ToString());
                    resulthash.Add("CreatedBy", dbcon.sqlDr["CreatedBy"].ToString());
                    resulthash.Add("TeamID", dbcon.sqlDr["TeamID"].ToString());
                    resulthash.Add("MediaCode", dbcon.sqlDr["MediaCode"].ToString());
                    resulthash.Add("Salutation", dbcon.sqlDr["Salutation"].ToString());
                    resulthash.Add("CRMBatch", dbcon.sqlDr["CRMBatch"].ToString());
                    resulthash.Add("WebSite", dbcon.sqlDr["WebSite"].ToString());
                    resulthash.Add("UpdatedBy", dbcon.sqlDr["UpdatedBy"].ToString());
                    resulthash.Add("UpdatedOn", dbcon.sqlDr["UpdatedOn"].ToString());
                    resulthash.Add("LeadType", dbcon.sqlDr["LeadType"].ToString());
                    resulthash.Add("CampaignID", dbcon.sqlDr["CampaignID"].ToString());
                    resulthash.Add("Reason", dbcon.sqlDr["Reason"].ToString());
                    resulthash.Add("InitialPresentationID", dbcon.sqlDr["InitialPresentationID"].ToString());
                    resulthash.Add("Recycled", dbcon.sqlDr["Recycled"].ToString());
                }
                dbcon.sqlDr.Close();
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

    /// <summary>
    /// Inserts one DNCTbl row and reports ExecuteNonQuery's affected-row count through result,
    /// normally 1. Result is 0 both when the open fails and when the insert throws, so only the
    /// returned string tells success from failure.
    /// </summary>
    public string AddDNC(int LeadId, string ClientId, string CampaignId, string Phone, string CreatedOn, out int result)
    {
        globalobj.retstring = dbcon.OpenConnection();
        if (globalobj.retstring == "Success")
        {
            try
            {
                // Only LeadId is concatenated, and as an int it contributes nothing but digits;
                // the four string arguments travel as parameters.
                dbcon.sqlCom = new SqlCommand("Insert into DNCTbl (LeadID, ClientID, CampaignID, Phone, CreatedOn) values(" + LeadId + ", @ClientID, @CampaignID, @Phone, @CreatedOn)", dbcon.sqlCon);
                // A parameter given a null value is not sent at all and the command fails. Null
                // arguments are therefore stored as empty strings, never as database NULL.
                dbcon.sqlCom.Parameters.AddWithValue("@ClientID", ClientId ?? string.Empty);
                dbcon.sqlCom.Parameters.AddWithValue("@CampaignID", CampaignId ?? string.Empty);
                dbcon.sqlCom.Parameters.AddWithValue("@Phone", Phone ?? string.Empty);
                dbcon.sqlCom.Parameters.AddWithValue("@CreatedOn", CreatedOn ?? string.Empty);
                globalobj.retint = dbcon.sqlCom.ExecuteNonQuery();
                result = globalobj.retint;
                globalobj.retstring = dbcon.CloseConnection();
                return globalobj.retstring;
            }
            catch (Exception ex)
            { 
                dbcon.CloseConnection();
                result = 0; 
                return ex.Message.ToString(); 
            }
        }
        else
        {
            result = 0; ;
            return globalobj.retstring;
        }
    }

    /// <summary>
    /// Reads LeadTbl.ClientID for one lead into ClientId, with the same open, close and error
    /// handling as the other readers.
    /// </summary>
    public string GetClientId(int LeadId, out string ClientId)
    {
        globalobj.retstring = dbcon.OpenConnection();
        if (globalobj.retstring == "Success")
        {
            try
            {
                globalobj.sqlquery = "SELECT ClientID FROM dbo.LeadTbl WHERE (LeadID = " + LeadId + ")";
                // Set before executing so a missing lead yields null, while a lead whose ClientID
                // is NULL yields an empty string through DBNull.ToString.
                ClientId = null;
                dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                if (dbcon.sqlDr.Read())
                {
                    ClientId = dbcon.sqlDr["ClientID"].ToString();
                }
                dbcon.sqlDr.Close();
                globalobj.retstring = dbcon.CloseConnection();
                return globalobj.retstring;
            }
            catch (Exception ex)
            { 
                dbcon.CloseConnection();
                ClientId = null;
                return ex.Message.ToString(); 
            }
        }
        else
        {
            ClientId = null;
            return globalobj.retstring;
        }
    }

    /// <summary>
    /// Result is the number of rows updated. That is 0 when no lead has the id, which is also the
    /// value on failure, so the returned string must be checked.
    /// </summary>
    public string UpdateLeadPhone(int LeadId, string Phone, out int result)
    {
        globalobj.retstring = dbcon.OpenConnection();
        if (globalobj.retstring == "Success")
        {
            try
            {
                // Only the int LeadId is concatenated; a null Phone is written as an empty string
                // through the coalesce below.
                dbcon.sqlCom = new SqlCommand("Update LeadTbl set Phone=@Phone where LeadID=" + LeadId + "", dbcon.sqlCon);
                dbcon.sqlCom.Parameters.AddWithValue("@Phone", Phone ?? string.Empty);
                globalobj.retint = dbcon.sqlCom.ExecuteNonQuery();
                result = globalobj.retint;
                globalobj.retstring = dbcon.CloseConnection();
                return globalobj.retstring;
            }
            catch (Exception ex)
            {
                dbcon.CloseConnection();
                result = 0;
                return ex.Message.ToString();
            }
        }
        else
        {
            result = 0;
            return globalobj.retstring;
        }
    }
    
    public string UpdateLeadAltPhone(int LeadId, string Phone, out int result)
    {
        globalobj.retstring = dbcon.OpenConnection();
        if (globalobj.retstring == "Success")
        {
            try
            {
                dbcon.sqlCom = new SqlCommand("Update LeadTbl set AltPhone=@AltPhone where LeadID=" + LeadId + "", dbcon.sqlCon);
                dbcon.sqlCom.Parameters.AddWithValue("@AltPhone", Phone ?? string.Empty);
                globalobj.retint = dbcon.sqlCom.ExecuteNonQuery();
                result = globalobj.retint;
                globalobj.retstring = dbcon.CloseConnection();
                return globalobj.retstring;
            }
            catch (Exception ex)
            {
                dbcon.CloseConnection();
                result = 0;
                return ex.Message.ToString();
            }
        }
        else
        {
            result = 0;
            return globalobj.retstring;
        }
    }

    /// <summary>
    /// Writes the Status argument into the Active column, so LeadTbl's Status column, which
    /// GetLeadAllDetails reads, is not changed here.
    /// </summary>
    public string UpdateLeadStatus(int LeadId, string Status, out int result)
    {
        globalobj.retstring = dbcon.OpenConnection();
        if (globalobj.retstring == "Success")
        {
            try
            {
                dbcon.sqlCom = new SqlCommand("Update LeadTbl set Active=@Active where LeadID=" + LeadId + "", dbcon.sqlCon);
                dbcon.sqlCom.Parameters.AddWithValue("@Active", Status ?? string.Empty);
                globalobj.retint = dbcon.sqlCom.ExecuteNonQuery();
                result = globalobj.retint;               
                globalobj.retstring = dbcon.CloseConnection();
                return globalobj.retstring;
            }
            catch (Exception ex)
            {
                dbcon.CloseConnection();
                result = 0;
                return ex.Message.ToString();
            }
        }
        else
        {
            result = 0;
            return globalobj.retstring;
        }
    }

    /// <summary>
    /// Reads Closer from LeadTbl, whereas GetLeadDetails reports the ISNULL of
    /// OpportunityTbl.Closer, so the two can differ for one lead. Here a NULL Closer gives an empty
    /// string and a missing lead gives null.
    /// </summary>
    public string GetCloserbyLeadID(int LeadId, out string Closer)
    {
        globalobj.retstring = dbcon.OpenConnection();
        if (globalobj.retstring == "Success")
        {
            try
            {
                globalobj.sqlquery = "SELECT Closer FROM dbo.LeadTbl WHERE (LeadID = " + LeadId + ")";
                // Assigned before the query runs so that the no-row path still satisfies the out
                // parameter with null.
                Closer = null;
                dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                if (dbcon.sqlDr.Read())
                {
                    Closer = dbcon.sqlDr["Closer"].ToString();
                }
                dbcon.sqlDr.Close();
                globalobj.retstring = dbcon.CloseConnection();
                return globalobj.retstring;
            }
            catch (Exception ex)
            { 
                dbcon.CloseConnection();
                Closer = null;
                return ex.Message.ToString(); 
            }
        }
        else
        {
            Closer = null;
            return globalobj.retstring;
        }
    }
}}
