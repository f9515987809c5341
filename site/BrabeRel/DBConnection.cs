/*
 * Wraps one SqlConnection together with the command, reader and adapter that CallCenter and Event
 * fill in. It reports each open or close as "Success" or as "Failure: " plus the exception
 * message, instead of throwing.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;

namespace BrabeRel
{
    public class DBConnection
    {
        public SqlConnection sqlCon;
        public SqlCommand sqlCom;
        public SqlDataReader sqlDr;
	    public SqlDataAdapter sqlDa;

        //Open Connection function
        public string OpenConnection()
        {
            try
            {
                //Open SQL Connection
                string DBConn = System.Configuration.ConfigurationManager.ConnectionStrings["BRIBERIXConnectionString"].ToString();
                // Each open builds a new connection from the BRIBERIXConnectionString config
                // entry; a missing entry, or a close before any open, ends in the catch.
                sqlCon = new SqlConnection(DBConn);
                sqlCon.Open();
                return "Success";
            }
            catch (Exception ex)
            { 
                //Return fail message
                return "Failure: "+ex.Message.ToString();
            }
        }

        //Close Connection function
        public string CloseConnection()
        {
            //Close SQL Connection
            try
            {
                sqlCon.Close();
                //Return success
                return "Success";
            }
            catch (Exception ex)
            {
                //Error while closing the connection
                return "Failure: "+ex.Message.ToString();
            }
        }
    }
}
