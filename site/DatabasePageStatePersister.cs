/*
 * Keeps a page's view state in SQL Server rather than in the page, under a key supplied by the
 * caller. Save serializes ViewState with the page's StateFormatter and passes the text to the
 * StoreViewState stored procedure. Load fetches the text through the GetViewState procedure and
 * deserializes it back. Both helpers share the single connection field, opening it before their
 * command and closing it in finally.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Configuration;

using System.Data.SqlClient;


public class DatabasePageStatePersister : System.Web.UI.PageStatePersister
{
    private string _GUID = "";

    /// <summary>
    /// Built when the persister is constructed, from the named connection string in configuration.
    /// It is opened only while StoreViewState or GetViewState runs.
    /// </summary>
    SqlConnection _c = new SqlConnection(ConfigurationManager.ConnectionStrings["BRIBERIXConnectionString"].ConnectionString);

    public DatabasePageStatePersister(System.Web.UI.Page p, string GUID)
        : base(p)
    {
        this._GUID = GUID;
    }

    /// <summary>
    /// Load View state
    /// </summary>
    public override void Load()
    {
        // Retrieve ViewState and Deserialize
        string tempView = GetViewState(this._GUID);
        // When no row exists for the key, GetViewState returns an empty string, and that empty
        // string is what gets deserialized.
        this.ViewState = StateFormatter.Deserialize(tempView);
    }

    /// <summary>
    /// Save View state
    /// </summary>
    public override void Save()
    {
        // Serialize ViewState and Store
        string tempView = StateFormatter.Serialize(ViewState);
        StoreViewState(this._GUID, tempView);
    }


    /// <summary>
    /// Store View state in table
    /// </summary>
    private void StoreViewState(string guid, string data)
    {
        _c.Open();
        try
        {
            SqlCommand cmd = new SqlCommand("StoreViewState", _c);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("guid", SqlDbType.Char, 128));
            cmd.Parameters["guid"].Value = guid;
            cmd.Parameters.Add(new SqlParameter("ViewStateData", SqlDbType.Text));
            cmd.Parameters["ViewStateData"].Value = data;
            cmd.ExecuteNonQuery();
        }
        finally
        {
            _c.Close();
        }
    }

    /// <summary>
    /// Retireve View state from table
    /// </summary>
    private string GetViewState(string guid)
    {
        string data = "";

        _c.Open();
        try
        {
            SqlCommand cmd = new SqlCommand("GetViewState", _c);
            cmd.CommandType = CommandType.StoredProcedure;
            cmd.Parameters.Add(new SqlParameter("guid", SqlDbType.Char, 128));
            cmd.Parameters["guid"].Value = guid;
            SqlDataReader dr = cmd.ExecuteReader();
            // Only the first row is read. With no row, data keeps its empty-string start value.
            if (dr.Read())
            {
                data = dr["viewstatedata"].ToString();
            }
        }
        finally
        {
            _c.Close();
        }
        return data;
    }
}
