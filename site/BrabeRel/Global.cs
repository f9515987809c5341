using System.Data;
using System.Collections;
using System.Web.UI.WebControls;

namespace BrabeRel
{
    /// <summary>
    /// Shared scratch state, one instance per data class, so every method of that class writes into
    /// the same fields.
    /// </summary>
    public class Global
    {
        //return string
        public string retstring="";
        //return int
        public int retint;
        //return bool
        public bool retbool;
        //returns dataset object
        public DataSet dsglobal;
        //return datatable object
        public DataTable dtglobal;
        public DataTable dtglobal1;
        //return hashtable
        public Hashtable htglobal;
        //SQL string
        public string sqlquery="";
        public string result="";
    }
}
