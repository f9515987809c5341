/*
 * Reads and updates user rows in SQL Server with one query per method. Every method follows the
 * same order. It opens the connection and stops with that string unless it is "Success". It then
 * builds a parameterized command, and either reads at most one row and closes the reader, or runs
 * one update. Finally it returns the string from closing the connection. Results go out through
 * out parameters, while the returned string carries status or an exception message. All methods of
 * one instance reuse the same command, reader, query and status fields, each call overwriting what
 * the previous one left.
 */
using System;
using System.Data.SqlClient;
using System.Collections;

namespace BrabeRel
{
    /// <summary>
    /// Contains all the public methods and properties related to a User
    /// </summary>
    public class User
    {
        /// <summary>
        /// Gets Call center of the User
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="CallCenter"></param>
        /// <returns></returns>
        public string GetUserCallCenter(string UserId, out string CallCenter)
        {
            // OpenConnection reports its outcome as a string. Only the exact value "Success" lets
            // the query run; any other value goes back to the caller unchanged, with CallCenter
            // set to "".
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The user id is sent as a parameter, never spliced into the text. A null
                    // UserId becomes an empty string on the parameter line below, so it is never
                    // sent as a null value.
                    globalobj.sqlquery = "SELECT CallCenterID FROM dbo.Users WHERE (UserID = @UserId)";
                    // Set before the command runs, so the out value is already "" if no row
                    // matches.
                    CallCenter = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    // Only the first row is read. If UserID matches no row, CallCenter stays ""
                    // and the method still returns the close-connection string, so a missing user
                    // and a user with an empty call center look the same to the caller.
                    if (dbcon.sqlDr.Read())
                    {
                        // A NULL CallCenterID becomes "" because DBNull.ToString returns an empty
                        // string.
                        CallCenter = dbcon.sqlDr["CallCenterID"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    // The returned status comes from CloseConnection, not from OpenConnection, so
                    // whatever closing reports is what the caller sees, even after a successful
                    // read.
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    // Any exception from building, executing or reading lands here. The connection
                    // is closed and its result discarded, and the exception message becomes the
                    // return value in place of a status string.
                    dbcon.CloseConnection();
                    CallCenter = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                // Reached only when OpenConnection did not return "Success"; no command is built
                // and the out value is the empty default.
                CallCenter = "";
                return globalobj.retstring;
            }

        }

        /// <summary>
        /// Gets User name
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="UserName"></param>
        /// <returns></returns>
        public string GetUserName(string UserId, out string UserName)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Same open, query, read and close sequence as GetUserCallCenter, reading the
                    // UserName column. UserName is "" for no row, a NULL value, an exception or a
                    // failed open.
                    globalobj.sqlquery = "SELECT UserName FROM dbo.Users WHERE (UserID = @UserId)";
                    UserName = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        UserName = dbcon.sqlDr["UserName"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    UserName = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                UserName = "";
                return globalobj.retstring;
            }

        }
        /// <summary>
        /// Get User's Note
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="Note"></param>
        /// <returns></returns>
        public string GetUserNote(string UserId, out string Note)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Reads the Notes column that UpdateNotes writes. UpdateNotes stores a null
                    // note as "", so a note cleared that way reads back as "", just like a missing
                    // user.
                    globalobj.sqlquery = "SELECT Notes FROM dbo.Users WHERE (UserID = @UserId)";
                    Note = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        Note = dbcon.sqlDr["Notes"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    Note = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                Note = "";
                return globalobj.retstring;
            }

        }

        /// <summary>
        /// Get Current time zone of the user
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="zone"></param>
        /// <returns></returns>
        public string GetUserTimeZone(string UserId, out string Zone)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // A SELECT with no FROM clause returns exactly one row, so Read succeeds
                    // whenever the function call itself succeeds. Zone is empty when the scalar
                    // function returns NULL or "", when it throws, or when the connection fails.
                    globalobj.sqlquery = "select dbo.GetTZ_MarketerZone(@UserId) as MZone";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    // Zone is assigned after ExecuteReader here, unlike in most getters. An
                    // exception thrown before this line is still covered, because the catch block
                    // also sets Zone.
                    Zone = "";
                    if (dbcon.sqlDr.Read())
                    {
                        Zone = dbcon.sqlDr["MZone"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    Zone = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                Zone = "";
                return globalobj.retstring;
            }

        }
        /// <summary>
        /// Get Full name of the user
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="FName"></param>
        /// <returns></returns>
        public string GetUserFullName(string UserId, out string FName)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The full name is built in SQL: FirstName "Ann" and LastName "Lee" give "Ann
                    // Lee". Under SQL Server's default null-concatenation setting, a NULL in
                    // either column makes the whole Name NULL, which the reader turns into "".
                    globalobj.sqlquery = "SELECT FirstName + ' ' + LastName AS Name from dbo.Users Where UserID=@UserId";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    FName = "";
                    if (dbcon.sqlDr.Read())
                    {
                        // Read by the alias Name from the query, not by a table column name.
                        FName = dbcon.sqlDr["Name"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    FName = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                FName = "";
                return globalobj.retstring;
            }

        }
        /// <summary>
        /// Get Team of the user
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="Team"></param>
        /// <returns></returns>
        public string GetUserTeam(string UserId, out string Team)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Returns the Team column as text. GetUserTeamID reads the separate TeamID
                    // column and parses it as a number.
                    globalobj.sqlquery = "SELECT Team FROM dbo.Users WHERE (UserID = @UserId)";
                    Team = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        Team = dbcon.sqlDr["Team"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    Team = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                Team = "";
                return globalobj.retstring;
            }

        }
        /// <summary>
        /// Update the Notes of User
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="Notes"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public string UpdateNotes(string UserId, string Notes, out int result)
        {
            // Writes one column and reports the number of rows affected through result. No reader
            // is opened, so only the connection needs closing.
            globalobj.retstring = dbcon.OpenConnection();

            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Unlike the read queries, the table name carries no dbo prefix.
                    dbcon.sqlCom = new SqlCommand("Update Users set Notes=@Notes Where UserId=@UserId", dbcon.sqlCon);
                    // A null Notes is stored as "", not NULL, so this method cannot set the column
                    // to NULL.
                    dbcon.sqlCom.Parameters.AddWithValue("@Notes", Notes ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    // ExecuteNonQuery returns the number of rows updated: 0 when no row has that
                    // UserId, and more than 1 if several rows share it. The count passes through
                    // globalobj.retint before it reaches result.
                    globalobj.retint = dbcon.sqlCom.ExecuteNonQuery();
                    result = globalobj.retint;
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    // result is 0 after an exception, the same as for a UserId that matched
                    // nothing; only the returned string tells the two apart.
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
        /// Get all the details of the User
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="resulthash"></param>
        /// <returns></returns>
        public string GetUserDetails(string UserId, out Hashtable resulthash)
        {
            globalobj.retstring = dbcon.OpenConnection();

            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The table is created inside the try block. It comes back empty, not null,
                    // when the query finds no row, and null only after an exception or a failed
                    // open.
                    resulthash = new Hashtable();
                    // The INNER JOIN returns a row only when the user's CallCenterID matches a
                    // CallCenters row. A user without a matching call center therefore yields an
                    // empty table even though the user exists. The CallCenters columns are aliased
                    // CCName and CCZip so they do not clash with the Users Zip column.
                    globalobj.sqlquery = "SELECT dbo.Users.FirstName, dbo.Users.LastName, dbo.Users.Address1, dbo.Users.Address2, dbo.Users.City, dbo.Users.State, dbo.Users.Zip, dbo.Users.Password, dbo.Users.EMail, dbo.Users.Telephone, dbo.Users.Mobile, dbo.Users.Fax, dbo.Users.UserID, dbo.Users.Team, dbo.CallCenters.Company AS CCName, dbo.CallCenters.Zip AS CCZip FROM dbo.Users INNER JOIN dbo.CallCenters ON dbo.Users.CallCenterID = dbo.CallCenters.CallCenterID WHERE (dbo.Users.UserID = @UserId)";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // The keys are not all column names: FirstName becomes FName, LastName
                        // LName, Password OldPwd and Telephone Phone, and callers must look up
                        // these keys. Each key is added once from a single row, so Hashtable.Add
                        // never meets a duplicate.
                        resulthash.Add("FName", dbcon.sqlDr["FirstName"].ToString());
                        resulthash.Add("LName", dbcon.sqlDr["LastName"].ToString());
                        resulthash.Add("Address1", dbcon.sqlDr["Address1"].ToString());
                        resulthash.Add("Address2", dbcon.sqlDr["Address2"].ToString());
                        resulthash.Add("City", dbcon.sqlDr["City"].ToString());
                        resulthash.Add("State", dbcon.sqlDr["State"].ToString());
                        resulthash.Add("Zip", dbcon.sqlDr["Zip"].ToString());
                        resulthash.Add("OldPwd", dbcon.sqlDr["Password"].ToString());
                        // The query names EMail and UserID, while the reader asks for Email and
                        // UserId. SqlDataReader falls back to a case-insensitive name match, so
                        // these lookups still find the columns.
                        resulthash.Add("Email", dbcon.sqlDr["Email"].ToString());
                        resulthash.Add("Phone", dbcon.sqlDr["Telephone"].ToString());
                        resulthash.Add("Mobile", dbcon.sqlDr["Mobile"].ToString());
                        resulthash.Add("Fax", dbcon.sqlDr["Fax"].ToString());
                        resulthash.Add("UserId", dbcon.sqlDr["UserId"].ToString());
                        resulthash.Add("Team", dbcon.sqlDr["Team"].ToString());
                        resulthash.Add("CCName", dbcon.sqlDr["CCName"].ToString());
                        resulthash.Add("CCZip", dbcon.sqlDr["CCZip"].ToString());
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
        /// Sets the AutoEngage column that IsAutoEngage reads back. result carries the affected-row
        /// count from ExecuteNonQuery: 0 for an unknown UserId or after any failure.
        /// </summary>
        public string UpdateAutoEngage(string UserId, bool autoengage, out int result)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    dbcon.sqlCom = new SqlCommand("Update Users set AutoEngage=@AutoEngage Where UserId=@UserId", dbcon.sqlCon);
                    // The bool is passed directly, so AddWithValue gives the parameter a bit type.
                    // There is no null fallback because a bool cannot be null.
                    dbcon.sqlCom.Parameters.AddWithValue("@AutoEngage", autoengage);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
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
        /// Returns the user's local time as text, computed entirely in SQL. The server's current
        /// UTC time and the UserId go to a scalar function, and its result is turned into a string.
        /// </summary>
        public string GetUserTime(string UserId, out string UserTime)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {

                    // GetUTCDATE is evaluated on the database server, so the client's clock and
                    // time zone play no part. The query selects without a FROM clause and returns
                    // one row, so Read succeeds whenever the function runs.
                    globalobj.sqlquery = "select dbo.GetTZ_MarketerTimeWDST(GetUTCDATE(),@UserId) as Time";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    UserTime = "";
                    if (dbcon.sqlDr.Read())
                    {
                        // If the function returns a date and time value, ToString formats it with
                        // the calling thread's current culture, so the text layout depends on that
                        // setting.
                        UserTime = dbcon.sqlDr["Time"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    UserTime = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                UserTime = "";
                return globalobj.retstring;
            }

        }
        /// <summary>
        /// Update all the details of the User
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="FName"></param>
        /// <param name="Address1"></param>
        /// <param name="Address2"></param>
        /// <param name="City"></param>
        /// <param name="State"></param>
        /// <param name="Zip"></param>
        /// <param name="Password"></param>
        /// <param name="Email"></param>
        /// <param name="Telephone"></param>
        /// <param name="Mobile"></param>
        /// <param name="Fax"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public string UpdateUser(string UserId, string FName, string LName, string Address1, string Address2, string City, string State, string Zip, string Password, string Email, string Telephone, string Mobile, string Fax,string TimeZone , out int result)
        {
            // This overload takes Password and writes it along with twelve other columns. The
            // overload below has no Password parameter and leaves that column as stored. Passing
            // fourteen strings picks this one; thirteen picks the other.
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                   
                    dbcon.sqlCom = new SqlCommand("Update Users set FirstName=@FName, LastName=@LName, Address1=@Address1, Address2=@Address2, City=@City,State=@State, Zip=@Zip, Password=@Password, Email=@Email, Telephone=@Telephone, Mobile=@Mobile, Fax=@Fax, TimeZone=@TimeZone where UserID=@UserId", dbcon.sqlCon);
                    // Every null argument is stored as "". The statement sets all thirteen columns
                    // at once, so a field the caller passes as null is blanked rather than kept.
                    dbcon.sqlCom.Parameters.AddWithValue("@FName", FName ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@LName", LName ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Address1", Address1 ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Address2", Address2 ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@City", City ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@State", State ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Zip", Zip ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Password", Password ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Email", Email ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Telephone", Telephone ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Mobile", Mobile ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Fax", Fax ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@TimeZone", TimeZone ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    // result is the affected-row count: 1 for one matching user, 0 when UserId
                    // matches none.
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
        /// Update all the details of the User
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="FName"></param>
        /// <param name="Address1"></param>
        /// <param name="Address2"></param>
        /// <param name="City"></param>
        /// <param name="State"></param>
        /// <param name="Zip"></param>
        /// <param name="Email"></param>
        /// <param name="Telephone"></param>
        /// <param name="Mobile"></param>
        /// <param name="Fax"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public string UpdateUser(string UserId, string FName, string LName, string Address1, string Address2, string City, string State, string Zip,  string Email, string Telephone, string Mobile, string Fax,string TimeZone, out int result)
        {
            // Sets the same columns as the overload above except Password, so the stored password
            // is left untouched.
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {

                    dbcon.sqlCom = new SqlCommand("Update Users set FirstName=@FName, LastName=@LName, Address1=@Address1, Address2=@Address2, City=@City,State=@State, Zip=@Zip, Email=@Email, Telephone=@Telephone, Mobile=@Mobile, Fax=@Fax, TimeZone=@TimeZone where UserID=@UserId", dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@FName", FName ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@LName", LName ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Address1", Address1 ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Address2", Address2 ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@City", City ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@State", State ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Zip", Zip ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Email", Email ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Telephone", Telephone ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Mobile", Mobile ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Fax", Fax ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@TimeZone", TimeZone ?? "");
                    // UserId is added last, but SqlClient binds parameters by name, so their order
                    // does not have to follow the order in the statement text.
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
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
        /// Authenticate Username and password of the user
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="Password"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public string AuthenticateUser(string UserId, string Password, out bool status)
        {
            // status becomes true only when a row has both the given UserID and exactly the given
            // Password. The returned string says whether the check ran, not whether it passed.
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The password comparison runs in SQL, so case sensitivity follows the
                    // column's collation.
                    globalobj.sqlquery = "SELECT UserID, Password FROM dbo.Users WHERE (UserID = @UserId) and Password = @Password";
                    status = false;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlCom.Parameters.AddWithValue("@Password", Password ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // Only the presence of a matching row counts; the selected UserID and
                        // Password values are never read.
                        status = true;
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    status = false;
                    return ex.Message.ToString();
                }
            }
            else
            {
                status = false;
                return globalobj.retstring;
            }
        }

        /// <summary>
        /// Check whether the user is active
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="IsActive"></param>
        /// <returns></returns>
        public string IsActiveUser(string UserId, out bool IsActive)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {

                try
                {
                    IsActive = false;
                    globalobj.sqlquery = "SELECT Active FROM dbo.Users WHERE (UserID = @UserId)";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // The column value is turned into text and then parsed. A bit column reads
                        // as "True" or "False", which Convert.ToBoolean accepts. A NULL Active
                        // reads as "", which Convert.ToBoolean rejects with a FormatException, so
                        // the catch block returns that message and IsActive stays false.
                        IsActive = Convert.ToBoolean(dbcon.sqlDr["Active"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    IsActive = false;
                    return ex.Message.ToString();
                }
            }
            else
            {
                IsActive = false;
                return globalobj.retstring; ;
            }
        }
        /// <summary>
        /// Get User's Group Id
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        public string GetUserGroupId(string UserId, out int GroupId)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Reads from UserGroupTbl, not Users. With no ORDER BY, a user in several
                    // groups gets whichever row the server returns first; IsCloser and IsMarketer
                    // instead test membership of one specific GroupID.
                    globalobj.sqlquery = "SELECT GroupID FROM dbo.UserGroupTbl WHERE (UserID = @UserId)";
                    GroupId = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // int.Parse works on the text form. A NULL GroupID reads as "" and throws,
                        // landing in the catch block with GroupId 0, the same value a user with no
                        // group row gets.
                        GroupId = int.Parse(dbcon.sqlDr["GroupId"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    GroupId = 0;
                    return ex.Message.ToString();
                }
            }
            else
            {
                GroupId = 0;
                return globalobj.retstring; ;
            }
        }
        /// <summary>
        /// Whether user is a closer
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public string IsCloser(string UserId, out bool Status)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // The GroupID test is in the WHERE clause, so any returned row means
                    // membership. Status is true when the user has a row with GroupID 4, whatever
                    // other group rows they have.
                    globalobj.sqlquery = "SELECT GroupID FROM dbo.UserGroupTbl WHERE (UserID = @UserId) AND GroupID=4";
                    Status = false;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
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
                return globalobj.retstring; ;
            }
        }
        /// <summary>
        /// Whether user is a marketer
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public string IsMarketer(string UserId, out bool Status)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Works like IsCloser except for the GroupID tested, 1 here. A user with rows
                    // for both values passes both checks.
                    globalobj.sqlquery = "SELECT GroupID FROM dbo.UserGroupTbl WHERE (UserID = @UserId) AND GroupID=1";
                    Status = false;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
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
                return globalobj.retstring; ;
            }
        }
        /// <summary>
        /// Get team id of the user
        /// </summary>
        /// <param name="UserId"></param>
        /// <param name="TeamID"></param>
        /// <returns></returns>
        public string GetUserTeamID(string UserId, out int TeamID)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    // Reads TeamID from the Users row, not from UserGroupTbl, so it is independent
                    // of the group checks above.
                    globalobj.sqlquery = "SELECT TeamID FROM dbo.Users WHERE (UserID = @UserId)";
                    TeamID = 0;
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        // Convert.ToInt32 on a string throws for "", so a NULL TeamID ends in the
                        // catch block, with TeamID 0 and the exception message returned.
                        TeamID = Convert.ToInt32(dbcon.sqlDr["TeamID"].ToString());

                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    TeamID = 0;
                    return ex.Message.ToString();
                }
            }
            else
            {
                TeamID = 0;
                return globalobj.retstring; ;
            }
        }

        /// <summary>
        /// Reads back the flag that UpdateAutoEngage writes and parses it the same way IsActiveUser
        /// parses Active. A NULL value throws inside the try block and yields false along with the
        /// exception message.
        /// </summary>
        public string IsAutoEngage(string UserId, out bool IsAutoEngage)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    IsAutoEngage = false;
                    globalobj.sqlquery = "SELECT AutoEngage FROM dbo.Users WHERE (UserID = @UserId)";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        IsAutoEngage = Convert.ToBoolean(dbcon.sqlDr["AutoEngage"].ToString());
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    IsAutoEngage = false;
                    return ex.Message.ToString();
                }
            }
            else
            {
                IsAutoEngage = false;
                return globalobj.retstring; ;
            }
        }

        /// <summary>
        /// Returns the user's own Zip column. GetUserDetails returns the same value under the key
        /// Zip, alongside the call center's zip under CCZip.
        /// </summary>
        public string GetUserZip(string UserId, out string Zip)
        {
            globalobj.retstring = dbcon.OpenConnection();
            if (globalobj.retstring == "Success")
            {
                try
                {
                    globalobj.sqlquery = "SELECT Zip FROM dbo.Users WHERE (UserID = @UserId)";
                    Zip = "";
                    dbcon.sqlCom = new SqlCommand(globalobj.sqlquery, dbcon.sqlCon);
                    dbcon.sqlCom.Parameters.AddWithValue("@UserId", UserId ?? "");
                    dbcon.sqlDr = dbcon.sqlCom.ExecuteReader();
                    if (dbcon.sqlDr.Read())
                    {
                        Zip = dbcon.sqlDr["Zip"].ToString();
                    }
                    dbcon.sqlDr.Close();
                    globalobj.retstring = dbcon.CloseConnection();
                    return globalobj.retstring;
                }
                catch (Exception ex)
                {
                    dbcon.CloseConnection();
                    Zip = "";
                    return ex.Message.ToString();
                }
            }
            else
            {
                Zip = "";
                return globalobj.retstring; ;
            }
        }

        /// <summary>
        /// Each User instance creates its own connection wrapper, so separate instances never share
        /// the command, reader or connection fields, while all methods of one instance do.
        /// </summary>
        private DBConnection dbcon = new DBConnection();
        /// <summary>
        /// Holds the query text, the last status string and the last affected-row count. Every
        /// method overwrites these, and the values stay there after each call returns.
        /// </summary>
        private Global globalobj = new Global();
    }
}
