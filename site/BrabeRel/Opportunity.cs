/*
 * Reads and updates opportunity records, callback schedules, per-user and per-team statistics, DRF
 * alert rows and CRM transaction rows in a SQL Server database. Nearly every public method follows
 * one pattern. It opens the connection held by the shared DBConnection and, only if that returns
 * "Success", builds one SQL statement or procedure call, runs it, closes the connection and
 * returns the close status. Any exception closes the connection and returns the exception message
 * instead. Results travel through out parameters, which fall back to a fixed value (0, an empty
 * string, null or DateTime.MinValue) on each failure path, so callers must check the returned
 * string before trusting them. All methods overwrite the same dbcon and globalobj fields, so one
 * instance should serve one call at a time.
 */
using System;
using System.Data;
using System.Web;
using System.Data.SqlClient;
namespace BrabeRel
{
	/// <summary>
	/// Each method opens and closes the connection itself, so the methods need no particular
	/// calling order. No result from one method is cached for another; every lookup goes back to
	/// the database.
	/// </summary>
	public class Opportunity
	{
		/// <summary>
		/// Shared connection holder. Each call parks its current SqlCommand, SqlDataReader or
		/// SqlDataAdapter in dbcon's sqlCom, sqlDr and sqlDa fields, replacing whatever the
		/// previous call left there.
		/// </summary>
		private DBConnection dbcon = new DBConnection();
		/// <summary>
		/// Scratch storage reused by every method: retstring carries the open status and then the
		/// value returned, sqlquery holds the SQL text and retint holds the affected-row count.
		/// </summary>
		private Global globalobj =new Global();
		private Event eventCore = new Event();

		/// <summary>
		/// One alert row for AddDRFAlertDetails, with fields in the same order as that INSERT's
		/// column list. The int fields are written straight into the SQL text, so an unset one is
		/// inserted as 0. The string fields become parameters, where null is stored as an empty
		/// string. vCreatedOn goes out as a datetime parameter, and an unset value is
		/// DateTime.MinValue, which lies below the SQL datetime range, so the insert fails and
		/// returns the error text.
		/// </summary>
		public struct DRFAlertTbl 
		{
			public int vBRIBERIXAlertID;
			public int vOpportunityID;
			public int vLeadID;
			public string vCustomerID;
			public string vCallCenterID;
			public string vCallCenter;
			public int vTeamID;
			public string vTeam;
			public string vClientID;
			public string vClientName;
			public string vCampaignID;
			public string vLeadType;
			public string vCloser;
			public string vCloserName;
			public string vUserId;
			public string vMarketerName;
			public int vPresentationID;
			public string vTitle;
			public string vOfferFamily;
			/// <summary>
			/// Kept as text and sent as a string parameter, so SQL Server converts it to whatever
			/// type the Amount column has; text it cannot convert makes the insert fail.
			/// </summary>
			public string vAmount;
			public string vCompany;
			public string vSalutation;
			public string vFirstName;
			public string vMI;
			public string vLastName;
			public string vPhone;
			public string vEmail;
			public string vTimeZone;
			public int vDuration;
			public string vStatus;
			public DateTime vCreatedOn;
			public string vCreatedBy;
		}
		/// <summary>
		/// Fills table tblOpportunity in a new DataSet with the active opportunities owned by
		/// UserId. A row appears only when the opportunity has a matching lead, presentation and
		/// disposition, because all three are inner joins. resultds is null whenever the return
		/// value is an error.
		/// </summary>
		public string SelectOpportunities(string UserId, out DataSet resultds)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
					resultds = new DataSet();
					// Phone keeps only the first three characters of the lead's number, and Title
					// reads like "12 - name" for presentation 12. LastContact is the date in
					// CONVERT style 1 (mm/dd/yy), or an empty string when it is NULL. LastContact2
					// passes the raw datetime through IsNull with '', which yields 1900-01-01
					// rather than empty text. Reason is NULL when no ReasonsTbl row matches,
					// because the inner ISNULL only applies to a row the subquery finds.
					globalobj.sqlquery = "SELECT CONVERT(VARCHAR, dbo.OpportunityTbl.CreatedOn, 1) as CreatedOn, dbo.OpportunityTbl.OpportunityID AS ID, dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS " +
										 "Name, SUBSTRING(dbo.LeadTbl.Phone, 1, 3) AS Phone, Convert(varchar,dbo.PresentationTbl.PresentationID) + ' - ' + dbo.PresentationTbl.Title as Title, dbo.GetTZ_LeadZone(dbo.LeadTbl.LeadID) AS LeadZone,Coalesce(convert(varchar,dbo.OpportunityTbl.LastContactedOn,1),'')  as LastContact,IsNull(dbo.OpportunityTbl.LastContactedOn,'') as LastContact2, dbo.GetTZ_LeadTimeWDST(GETUTCDate(),dbo.LeadTbl.LeadID) AS LeadTime," +
										 " dbo.DispositionTbl.Label AS Status,(SELECT ISNULL(Reason, '') AS Reason FROM dbo.ReasonsTbl WHERE(ReasonID = dbo.OpportunityTbl.ReasonID)) AS Reason FROM dbo.OpportunityTbl INNER JOIN" +
										 " dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID" +
										 " INNER JOIN dbo.DispositionTbl ON dbo.OpportunityTbl.DispositionID = dbo.DispositionTbl.DispositionID WHERE(dbo.OpportunityTbl.UserId=@UserId) AND" +
										 " (dbo.OpportunityTbl.Active = 'True')";
					// The connection is already open, so Fill leaves it open afterwards; the
					// explicit CloseConnection below is what releases it.
					dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
					AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
					dbcon.sqlDa.Fill(resultds, "tblOpportunity");
					// On success the method returns CloseConnection's own status text, not the
					// "Success" that came from OpenConnection.
					globalobj.retstring = dbcon.CloseConnection();
					return globalobj.retstring;
				}
				catch (Exception ex)
				{
					// The close status is discarded here so that the caller sees the original
					// exception message.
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
        /// <summary>
        /// Applies the same owner and Active filter as SelectOpportunities but without its joins.
        /// An opportunity lacking a lead, presentation or disposition row is therefore counted here
        /// yet missing from that listing.
        /// </summary>
        public string GetTotalOps(string UserId, out int TOps)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{ 
                    globalobj.sqlquery = "SELECT Count(*) as TOps FROM dbo.OpportunityTbl WHERE (dbo.OpportunityTbl.UserId = @UserId) AND (dbo.OpportunityTbl.Active = 'True')";
					TOps = 0;
					dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
					AddParameter(dbcon.sqlCom, "@UserId", UserId);
					dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
					// COUNT(*) without GROUP BY always yields exactly one row, so Read succeeds.
					// TOps is 0 only when nothing matches or when a failure occurred, and the
					// return string tells these apart.
					if (dbcon.sqlDr.Read())
					{
						TOps = int.Parse(dbcon.sqlDr["TOps"].ToString());
					}
					dbcon.sqlDr.Close();
					globalobj.retstring = dbcon.CloseConnection();
					return globalobj.retstring;
				}
				catch (Exception ex)
				{
					dbcon.CloseConnection();
					TOps = 0;
					return ex.Message.ToString();
				}
			}
			else
			{
				TOps = 0;
				return globalobj.retstring;
			}
		}

        /// <summary>
        /// Lists UserId's active opportunities whose callback falls on one calendar day. The
        /// callback moment is shown in the lead's zone (LeadTime) and in the user's zone (MTime) by
        /// the database's time-zone functions.
        /// </summary>
        public string SelectCallBacks(string UserId, string CallBackDate, out DataSet resultds)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
					resultds = new DataSet();
                    // The day test compares text. CallbackOn is rendered in CONVERT style 103
                    // (dd/mm/yyyy with leading zeros and a four-digit year), so CallBackDate must
                    // use exactly that form: day 5 of month 3 must arrive as 05/03 plus the year,
                    // and 5/3 matches nothing. The stored value is compared, not the zone-shifted
                    // one.
                    globalobj.sqlquery = "SELECT dbo.OpportunityTbl.OpportunityID AS ID, dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS Name, Substring(dbo.[LeadTbl].Phone,1,3) AS Phone, " +
                                        "dbo.PresentationTbl.Title, dbo.GetTZ_LeadZone(dbo.LeadTbl.LeadID) AS LeadZone, dbo.GetTZ_LeadTimeWDST(dbo.OpportunityTbl.CallbackOn, dbo.LeadTbl.LeadID) AS LeadTime, " +
                                        "dbo.GetTZ_MarketerTimeWDST(dbo.OpportunityTbl.CallbackOn, @UserId) AS MTime FROM dbo.OpportunityTbl INNER JOIN dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID " +
                                        "INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID WHERE (dbo.OpportunityTbl.UserId = @UserId) AND " +
                                        "(dbo.OpportunityTbl.Active = 'True') AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL) " +
                                        "AND (convert(varchar,OpportunityTbl.CallbackOn, 103) = @CallBackDate)";
					dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
					AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
					AddParameter(dbcon.sqlDa.SelectCommand, "@CallBackDate", CallBackDate);
					dbcon.sqlDa.Fill(resultds, "tblCallBacks");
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
        /// <summary>
        /// Counts the rows SelectCallBacks would list for the same day, but without its lead and
        /// presentation joins, so the count can be higher when one of those rows is missing. The
        /// column alias TOps is reused from GetTotalOps, which is why the read below looks up
        /// "TOps".
        /// </summary>
        public string GetTotalCallBacks(string UserId, string CallBackDate, out int TCallBacks)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
                    globalobj.sqlquery = "SELECT Count(*) as TOps FROM dbo.OpportunityTbl WHERE (dbo.OpportunityTbl.UserId = @UserId) AND (dbo.OpportunityTbl.Active = 'True')" +
                                        " AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL)" +
                                        " AND (convert(varchar,OpportunityTbl.CallbackOn, 103) = @CallBackDate)";
					TCallBacks = 0;
					dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
					AddParameter(dbcon.sqlCom, "@UserId", UserId);
					AddParameter(dbcon.sqlCom, "@CallBackDate", CallBackDate);
					dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
					if (dbcon.sqlDr.Read())
					{
						TCallBacks = int.Parse(dbcon.sqlDr["TOps"].ToString());
					}
					dbcon.sqlDr.Close();
					globalobj.retstring = dbcon.CloseConnection();
					return globalobj.retstring;
				}
				catch (Exception ex)
				{
					dbcon.CloseConnection();
					TCallBacks = 0;
					return ex.Message.ToString();
				}
			}
			else
			{
				TCallBacks = 0;
				return globalobj.retstring;
			}
		}
        /// <summary>
        /// Looks up one opportunity's PresentationID, with the id written into the SQL text as a
        /// number. PresID stays 0 when no row exists. A NULL PresentationID formats as empty text,
        /// which int.Parse rejects, so the call returns that exception message with PresID 0.
        /// </summary>
        public string GetPresentationId(int OpportunityId, out int PresID)
        {
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{ 
					globalobj.sqlquery = "SELECT PresentationID FROM dbo.OpportunityTbl WHERE (OpportunityID = " + OpportunityId + ")";
					PresID = 0;
					dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
					dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
					if (dbcon.sqlDr.Read())
					{
						PresID = int.Parse(dbcon.sqlDr["PresentationID"].ToString());
					}
					dbcon.sqlDr.Close();
					globalobj.retstring = dbcon.CloseConnection();
					return globalobj.retstring;
				}
				catch (Exception ex)
				{
					dbcon.CloseConnection();
					PresID = 0;
					return ex.Message.ToString();
				}
			}
			else
			{
				PresID = 0;
				return globalobj.retstring;
			}
		}

        /// <summary>
        /// Returns the callback time of one opportunity. The WHERE drops rows whose CallbackOn is
        /// NULL, so a missing row and an unset callback both leave DateTime.MinValue with a success
        /// status. Only CallbackOn is read even though SELECT * fetches every column.
        /// </summary>
        public string GetOpportinityparams(int OpportunityId, out DateTime CallbackOn)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
					globalobj.sqlquery = "SELECT * FROM dbo.OpportunityTbl WHERE ((OpportunityID = "+ OpportunityId + ") and  (dbo.OpportunityTbl.CallbackOn IS NOT NULL))";
					CallbackOn = DateTime.MinValue;
					dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
					dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // The value is turned into text and parsed back, both times with the
                        // current culture, so the round trip holds within one culture. Fractions
                        // of a second are lost because the default text form carries none.
                        CallbackOn = DateTime.Parse(dbcon.sqlDr["CallbackOn"].ToString());
                    }
					dbcon.sqlDr.Close();
					globalobj.retstring = dbcon.CloseConnection();
					return globalobj.retstring;
				}
				catch (Exception ex)
				{
					dbcon.CloseConnection();
					CallbackOn = DateTime.MinValue;
					return ex.Message.ToString();
				}
			}
			else
			{
				CallbackOn = DateTime.MinValue;
				return globalobj.retstring;
			}
		}
        /// <summary>
        /// Fetches the OfferFamily of the presentation linked to one opportunity. The opportunity
        /// filter sits in the inner join's ON clause, which selects the same row a WHERE would.
        /// OfferF is empty when the opportunity or its presentation is missing, and also when
        /// OfferFamily is NULL, since DBNull formats as empty text.
        /// </summary>
        public string GetOfferFamily(int OpportunityId, out string OfferF)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT  PresentationTbl.OfferFamily as OfferFamily " +
                                         " FROM  OpportunityTbl INNER JOIN  " +
                                         "  PresentationTbl ON OpportunityTbl.PresentationID = PresentationTbl.PresentationID " +
                                         " AND ( OpportunityTbl.OpportunityID =  " + OpportunityId + ")";
                    OfferF = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        OfferF = dbcon.sqlDr["OfferFamily"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    OfferF = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                OfferF = "";
                return globalobj.retstring;
            }
        }

        /// <summary>
        /// Looks up ClientTbl by ClientID, passed as a parameter. A missing client and a NULL name
        /// both give an empty ClientN with a success status. A failure also gives an empty ClientN
        /// but returns the error text.
        /// </summary>
        public string GetClientName(string ClientID, out string ClientN)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT ClientName FROM dbo.ClientTbl WHERE (ClientID = @ClientID)";
                    ClientN = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@ClientID", ClientID);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        ClientN = dbcon.sqlDr["ClientName"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    ClientN = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                ClientN = "";
                return globalobj.retstring;
            }
        }

        /// <summary>
        /// Reads the Notes of one opportunity; NULL notes and a missing row both give an empty
        /// string. UpdateOpportunityNotes and the UpdateOpportunityDetails overloads write this
        /// same column.
        /// </summary>
        public string GetNotes(int OpportunityId, out string Notes)
        {
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
					globalobj.sqlquery = "SELECT Notes FROM dbo.OpportunityTbl WHERE (OpportunityID = " + OpportunityId + ")";
					Notes = "";
					dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
					dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
					if (dbcon.sqlDr.Read())
					{
						Notes = dbcon.sqlDr["Notes"].ToString();
					}
					dbcon.sqlDr.Close();
					globalobj.retstring = dbcon.CloseConnection();
					return globalobj.retstring;
				}
				catch (Exception ex)
				{
					dbcon.CloseConnection();
					Notes = "";
					return ex.Message.ToString();
				}
			}
			else
			{
				Notes = "";
				return globalobj.retstring;
			}
        }
        /// <summary>
        /// Same pattern as GetPresentationId for LeadID: 0 when the row is missing, while a NULL
        /// LeadID fails int.Parse and returns the exception message.
        /// </summary>
        public string GetLeadId(int OpportunityId, out int LeadId)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT LeadID FROM dbo.OpportunityTbl WHERE (OpportunityID = " + OpportunityId + ")";
                    LeadId = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        LeadId = int.Parse(dbcon.sqlDr["LeadID"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    LeadId = 0;
                    return ex.Message.ToString();
                }
            }
            else
            {
                LeadId = 0;
                return globalobj.retstring;
            }
        }
		/// <summary>
		/// Returns the DispositionTbl label for one id. Here the fallback is null rather than an
		/// empty string: a missing disposition gives a null Label with a success status, while a
		/// NULL label in an existing row gives an empty string.
		/// </summary>
		public string GetDispositionlabelByID(int DisID, out string Label)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
					globalobj.sqlquery = "Select Label from DispositionTbl where DispositionID=" + DisID;
					Label = null; ;
					dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
					dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
					if (dbcon.sqlDr.Read())
					{
						Label = dbcon.sqlDr["Label"].ToString();
					}
					dbcon.sqlDr.Close();
					globalobj.retstring = dbcon.CloseConnection();
					return globalobj.retstring;
				}
				catch (Exception ex)
				{
					dbcon.CloseConnection();
					Label = null;
					return ex.Message.ToString();
				}
			}
			else
			{
				Label = null;
				return globalobj.retstring;
			}
		}

		

        /// <summary>
        /// CustId falls back to null, as in GetDispositionlabelByID, and a NULL CustomerID in an
        /// existing row yields an empty string instead.
        /// </summary>
        public string GetCustomerId(int OpportunityId, out string CustId)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT CustomerID FROM dbo.OpportunityTbl WHERE (OpportunityID = " + OpportunityId + ")";
                    CustId = null; ;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        CustId = dbcon.sqlDr["CustomerID"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    CustId = null;
                    return ex.Message.ToString();
                }
            }
            else
            {
                CustId = null;
                return globalobj.retstring;
            }
        }

        /// <summary>
        /// Closes out an opportunity with a sale amount. CallbackOn is always cleared here. Status
        /// is written to the Active column. result is the number of rows changed: 0 means the id
        /// was not found, and 0 is also returned on failure. Amount is written into the SQL text
        /// using its invariant-culture ToString form. A null Closer, LastContactedOn or Notes is
        /// stored as an empty string, and an empty string written to a datetime column becomes
        /// 1900-01-01 in SQL Server.
        /// </summary>
        public string UpdateOpportunityDetails(int OpportunityId, string Status, int DispositionId, int ReasonId, float Amount, string Closer, string LastContactedOn, string Notes, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Status, Closer, LastContactedOn and Notes travel as parameters, while
                    // DispositionId, ReasonId, Amount and the key are written into the text as
                    // numbers. Invariant formatting turns 1234.5f into the literal 1234.5. A
                    // comma-decimal culture would have produced 1234,5, which splits the SET list
                    // at the comma.
                    dbcon.sqlCom = new SqlCommand("Update OpportunityTbl set Active=@Status,CallbackOn=null, DispositionID=" + DispositionId + ", ReasonID=" + ReasonId + ", Amount=" + Amount.ToString(System.Globalization.CultureInfo.InvariantCulture) + ", Closer=@Closer, LastContactedOn=@LastContactedOn, Notes=@Notes where OpportunityID=" + OpportunityId + "", dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@Status", Status);
                    AddParameter(dbcon.sqlCom, "@Closer", Closer);
                    AddParameter(dbcon.sqlCom, "@LastContactedOn", LastContactedOn);
                    AddParameter(dbcon.sqlCom, "@Notes", Notes);
                    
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
        /// Counts the DRFAlertTbl rows already tied to one opportunity, so a caller can test
        /// OpAlert &gt; 0 before calling AddDRFAlertDetails. COUNT(*) always returns one row, so
        /// OpAlert is 0 either for no alerts or for a failure, and the return string tells these
        /// apart.
        /// </summary>
        public string GetDRFAlertOpp(int OpportunityId, out int OpAlert)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT count(*) as OpAlert FROM dbo.DRFAlertTbl WHERE (OpportunityID = " + OpportunityId + ")";
                    OpAlert = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        OpAlert = int.Parse(dbcon.sqlDr["OpAlert"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    OpAlert = 0;
                    return ex.Message.ToString();
                }
            }
            else
            {
                OpAlert = 0;
                return globalobj.retstring;
            }
        }
        /// <summary>
        /// Inserts one alert row, including an explicit BRIBERIXAlertID, so the caller must supply an id
        /// that is not already taken. result is 1 when the row is written and 0 on failure.
        /// </summary>
        public string AddDRFAlertDetails(DRFAlertTbl vDRFAlertTbl, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The int members (alert id, opportunity, lead, team, presentation, duration)
                    // are concatenated into the VALUES list as numbers, and every other value is
                    // an @-parameter filled below. Adding or moving a column means editing the
                    // column list, the VALUES list and the AddParameter calls together, or the
                    // values land in the wrong columns.
                    String queries = "INSERT INTO [dbo].[DRFAlertTbl]([BRIBERIXAlertID],[OpportunityID],[LeadID],[CustomerID],[CallCenterID],[CallCenter],[TeamID],[Team],[ClientID],[ClientName],[CampaignID],[LeadType],[Closer],[CloserName],[UserId],[MarketerName],[PresentationID],[Title],[OfferFamily],[Amount],[Company],[Salutation],[FirstName],[MI],[LastName],[Phone],[Email],[TimeZone],[Duration],[Status],[CreatedOn],[CreatedBy])" +
                    "VALUES(" + vDRFAlertTbl.vBRIBERIXAlertID + "," + vDRFAlertTbl.vOpportunityID + "," + vDRFAlertTbl.vLeadID + ",@CustomerID,@CallCenterID,@CallCenter," + vDRFAlertTbl.vTeamID + ",@Team,@ClientID,@ClientName,@CampaignID,@LeadType" +
                    ",@Closer,@CloserName,@UserId,@MarketerName," + vDRFAlertTbl.vPresentationID + ",@Title,@OfferFamily,@Amount,@Company,@Salutation,@FirstName" +
                    ",@MI,@LastName,@Phone,@Email,@TimeZone," + vDRFAlertTbl.vDuration + ",@Status,@CreatedOn,@CreatedBy)";
                    dbcon.sqlCom = new SqlCommand(queries, dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@CustomerID", vDRFAlertTbl.vCustomerID);
                    AddParameter(dbcon.sqlCom, "@CallCenterID", vDRFAlertTbl.vCallCenterID);
                    AddParameter(dbcon.sqlCom, "@CallCenter", vDRFAlertTbl.vCallCenter);
                    AddParameter(dbcon.sqlCom, "@Team", vDRFAlertTbl.vTeam);
                    AddParameter(dbcon.sqlCom, "@ClientID", vDRFAlertTbl.vClientID);
                    AddParameter(dbcon.sqlCom, "@ClientName", vDRFAlertTbl.vClientName);
                    AddParameter(dbcon.sqlCom, "@CampaignID", vDRFAlertTbl.vCampaignID);
                    AddParameter(dbcon.sqlCom, "@LeadType", vDRFAlertTbl.vLeadType);
                    AddParameter(dbcon.sqlCom, "@Closer", vDRFAlertTbl.vCloser);
                    AddParameter(dbcon.sqlCom, "@CloserName", vDRFAlertTbl.vCloserName);
                    AddParameter(dbcon.sqlCom, "@UserId", vDRFAlertTbl.vUserId);
                    AddParameter(dbcon.sqlCom, "@MarketerName", vDRFAlertTbl.vMarketerName);
                    AddParameter(dbcon.sqlCom, "@Title", vDRFAlertTbl.vTitle);
                    AddParameter(dbcon.sqlCom, "@OfferFamily", vDRFAlertTbl.vOfferFamily);
                    AddParameter(dbcon.sqlCom, "@Amount", vDRFAlertTbl.vAmount);
                    AddParameter(dbcon.sqlCom, "@Company", vDRFAlertTbl.vCompany);
                    AddParameter(dbcon.sqlCom, "@Salutation", vDRFAlertTbl.vSalutation);
                    AddParameter(dbcon.sqlCom, "@FirstName", vDRFAlertTbl.vFirstName);
                    AddParameter(dbcon.sqlCom, "@MI", vDRFAlertTbl.vMI);
                    AddParameter(dbcon.sqlCom, "@LastName", vDRFAlertTbl.vLastName);
                    AddParameter(dbcon.sqlCom, "@Phone", vDRFAlertTbl.vPhone);
                    AddParameter(dbcon.sqlCom, "@Email", vDRFAlertTbl.vEmail);
                    AddParameter(dbcon.sqlCom, "@TimeZone", vDRFAlertTbl.vTimeZone);
                    AddParameter(dbcon.sqlCom, "@Status", vDRFAlertTbl.vStatus);
                    // vCreatedOn is a DateTime, so AddWithValue sends a datetime parameter. The
                    // null check in AddParameter never applies to it, because a struct field of
                    // that type cannot be null.
                    AddParameter(dbcon.sqlCom, "@CreatedOn", vDRFAlertTbl.vCreatedOn);
                    AddParameter(dbcon.sqlCom, "@CreatedBy", vDRFAlertTbl.vCreatedBy);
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
        public string GetNextId(string ParamCd, out string NextID)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    NextID = "";
                    globalobj.sqlquery = "sp_GetNextId @Code";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@Code", ParamCd);
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        NextID = dbcon.sqlDr["NextId"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    NextID = "";
                    return ex.Message.ToString();
                }
            }
            // Reached only when OpenConnection failed, because the try block returns on every
            // other path.
            NextID = "";
            return globalobj.retstring;
        }

        /// <summary>
        /// Same update as the Amount overload except that Amount keeps its stored value. CallbackOn
        /// is still cleared to NULL, and a null Closer is stored as an empty string.
        /// </summary>
        public string UpdateOpportunityDetails(int OpportunityId, string Status, int DispositionId, int ReasonId, string Closer, string LastContactedOn, string Notes, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
        
                    dbcon.sqlCom = new SqlCommand("Update OpportunityTbl set Active=@Status, DispositionID=" + DispositionId + ",CallbackOn=null, ReasonID=" + ReasonId + ", Closer=@Closer, LastContactedOn=@LastContactedOn, Notes=@Notes where OpportunityID=" + OpportunityId + "", dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@Status", Status);
                    AddParameter(dbcon.sqlCom, "@Closer", Closer);
                    AddParameter(dbcon.sqlCom, "@LastContactedOn", LastContactedOn);
                    AddParameter(dbcon.sqlCom, "@Notes", Notes);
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
        /// Narrowest overload: it leaves both Amount and Closer untouched, clears CallbackOn, and
        /// sets status, disposition, reason, last contact and notes.
        /// </summary>
        public string UpdateOpportunityDetails(int OpportunityId, string Status, int DispositionId, int ReasonId, string LastContactedOn, string Notes, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    dbcon.sqlCom = new SqlCommand("Update OpportunityTbl set Active=@Status, DispositionID=" + DispositionId + ",CallbackOn=null, ReasonID=" + ReasonId +  ", LastContactedOn=@LastContactedOn, Notes=@Notes where OpportunityID=" + OpportunityId + "", dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@Status", Status);
                    AddParameter(dbcon.sqlCom, "@LastContactedOn", LastContactedOn);
                    AddParameter(dbcon.sqlCom, "@Notes", Notes);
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
        /// The only overload that sets CallbackOn instead of clearing it, which keeps the row in
        /// the callback lists. A null or empty CallBackOn is stored as an empty string rather than
        /// NULL, so the row still passes every CallbackOn IS NOT NULL filter in the listing
        /// methods.
        /// </summary>
        public string UpdateOpportunityDetails(int OpportunityId, string Status, int DispositionId, int ReasonId, string Closer, string CallBackOn, string LastContactedOn, string Notes, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    dbcon.sqlCom = new SqlCommand("Update OpportunityTbl set Active=@Status, DispositionID=" + DispositionId + ", ReasonID=" + ReasonId + ", Closer=@Closer, CallbackOn=@CallBackOn, LastContactedOn=@LastContactedOn, Notes=@Notes where OpportunityID=" + OpportunityId + "", dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@Status", Status);
                    AddParameter(dbcon.sqlCom, "@Closer", Closer);
                    AddParameter(dbcon.sqlCom, "@CallBackOn", CallBackOn);
                    AddParameter(dbcon.sqlCom, "@LastContactedOn", LastContactedOn);
                    AddParameter(dbcon.sqlCom, "@Notes", Notes);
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
        /// Draws the next CRMTransID from sp_GetNextId, this time as a true stored-procedure call.
        /// ExecuteScalar takes the first column of the first row, whatever its name. No row at all
        /// gives null, which Convert.ToInt32 turns into 0 with a success result. A DBNull value
        /// throws and ends in the catch with ID 0.
        /// </summary>
        public string GetCRMInsertId(out int ID)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    ID = 0;

                    SqlCommand com = new SqlCommand("sp_GetNextId", dbcon.sqlCon);
                    com.CommandType = CommandType.StoredProcedure;
                    // The code string picks which sequence the procedure advances; GetNextId takes
                    // this code from its caller instead.
                    com.Parameters.Add(new SqlParameter("@Code", "CRMTransID"));

                    ID = Convert.ToInt32(com.ExecuteScalar());
                    dbcon.CloseConnection();
                    // Success is reported as an empty string and the CloseConnection status is
                    // ignored, so callers cannot expect the same success text the other methods
                    // return.
                    return "";
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    ID = 0;
                    return ex.Message.ToString();
                }
            }
            else
            {
                ID = 0;
                return globalobj.retstring;
            }
        }

        /// <summary>
        /// Inserts one CRMTrans row without a CRMTransID column, unlike the overload that takes
        /// one. CreatedOn is passed as text, so it must be a form SQL Server can convert for that
        /// column. result is 1 on success and 0 on failure.
        /// </summary>
        public string AddCRMTrans(int LeadId, string CustomerId, int OpportunityId, string CallCenterId, int EventId, string BillingStatus, string EventParam1, string EventParam2, string CreatedBy, string CreatedOn, int Duration, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // EventId is wrapped in quotes, so SQL Server receives a text literal such as
                    // '5' and converts it to the EventID column's type.
                    dbcon.sqlCom = new SqlCommand("Insert into CRMTrans (LeadID, CustomerID, OpportunityID, CallCenterID, EventID, BillingStatus, EventParam1, EventParam2, Createdby, CreatedOn, Duration) values(" + LeadId + ", @CustomerId, " + OpportunityId + ", @CallCenterId, '" + EventId + "', @BillingStatus, @EventParam1, @EventParam2, @CreatedBy, @CreatedOn, " + Duration + ")", dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@CustomerId", CustomerId);
                    AddParameter(dbcon.sqlCom, "@CallCenterId", CallCenterId);
                    AddParameter(dbcon.sqlCom, "@BillingStatus", BillingStatus);
                    AddParameter(dbcon.sqlCom, "@EventParam1", EventParam1);
                    AddParameter(dbcon.sqlCom, "@EventParam2", EventParam2);
                    AddParameter(dbcon.sqlCom, "@CreatedBy", CreatedBy);
                    AddParameter(dbcon.sqlCom, "@CreatedOn", CreatedOn);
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
		/// Per-presentation totals for one user in tblMyStats: the number of opportunities, the
		/// summed presentation Value, and Sales as half the summed Amount cast to int. Only rows
		/// with Active = 1 or DispositionID = 1 count. With IsCloser true, rows where the user is
		/// owner or closer are included, and each is counted once even when both match.
		/// </summary>
		public string GetStatsByUserID(string UserId,bool IsCloser,out DataSet resultds)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
					resultds = new DataSet();
                    
                    if (IsCloser)
                    {
                        // Sales example: amounts 300, 150 and 0 sum to 450, which is halved to
                        // 225. A presentation whose amounts are all NULL sums to NULL and stays
                        // NULL after the cast.
                        globalobj.sqlquery = "select OpportunityTbl.PresentationID as Presentation,Count(OpportunityTbl.OpportunityID) as Opportunities, Cast(SUM(PresentationTbl.Value) as int) as Value,Cast(SUM(amount)/2 as int) as Sales " +
							                 "from OpportunityTbl inner join PresentationTbl on OpportunityTbl.PresentationID=PresentationTbl.PresentationID where (UserId=@UserId OR Closer=@UserId) AND (dbo.OpportunityTbl.Active = 1 OR dbo.OpportunityTbl.DispositionID=1) group by OpportunityTbl.PresentationID";
                    }
                    else
                    {

                        // Owner-only variant with the same columns and the same Active or
                        // DispositionID filter.
                        globalobj.sqlquery = "select OpportunityTbl.PresentationID as Presentation,Count(OpportunityTbl.OpportunityID) as Opportunities, Cast(SUM(PresentationTbl.Value) as int) as Value,Cast(SUM(amount)/2 as int) as Sales " +
                         "from OpportunityTbl inner join PresentationTbl on OpportunityTbl.PresentationID=PresentationTbl.PresentationID where UserId=@UserId AND (dbo.OpportunityTbl.Active = 1 OR dbo.OpportunityTbl.DispositionID=1) group by OpportunityTbl.PresentationID";
                    }
					dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
					AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
					dbcon.sqlDa.Fill(resultds, "tblMyStats");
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
        /// <summary>
        /// Same insert with an explicit CRMTransID written into the text as a number.
        /// GetCRMInsertId draws values for this column from sp_GetNextId under the code
        /// "CRMTransID".
        /// </summary>
        public string AddCRMTrans(int CRMtransID,int LeadId, string CustomerId, int OpportunityId, string CallCenterId, int EventId, string BillingStatus, string EventParam1, string EventParam2, string CreatedBy, string CreatedOn, int Duration, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {                                                                                                                                                                                                             
                    dbcon.sqlCom = new SqlCommand("Insert into CRMTrans (CRMTransID,LeadID, CustomerID, OpportunityID, CallCenterID, EventID, BillingStatus, EventParam1, EventParam2, Createdby, CreatedOn, Duration) values(" + CRMtransID +","+LeadId + ", @CustomerId, " + OpportunityId + ", @CallCenterId, '" + EventId + "', @BillingStatus, @EventParam1, @EventParam2, @CreatedBy, @CreatedOn, " + Duration + ")", dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@CustomerId", CustomerId);
                    AddParameter(dbcon.sqlCom, "@CallCenterId", CallCenterId);
                    AddParameter(dbcon.sqlCom, "@BillingStatus", BillingStatus);
                    AddParameter(dbcon.sqlCom, "@EventParam1", EventParam1);
                    AddParameter(dbcon.sqlCom, "@EventParam2", EventParam2);
                    AddParameter(dbcon.sqlCom, "@CreatedBy", CreatedBy);
                    AddParameter(dbcon.sqlCom, "@CreatedOn", CreatedOn);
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
		/// Filters by TeamID, not by user. It links opportunities to teams through each
		/// opportunity's owner in Users, groups by presentation and team, and keeps only the given
		/// team's groups through HAVING. Unlike GetStatsByUserID, Value and Sales are raw sums with
		/// no halving or int cast.
		/// </summary>
		public string GetTeamStatsByUserID(int TeamID, out DataSet resultds)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
					resultds = new DataSet();
                    // The nested join (OpportunityTbl INNER JOIN PresentationTbl ... ON
                    // Users.UserID = OpportunityTbl.UserId) attaches each opportunity-presentation
                    // pair to its owner. An opportunity whose owner has no Users row, or whose
                    // owner's team is missing, drops out.
                    globalobj.sqlquery = "SELECT dbo.OpportunityTbl.PresentationID AS Presentation, COUNT(dbo.OpportunityTbl.OpportunityID) AS Opportunities, SUM(dbo.PresentationTbl.Value) AS Value,SUM(dbo.OpportunityTbl.Amount) AS Sales FROM dbo.TeamTbl INNER JOIN dbo.Users ON dbo.TeamTbl.TeamID = dbo.Users.TeamID INNER JOIN dbo.OpportunityTbl INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID ON dbo.Users.UserID = dbo.OpportunityTbl.UserId where (dbo.OpportunityTbl.Active = 1 OR dbo.OpportunityTbl.dispositionID=1) GROUP BY dbo.OpportunityTbl.PresentationID, dbo.TeamTbl.TeamID HAVING (dbo.TeamTbl.TeamID =" + TeamID +")";
					dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
					dbcon.sqlDa.Fill(resultds, "tblTeamStats");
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

        /// <summary>
        /// One row per disposition of the user's opportunities, active or not, with the count and
        /// its share of all the user's rows, filled into tblMarketerOppurtunities.
        /// </summary>
        public string GetAllOppByMarketer(string UserId, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    // The 100.00 factor forces decimal division, so 5 of 20 rows gives Percentage
                    // 25 rather than the 0 that integer division would give. The denominator also
                    // counts rows that the disposition join drops, so the percentages can add up
                    // to less than 100. A user with no rows produces no groups, so the division
                    // never runs with a zero denominator.
                    globalobj.sqlquery = "select Count(*) DispCount,100.00*Count(*)/(select Count(*) from dbo.OpportunityTbl where dbo.OpportunityTbl.UserId=@UserId) as Percentage,dbo.DispositionTbl.Label,dbo.OpportunityTbl.DispositionID from dbo.OpportunityTbl inner join dbo.DispositionTbl  ON  dbo.OpportunityTbl.DispositionID=dbo.DispositionTbl.DispositionID WHERE (dbo.OpportunityTbl.UserId = @UserId) group by dbo.OpportunityTbl.DispositionID,dbo.DispositionTbl.Label";
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
                    dbcon.sqlDa.Fill(resultds, "tblMarketerOppurtunities");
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

		/// <summary>
		/// One row per disposition-and-reason pair of the user's opportunities, ordered by DispID.
		/// CountReasons and ReasonPercent measure the pair against all of the user's rows.
		/// CountDisp and DispPercent come from the scalar functions dbo.GetDispCountByUsernDispID
		/// and dbo.GetDispPercentByUsernDispID for the pair's disposition, so they repeat across
		/// the reasons of one disposition.
		/// </summary>
		public string GetMarketerOpportunityDispSummary(string UserId,out DataSet resultds)
		{
			globalobj.retstring = dbcon.OpenConnection();
			if (globalobj.retstring == "Success")
			{
				try
				{
					resultds = new DataSet();
					// ReasonPercent is rounded to two decimals and turned into text with a " %"
					// suffix, so 3 of 8 rows gives "37.50 %". ReasonsTbl is right-joined, but the
					// WHERE on the opportunity's UserId removes the reasons no opportunity
					// matched. Only reasons that occur for this user appear, and an opportunity
					// whose ReasonID matches no reason drops out too.
					globalobj.sqlquery = "SELECT  TOP (100) PERCENT COUNT(*) AS CountReasons, CAST(CAST(100.00 * COUNT(*) /(SELECT COUNT(*) AS Expr1 FROM dbo.OpportunityTbl WHERE (UserId = @UserId)) AS decimal(18,2)) as varchar(10)) + ' %' AS ReasonPercent, dbo.GetDispCountByUsernDispID(@UserId, OpportunityTbl_1.DispositionID) AS CountDisp, CAST(CAST(dbo.GetDispPercentByUsernDispID(@UserId,OpportunityTbl_1.DispositionID) AS decimal(18,2)) as varchar(10)) + ' %' AS DispPercent, OpportunityTbl_1.DispositionID AS DispID, OpportunityTbl_1.ReasonID," +
										"dbo.ReasonsTbl.Reason, dbo.DispositionTbl.Label FROM dbo.OpportunityTbl AS OpportunityTbl_1 INNER JOIN dbo.DispositionTbl ON OpportunityTbl_1.DispositionID = dbo.DispositionTbl.DispositionID RIGHT OUTER JOIN dbo.ReasonsTbl ON OpportunityTbl_1.ReasonID = dbo.ReasonsTbl.ReasonID WHERE (OpportunityTbl_1.UserId = @UserId) GROUP BY OpportunityTbl_1.DispositionID, OpportunityTbl_1.ReasonID, dbo.ReasonsTbl.Reason, dbo.DispositionTbl.Label ORDER BY DispID";
					dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
					AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
					dbcon.sqlDa.Fill(resultds, "tblMarketerOppurtDispSummary");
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
        /// <summary>
        /// Closer counterpart of GetMarketerOpportunityDispSummary. It keeps the same columns and
        /// arithmetic, but selects rows and the denominator by Closer instead of UserId and takes
        /// the disposition figures from the closer variants of the scalar functions.
        /// </summary>
        public string GetCloserOpportunityDispSummary(string UserId, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    globalobj.sqlquery = "SELECT  TOP (100) PERCENT COUNT(*) AS CountReasons, CAST(CAST(100.00 * COUNT(*) /(SELECT COUNT(*) AS Expr1 FROM dbo.OpportunityTbl WHERE (Closer = @UserId)) AS decimal(18,2)) as varchar(10)) + ' %' AS ReasonPercent, dbo.GetDispCountByClosernDispID(@UserId, OpportunityTbl_1.DispositionID) AS CountDisp, CAST(CAST(dbo.GetDispPercentByClosernDispID(@UserId,OpportunityTbl_1.DispositionID) AS decimal(18,2)) as varchar(10)) + ' %' AS DispPercent, OpportunityTbl_1.DispositionID AS DispID, OpportunityTbl_1.ReasonID," +
                                        "dbo.ReasonsTbl.Reason, dbo.DispositionTbl.Label FROM dbo.OpportunityTbl AS OpportunityTbl_1 INNER JOIN dbo.DispositionTbl ON OpportunityTbl_1.DispositionID = dbo.DispositionTbl.DispositionID RIGHT OUTER JOIN dbo.ReasonsTbl ON OpportunityTbl_1.ReasonID = dbo.ReasonsTbl.ReasonID WHERE (OpportunityTbl_1.Closer = @UserId) GROUP BY OpportunityTbl_1.DispositionID, OpportunityTbl_1.ReasonID, dbo.ReasonsTbl.Reason, dbo.DispositionTbl.Label ORDER BY DispID";
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
                    dbcon.sqlDa.Fill(resultds, "tblCloserDispSummary");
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
        /// <summary>
        /// Active opportunity list for a user, ordered by lead first name. A UserGroup exactly
        /// equal to "Closer" (the comparison is case-sensitive) adds the rows where the user is the
        /// closer; any other value, including null, lists only owned rows.
        /// </summary>
        public string SelectOpportunitiesByGroup(string UserId,string UserGroup, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    if (UserGroup=="Closer")
                    {
                        // Beyond SelectOpportunities this adds the owner's name (NULL when the
                        // owner has no Users row), Closer, Contacted as ConsiderContact with NULL
                        // read as 0, LeadType, DispositionID and ReasonID. LastContact is shifted
                        // into the user's zone by dbo.GetTZ_MarketerDateTimeWDST before
                        // formatting. The extra inner join to ReasonsTbl_1 drops any opportunity
                        // whose ReasonID has no reason row, even though Reason itself comes from
                        // the subquery.
                        globalobj.sqlquery = "SELECT dbo.Users.FirstName +' '+ dbo.Users.LastName as Marketer,CONVERT(VARCHAR, dbo.OpportunityTbl.CreatedOn, 1) as CreatedOn,dbo.OpportunityTbl.Closer,IsNull(dbo.OpportunityTbl.Contacted,0) as ConsiderContact,dbo.OpportunityTbl.OpportunityID AS ID,dbo.LeadTbl.Reassigned, dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS " +
                                             "Name, SUBSTRING(dbo.LeadTbl.Phone, 1, 3) AS Phone, Convert(varchar,dbo.PresentationTbl.PresentationID) + ' - ' + dbo.PresentationTbl.Title as Title, dbo.GetTZ_LeadZone(dbo.LeadTbl.LeadID) AS LeadZone,Coalesce(convert(varchar,dbo.GetTZ_MarketerDateTimeWDST(dbo.OpportunityTbl.LastContactedOn,@UserId),1),'')  as LastContact,IsNull(dbo.OpportunityTbl.LastContactedOn,'') as LastContact2, dbo.GetTZ_LeadTimeWDST(GETUTCDate(),dbo.LeadTbl.LeadID) AS LeadTime," +
                                             " dbo.DispositionTbl.Label AS Status,(SELECT ISNULL(Reason, '') AS Reason FROM dbo.ReasonsTbl WHERE(ReasonID = dbo.OpportunityTbl.ReasonID)) AS Reason,dbo.LeadTbl.LeadType,dbo.OpportunityTbl.DispositionID,dbo.OpportunityTbl.ReasonID FROM dbo.OpportunityTbl INNER JOIN" +
                                             " dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID" +
                                             " INNER JOIN dbo.DispositionTbl ON dbo.OpportunityTbl.DispositionID = dbo.DispositionTbl.DispositionID INNER JOIN dbo.ReasonsTbl AS ReasonsTbl_1 ON dbo.OpportunityTbl.ReasonID = ReasonsTbl_1.ReasonID left outer join dbo.Users ON dbo.OpportunityTbl.UserId=dbo.Users.UserID WHERE(dbo.OpportunityTbl.UserId=@UserId OR dbo.OpportunityTbl.Closer=@UserId) AND" +
                                             " (dbo.OpportunityTbl.Active = 'True') order by dbo.LeadTbl.FirstName";
                    }
                    else
                    {
                         globalobj.sqlquery = "SELECT dbo.Users.FirstName +' '+ dbo.Users.LastName as Marketer,CONVERT(VARCHAR, dbo.OpportunityTbl.CreatedOn, 1) as CreatedOn,dbo.OpportunityTbl.Closer,IsNull(dbo.OpportunityTbl.Contacted,0) as ConsiderContact,dbo.OpportunityTbl.OpportunityID AS ID,dbo.LeadTbl.Reassigned, dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS " +
                                             "Name, SUBSTRING(dbo.LeadTbl.Phone, 1, 3) AS Phone, Convert(varchar,dbo.PresentationTbl.PresentationID) + ' - ' + dbo.PresentationTbl.Title as Title, dbo.GetTZ_LeadZone(dbo.LeadTbl.LeadID) AS LeadZone,Coalesce(convert(varchar,dbo.GetTZ_MarketerDateTimeWDST(dbo.OpportunityTbl.LastContactedOn,@UserId),1),'')  as LastContact,IsNull(dbo.OpportunityTbl.LastContactedOn,'') as LastContact2, dbo.GetTZ_LeadTimeWDST(GETUTCDate(),dbo.LeadTbl.LeadID) AS LeadTime," +
                                             " dbo.DispositionTbl.Label AS Status,(SELECT ISNULL(Reason, '') AS Reason FROM dbo.ReasonsTbl WHERE(ReasonID = dbo.OpportunityTbl.ReasonID)) AS Reason,dbo.LeadTbl.LeadType,dbo.OpportunityTbl.DispositionID,dbo.OpportunityTbl.ReasonID FROM dbo.OpportunityTbl INNER JOIN" +
                                             " dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID" +
                                             " INNER JOIN dbo.DispositionTbl ON dbo.OpportunityTbl.DispositionID = dbo.DispositionTbl.DispositionID INNER JOIN dbo.ReasonsTbl AS ReasonsTbl_1 ON dbo.OpportunityTbl.ReasonID = ReasonsTbl_1.ReasonID left outer join dbo.Users ON dbo.OpportunityTbl.UserId=dbo.Users.UserID WHERE(dbo.OpportunityTbl.UserId=@UserId) AND" +
                                             " (dbo.OpportunityTbl.Active = 'True') order by dbo.LeadTbl.FirstName";
                    }
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
                    // Gives the query 120 seconds instead of SqlClient's 30-second default. Beyond
                    // that limit the command is aborted and the catch returns the timeout message.
                    dbcon.sqlDa.SelectCommand.CommandTimeout = 120;
                    dbcon.sqlDa.Fill(resultds, "tblOpportunity");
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

        /// <summary>
        /// Day-filtered callback list like SelectCallBacks, widened to closer rows when UserGrop is
        /// exactly "Closer". It also adds the owner name, Closer, LeadType, DispositionID and
        /// ReasonID.
        /// </summary>
        public string SelectCallBacksByUsernGroup(string UserId,string UserGrop, string CallBackDate, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    if (UserGrop == "Closer")
                    {
                        // The right side converts @CallBackDate, which is already text, to
                        // varchar(10). A style number has no effect on a string-to-string
                        // conversion, so this only keeps the first ten characters. The date must
                        // therefore still arrive as dd/mm/yyyy to equal the style-103 text on the
                        // left.
                        globalobj.sqlquery = "SELECT dbo.Users.FirstName +' '+ dbo.Users.LastName as Marketer,dbo.OpportunityTbl.OpportunityID AS ID,dbo.OpportunityTbl.Closer, dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS Name, Substring(dbo.[LeadTbl].Phone,1,3) AS Phone, " +
                                             "dbo.PresentationTbl.Title, dbo.GetTZ_LeadZone(dbo.LeadTbl.LeadID) AS LeadZone, dbo.GetTZ_LeadTimeWDST(dbo.OpportunityTbl.CallbackOn, dbo.LeadTbl.LeadID) AS LeadTime, " +
                                             "dbo.GetTZ_MarketerTimeWDST(dbo.OpportunityTbl.CallbackOn, @UserId) AS MTime,dbo.LeadTbl.LeadType,dbo.OpportunityTbl.DispositionID,dbo.OpportunityTbl.ReasonID " +
                                             " FROM dbo.OpportunityTbl INNER JOIN dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID " +
                                             "INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID left outer join dbo.Users ON dbo.OpportunityTbl.UserId=dbo.Users.UserID WHERE (dbo.OpportunityTbl.UserId = @UserId" +
                                             " OR dbo.OpportunityTbl.Closer = @UserId) AND" +
                                             " (dbo.OpportunityTbl.Active = 'True') AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL) " +
                                             " AND (convert(varchar(10),OpportunityTbl.CallbackOn, 103) = (convert(varchar(10),@CallBackDate, 105)))";
                    }
                    else
                    {
                        globalobj.sqlquery = "SELECT dbo.Users.FirstName +' '+ dbo.Users.LastName as Marketer,dbo.OpportunityTbl.OpportunityID AS ID,dbo.OpportunityTbl.Closer, dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS Name, Substring(dbo.[LeadTbl].Phone,1,3) AS Phone, " +
                          "dbo.PresentationTbl.Title, dbo.GetTZ_LeadZone(dbo.LeadTbl.LeadID) AS LeadZone, dbo.GetTZ_LeadTimeWDST(dbo.OpportunityTbl.CallbackOn, dbo.LeadTbl.LeadID) AS LeadTime, " +
                          "dbo.GetTZ_MarketerTimeWDST(dbo.OpportunityTbl.CallbackOn, @UserId) AS MTime,dbo.LeadTbl.LeadType,dbo.OpportunityTbl.DispositionID,dbo.OpportunityTbl.ReasonID " +
                          " FROM dbo.OpportunityTbl INNER JOIN dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID " +
                          "INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID left outer join dbo.Users ON dbo.OpportunityTbl.UserId=dbo.Users.UserID WHERE (dbo.OpportunityTbl.UserId = @UserId) AND" +
                          " (dbo.OpportunityTbl.Active = 'True') AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL) AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL) " +
                          " AND (convert(varchar(10),OpportunityTbl.CallbackOn, 103) = (convert(varchar(10),@CallBackDate, 105)))";
                    }
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@CallBackDate", CallBackDate);
                    dbcon.sqlDa.Fill(resultds, "tblCallBacks");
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
        /// <summary>
        /// Same breakdown as GetAllOppByMarketer but over the rows where UserId is the closer,
        /// filled under the same table name tblMarketerOppurtunities.
        /// </summary>
        public string GetAllOppByCloser(string UserId, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    // The percentage denominator counts all of the closer's rows, active or not,
                    // as in the marketer version.
                    globalobj.sqlquery = "select Count(*) DispCount,100.00*Count(*)/(select Count(*) from dbo.OpportunityTbl where dbo.OpportunityTbl.Closer=@UserId) as Percentage,dbo.DispositionTbl.Label,dbo.OpportunityTbl.DispositionID from dbo.OpportunityTbl inner join dbo.DispositionTbl  ON  dbo.OpportunityTbl.DispositionID=dbo.DispositionTbl.DispositionID WHERE (dbo.OpportunityTbl.Closer=@UserId) group by dbo.OpportunityTbl.DispositionID,dbo.DispositionTbl.Label";
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
                    dbcon.sqlDa.Fill(resultds, "tblMarketerOppurtunities");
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

        /// <summary>
        /// Lists every opportunity with CloserID as closer that has a callback time, DispositionID
        /// 3 and ReasonID 8, with no Active filter. LeadID does not filter rows; it only supplies
        /// the zone for TimeByLeadZone, so every row's time is shown in that one lead's zone rather
        /// than its own lead's.
        /// </summary>
        public string GetCloserAppoinments(string CloserID, string LeadID, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    globalobj.sqlquery = "SELECT dbo.Users.FirstName + ' ' + dbo.Users.LastName AS Marketer, dbo.OpportunityTbl.OpportunityID AS ID, dbo.OpportunityTbl.Closer,dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS Lead,dbo.OpportunityTbl.CallbackOn, dbo.GetTZ_LeadTimeWDST(dbo.OpportunityTbl.CallbackOn, @LeadID) AS TimeByLeadZone, dbo.GetTZ_MarketerTimeWDST(dbo.OpportunityTbl.CallbackOn, @CloserID) AS TimeByCloserZone" +
                                         " FROM dbo.OpportunityTbl INNER JOIN dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID LEFT OUTER JOIN dbo.Users ON dbo.OpportunityTbl.UserId = dbo.Users.UserID WHERE(dbo.OpportunityTbl.Closer = @CloserID) AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL) AND (dbo.OpportunityTbl.DispositionID = 3) AND (dbo.OpportunityTbl.ReasonID = 8)";
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@LeadID", LeadID);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@CloserID", CloserID);
                    dbcon.sqlDa.Fill(resultds, "tblAppoinments");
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

        /// <summary>
        /// Owner-side twin of GetCloserAppoinments: rows owned by MarketerID with DispositionID 3
        /// and ReasonID 7. Times are shown in the given lead's zone and in the marketer's zone.
        /// </summary>
        public string GetMarketerAppoinments(string MarketerID, string LeadID, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    globalobj.sqlquery = "SELECT dbo.Users.FirstName + ' ' + dbo.Users.LastName AS Marketer, dbo.OpportunityTbl.OpportunityID AS ID, dbo.OpportunityTbl.Closer,dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS Lead,dbo.OpportunityTbl.CallbackOn, dbo.GetTZ_LeadTimeWDST(dbo.OpportunityTbl.CallbackOn, @LeadID) AS TimeByLeadZone, dbo.GetTZ_MarketerTimeWDST(dbo.OpportunityTbl.CallbackOn, @MarketerID) AS TimeByMarketerZone" +
                                          " FROM dbo.OpportunityTbl INNER JOIN dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID LEFT OUTER JOIN dbo.Users ON dbo.OpportunityTbl.UserId = dbo.Users.UserID WHERE(dbo.OpportunityTbl.UserID = @MarketerID) AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL) AND (dbo.OpportunityTbl.DispositionID = 3) AND (dbo.OpportunityTbl.ReasonID = 7)";
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@LeadID", LeadID);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@MarketerID", MarketerID);
                    dbcon.sqlDa.Fill(resultds, "tblAppoinments");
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

        /// <summary>
        /// Active callback list limited to ReasonID 7 or 8, optionally narrowed to one day. The
        /// callback appears twice: CallbackOn as text in CONVERT style 110 (mm-dd-yyyy) and the raw
        /// value as CallbackDate.
        /// </summary>
        public string SelectCallBacksByUsernGroupNcallback(string UserId, string UserGrop, string CallBackDate, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    if (UserGrop == "Closer")
                    {
                        globalobj.sqlquery = "SELECT dbo.Users.FirstName +' '+ dbo.Users.LastName as Marketer,OpportunityTbl.CallbackOn as CallbackDate,(convert(varchar(10),OpportunityTbl.CallbackOn, 110)) CallbackOn,dbo.OpportunityTbl.OpportunityID AS ID,dbo.OpportunityTbl.Closer, dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS Name, Substring(dbo.[LeadTbl].Phone,1,3) AS Phone, " +
                                        "dbo.PresentationTbl.Title, dbo.GetTZ_LeadZone(dbo.LeadTbl.LeadID) AS LeadZone,Coalesce(convert(varchar,dbo.GetTZ_MarketerDateTimeWDST(dbo.OpportunityTbl.LastContactedOn,@UserId),1),'')  as LastContact, dbo.GetTZ_LeadTimeWDST(dbo.OpportunityTbl.CallbackOn, dbo.LeadTbl.LeadID) AS LeadTime, " +
                                        "dbo.GetTZ_MarketerTimeWDST(dbo.OpportunityTbl.CallbackOn, @UserId) AS MTime,dbo.LeadTbl.LeadType,dbo.OpportunityTbl.DispositionID,dbo.OpportunityTbl.ReasonID " +
                                            " FROM dbo.OpportunityTbl INNER JOIN dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID " +
                                            "INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID left outer join dbo.Users ON dbo.OpportunityTbl.UserId=dbo.Users.UserID WHERE (dbo.OpportunityTbl.UserId = @UserId" +
                                            " OR dbo.OpportunityTbl.Closer = @UserId) AND" +
                                            " (dbo.OpportunityTbl.Active = 'True') AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL) AND" +
                                            "(dbo.OpportunityTbl.ReasonID=7 OR dbo.OpportunityTbl.ReasonID=8)";
                    }
                    else
                    {
                        globalobj.sqlquery = "SELECT dbo.Users.FirstName +' '+ dbo.Users.LastName as Marketer,OpportunityTbl.CallbackOn as CallbackDate,(convert(varchar(10),OpportunityTbl.CallbackOn, 110)) CallbackOn,dbo.OpportunityTbl.OpportunityID AS ID,dbo.OpportunityTbl.Closer, dbo.LeadTbl.FirstName + ' ' + dbo.LeadTbl.LastName AS Name, Substring(dbo.[LeadTbl].Phone,1,3) AS Phone, " +
                          "dbo.PresentationTbl.Title, dbo.GetTZ_LeadZone(dbo.LeadTbl.LeadID) AS LeadZone,Coalesce(convert(varchar,dbo.GetTZ_MarketerDateTimeWDST(dbo.OpportunityTbl.LastContactedOn,@UserId),1),'')  as LastContact, dbo.GetTZ_LeadTimeWDST(dbo.OpportunityTbl.CallbackOn, dbo.LeadTbl.LeadID) AS LeadTime, " +
                          "dbo.GetTZ_MarketerTimeWDST(dbo.OpportunityTbl.CallbackOn, @UserId) AS MTime,dbo.LeadTbl.LeadType,dbo.OpportunityTbl.DispositionID,dbo.OpportunityTbl.ReasonID " +
                          " FROM dbo.OpportunityTbl INNER JOIN dbo.LeadTbl ON dbo.OpportunityTbl.LeadID = dbo.LeadTbl.LeadID " +
                          "INNER JOIN dbo.PresentationTbl ON dbo.OpportunityTbl.PresentationID = dbo.PresentationTbl.PresentationID left outer join dbo.Users ON dbo.OpportunityTbl.UserId=dbo.Users.UserID WHERE (dbo.OpportunityTbl.UserId = @UserId) AND" +
                          " (dbo.OpportunityTbl.Active = 'True') AND (dbo.OpportunityTbl.CallbackOn IS NOT NULL) AND" +
                          "(dbo.OpportunityTbl.ReasonID=7 OR dbo.OpportunityTbl.ReasonID=8)";
                    }
                    // Only a date other than "" adds the day filter, so an empty string lists
                    // every date. A null CallBackDate differs from "" and also adds the filter,
                    // where the parameter becomes an empty string and matches nothing. The
                    // appended text has no leading space, which still parses because the base
                    // query ends with a closing parenthesis.
                    if (CallBackDate!="")
                    {
                        globalobj.sqlquery = globalobj.sqlquery + "AND (convert(varchar,OpportunityTbl.CallbackOn, 103) = @CallBackDate)";
                    }
                    dbcon.sqlDa = new SqlDataAdapter(globalobj.sqlquery, dbcon.sqlCon);
                    AddParameter(dbcon.sqlDa.SelectCommand, "@UserId", UserId);
                    // The parameter is added even when the filter was skipped; SQL Server accepts
                    // a parameter the text never uses.
                    AddParameter(dbcon.sqlDa.SelectCommand, "@CallBackDate", CallBackDate);
                    dbcon.sqlDa.Fill(resultds, "tblCallBacks");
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

        public string SelectOpportunitiesByGroupSP(string UserId, string UserGroup, out DataSet resultds)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    resultds = new DataSet();
                    dbcon.sqlDa = new SqlDataAdapter();
                    SqlCommand sqlCmd = new SqlCommand();

                    sqlCmd.Connection = dbcon.sqlCon;
                    sqlCmd.CommandType = CommandType.StoredProcedure;
                    sqlCmd.CommandText = "SelectOpportunitiesByUserNGroup";//Pass the name of the stored procedure like

                    //specify the parameters of the stored procedure

                    sqlCmd.Parameters.Add("@UserID", SqlDbType.VarChar).Value = UserId;
                    sqlCmd.Parameters.Add("@Group", SqlDbType.VarChar).Value = UserGroup;
                    sqlCmd.CommandTimeout = 120;
                    dbcon.sqlDa.SelectCommand = sqlCmd;
                    dbcon.sqlDa.Fill(resultds, "tblOpportunity");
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


        /// <summary>
        /// Overwrites only Notes for one opportunity, storing a null Notes as an empty string.
        /// result is the number of rows changed, which is 0 for an unknown id and also 0 on
        /// failure.
        /// </summary>
        public string UpdateOpportunityNotes(int OpportunityId, string Notes, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    dbcon.sqlCom = new SqlCommand("Update OpportunityTbl set Notes=@Notes where OpportunityID=" + OpportunityId + "", dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@Notes", Notes);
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
        /// Sets the Contacted flag that SelectOpportunitiesByGroup reads back as ConsiderContact.
        /// The bool travels as a bit parameter: true as 1 and false as 0.
        /// </summary>
        public string UpdateIsContacted(int OpportunityId, bool IsContacted, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    dbcon.sqlCom = new SqlCommand("Update OpportunityTbl set Contacted=@IsContacted where OpportunityID=" + OpportunityId + "", dbcon.sqlCon);
                    AddParameter(dbcon.sqlCom, "@IsContacted", IsContacted);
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
        /// Every parameterised value in this class passes through here except those of
        /// GetCRMInsertId and SelectOpportunitiesByGroupSP. AddWithValue infers the SQL type from
        /// the runtime value: string becomes nvarchar, bool becomes bit and DateTime becomes
        /// datetime. Because null is swapped for an empty string, no value sent this way is ever
        /// SQL NULL. A null filter such as UserId matches rows holding an empty string, not rows
        /// holding NULL.
        /// </summary>
        private void AddParameter(SqlCommand command, string name, object value)
        {
            command.Parameters.AddWithValue(name, value ?? "");
        }
    }
}
