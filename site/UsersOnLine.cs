/*
 * Tracks who is online in the dbo.UsersOnLine table, keyed by UserName. UserOnline makes sure a
 * row exists through CreatUserOnline and then marks it online with ActivateUser. DeActivateUser
 * clears the Online flag, UserNameExist, IsOnlineUser and GetNextAvelabelLogin query it, and
 * UsersOnlineList binds the online rows to a grid. Each method creates its own DBConnection, opens
 * it, runs one command and closes it. All database methods except UsersOnlineList catch failures
 * (ActivateUser and DeActivateUser catch only SqlException), close the connection and fall back to
 * false, an empty string or no change.
 */
using System;
using System.Web.UI;
using System.Web;

using Infragistics.Web.UI.GridControls;
using BrabeRel;
using System.Data.SqlClient;

/// <summary>
/// Summary description for UsersOnLine
/// </summary>
public class UsersOnLine
{
    /// <summary>
    /// Lists users with Online = 1, earliest activetime first. The grid binds straight from the
    /// open reader, so the reader is closed only after DataBind. This method has no catch, so a
    /// query failure reaches the caller.
    /// </summary>
    public void UsersOnlineList(ref WebDataGrid gvUserList)
    {
        DBConnection db = new DBConnection();
        db.OpenConnection();
        string SQL = "";
        SQL = @" SELECT [UserName]
                    ,[User_ID]
                    ,[Email]
                    ,[activetime]
                 ,[refreshtime]
                    ,[clientip]
                    ,[ExtraField1]
                    ,[ExtraField2]
                    ,[ExtraField3]
                    ,[ExtraField4]
                    ,[ExtraField5] 
                FROM [dbo].[UsersOnLine] Where Online = 1 
                order by activetime ";

        db.sqlCom = new SqlCommand(SQL, db.sqlCon);


        db.sqlDr = db.sqlCom.ExecuteReader();
        SqlDataReader Reader = db.sqlDr;

        gvUserList.DataSource = Reader;
        gvUserList.DataBind();
        Reader.Close();
        db.CloseConnection();



    }


    public void UserOnline(string vUserName)
    {
        // A null or empty name does nothing.
        if (vUserName != null && vUserName != "")
        {

            // ActivateUser only updates, so a name without a row would update nothing. Inserting
            // first gives it a row to mark online.
            if (!UserNameExist(vUserName))
            {
                CreatUserOnline(vUserName);
            }


            string vUser_ID = "";
            string vEmail = "";
            string vactivetime ;
            // Both times are DateTime.Now formatted by ToString in the current culture and stored
            // as strings. User_ID, Email and clientip are sent as empty strings, and the two extra
            // fields get the fixed values shown.
            vactivetime = System.DateTime.Now.ToString();
            string vrefreshtime = System.DateTime.Now.ToString();
            string vclientip = "";
            string vExtraField1 = "123";
            string vExtraField2 = "456";

            ActivateUser(vUserName, vUser_ID, vEmail, vactivetime, vrefreshtime, vclientip, vExtraField1, vExtraField2);



        }


    }




    /// <summary>
    /// Inserts a row that carries only UserName, with every other column null, Online included. It
    /// returns an empty string on success and on failure alike, so callers can't tell the two
    /// apart.
    /// </summary>
    public string CreatUserOnline(string vUserName)
    {
        string SQL = "INSERT INTO [dbo].[UsersOnLine] " +
                      " ([UserName]                   " +
                      "  ,[User_ID]                   " +
                      "  ,[Email]                     " +
                      "  ,[activetime]                " +
                      "  ,[refreshtime]               " +
                      "  ,[clientip]                  " +
                      "  ,[Online]                    " +
                      "  ,[ExtraField1]               " +
                      "  ,[ExtraField2]               " +
                      "  ,[ExtraField3]               " +
                      "  ,[ExtraField4]               " +
                      "  ,[ExtraField5])              " +
                      "            VALUES              " +
                      "  (@UserName                    " +
                      "  ,null                         " +
                      "  ,null                         " +
                       "  ,null                        " +
                      "  ,null                         " +
                      "  ,null                         " +
                      "  ,null                        " +
                      "  ,null                         " +
                      "  ,null                         " +
                       "  ,null                        " +
                      "  ,null                         " +
                      "  ,null)                        ";


        DBConnection db = new DBConnection();
        try
        {
            db.OpenConnection();

            SqlCommand cmd1 = new SqlCommand(SQL, db.sqlCon);
            // A null name is stored as an empty string. Every method here maps null to "" the same
            // way, so lookups for a null name find that row.
            cmd1.Parameters.AddWithValue("@UserName", vUserName ?? "");
            cmd1.ExecuteNonQuery();
            db.CloseConnection();

            return "";

        }
        catch (Exception)
        {
            db.CloseConnection();
        }


        return "";

    }



    /// <summary>
    /// Returns true only when a row with this UserName is read and its UserName isn't DBNull. No
    /// row, or any exception, gives false.
    /// </summary>
    public bool UserNameExist(string vUserName)
    {

        bool Result = false;
        string SQL = "SELECT top(1) *  FROM  [dbo].[UsersOnLine]" +
              " WHERE ( UserName = @UserName)";


        DBConnection db = new DBConnection();
        try
        {
            db.OpenConnection();

            db.sqlCom = new SqlCommand(SQL, db.sqlCon);
            db.sqlCom.Parameters.AddWithValue("@UserName", vUserName ?? "");
            db.sqlDr = db.sqlCom.ExecuteReader();

            if (db.sqlDr.Read())
            {

                if (db.sqlDr["UserName"] != DBNull.Value)
                {
                    Result = true;
                }
                db.sqlDr.Close();
            }
            db.CloseConnection();

        }
        catch (Exception)
        {
            db.CloseConnection();
        }


        return Result;

    }


    /// <summary>
    /// Uses the same test as UserNameExist, restricted to rows with Online = 1. A row just inserted
    /// by CreatUserOnline has Online null, so it reads as not online.
    /// </summary>
    public bool IsOnlineUser(string vUserName)
    {

        bool Result = false;
        string SQL = "SELECT top(1) *  FROM  [dbo].[UsersOnLine]" +
              " WHERE ( UserName = @UserName and  Online=1)";


        DBConnection db = new DBConnection();
        try
        {
            db.OpenConnection();

            db.sqlCom = new SqlCommand(SQL, db.sqlCon);
            db.sqlCom.Parameters.AddWithValue("@UserName", vUserName ?? "");
            db.sqlDr = db.sqlCom.ExecuteReader();

            if (db.sqlDr.Read())
            {

                if (db.sqlDr["UserName"] != DBNull.Value)
                {
                    Result = true;
                }
                db.sqlDr.Close();
            }
            db.CloseConnection();

        }
        catch (Exception)
        {
            db.CloseConnection();
        }


        return Result;

    }


    /// <summary>
    /// Returns the alphabetically first UserName whose Online is 0, or an empty string when none
    /// matches or the query fails. SQL compares null as unknown, so freshly inserted rows (Online
    /// null) are skipped until DeActivateUser sets them to 0. For example, with Ann (0) and Bob
    /// (0), Ann is returned.
    /// </summary>
    public string GetNextAvelabelLogin()
    {

        string Result = "";
        string SQL = "SELECT top(1) *  FROM  [dbo].[UsersOnLine]" +
              " WHERE (Online=0) order by UserName";


        DBConnection db = new DBConnection();
        try
        {
            db.OpenConnection();

            db.sqlCom = new SqlCommand(SQL, db.sqlCon);
            db.sqlDr = db.sqlCom.ExecuteReader();

            if (db.sqlDr.Read())
            {

                if (db.sqlDr["UserName"] != DBNull.Value)
                {
                    Result = db.sqlDr["UserName"].ToString();
                }
                db.sqlDr.Close();
            }
            db.CloseConnection();

        }
        catch (Exception)
        {
            db.CloseConnection();
        }


        return Result;







    }

    /// <summary>
    /// Sets the given fields and Online = 1 on every row with this UserName. ExtraField3 to
    /// ExtraField5 are left as they are. Only SqlException is caught, so any other exception
    /// reaches the caller.
    /// </summary>
    public void ActivateUser(string vUserName, string vUser_ID, string vEmail, string vactivetime,
                                      string vrefreshtime, string vclientip, string vExtraField1, string vExtraField2)
    {

        string SQL = "";
        DBConnection db = new DBConnection();
        try
        {
            SQL =
              "update [dbo].[UsersOnLine] " +
                " set User_ID = @User_ID" +
                ", Email = @Email" +
                ", activetime= @activetime" +
                ", refreshtime = @refreshtime" +
                ", clientip = @clientip" +
                ", ExtraField1 = @ExtraField1" +
                ",ExtraField2 = @ExtraField2" +
                " , [Online]=1 " +
                " where " +
                " UserName = @UserName";



            db.OpenConnection();

            SqlCommand cmd1 = new SqlCommand(SQL, db.sqlCon);
            // Null arguments become empty strings, never DBNull.
            cmd1.Parameters.AddWithValue("@User_ID", vUser_ID ?? "");
            cmd1.Parameters.AddWithValue("@Email", vEmail ?? "");
            cmd1.Parameters.AddWithValue("@activetime", vactivetime ?? "");
            cmd1.Parameters.AddWithValue("@refreshtime", vrefreshtime ?? "");
            cmd1.Parameters.AddWithValue("@clientip", vclientip ?? "");
            cmd1.Parameters.AddWithValue("@ExtraField1", vExtraField1 ?? "");
            cmd1.Parameters.AddWithValue("@ExtraField2", vExtraField2 ?? "");
            cmd1.Parameters.AddWithValue("@UserName", vUserName ?? "");

            cmd1.ExecuteNonQuery();


            db.CloseConnection();

        }
        catch (SqlException)
        {
            db.CloseConnection();
        }


    }


    /// <summary>
    /// Sets Online = 0 for the name, which makes it a candidate for GetNextAvelabelLogin. A name
    /// with no row changes nothing, and only SqlException is caught.
    /// </summary>
    public void DeActivateUser(string vUserName)
    {

        string SQL = "";
        DBConnection db = new DBConnection();
        try
        {
            SQL =
                "update [dbo].[UsersOnLine] set  [Online]=0 where  UserName = @UserName";

            db.OpenConnection();
            SqlCommand cmd1 = new SqlCommand(SQL, db.sqlCon);
            cmd1.Parameters.AddWithValue("@UserName", vUserName ?? "");
            cmd1.ExecuteNonQuery();
            db.CloseConnection();
        }
        catch (SqlException)
        {
            db.CloseConnection();
        }



    }


}
