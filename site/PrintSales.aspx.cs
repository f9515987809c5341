/*
 * Declares the label controls and form of a page whose labels name a sale's type, amount, buyer
 * contact details, and team, lead and client identifiers. Page_Load is empty, so this class sets
 * no label text on any request.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

public partial class PrintSales : System.Web.UI.Page
{
	/// <summary>
	/// Each protected field is bound to the markup control with the same ID. Renaming a field
	/// without renaming that control leaves the field null at run time.
	/// </summary>
	protected System.Web.UI.WebControls.Label lblPageheading;
	protected System.Web.UI.WebControls.Label lblSaleType;
	protected System.Web.UI.WebControls.Label lblSaleAmount;
	protected System.Web.UI.WebControls.Label lblSaleToName;
	protected System.Web.UI.WebControls.Label lblTel;
	protected System.Web.UI.WebControls.Label blSaleToAddress;
	protected System.Web.UI.WebControls.Label lblAlt;
	protected System.Web.UI.WebControls.Label lblApt;
	protected System.Web.UI.WebControls.Label lblFax;
	protected System.Web.UI.WebControls.Label lblState;
	protected System.Web.UI.WebControls.Label lblEmail;
	protected System.Web.UI.WebControls.Label lblCountry;
	protected System.Web.UI.WebControls.Label lblWebsite;
	protected System.Web.UI.WebControls.Label lblClientID;
	protected System.Web.UI.WebControls.Label lblcallcentre;
	protected System.Web.UI.WebControls.Label lblCustomerID;
	protected System.Web.UI.WebControls.Label lblteam;
	protected System.Web.UI.WebControls.Label lblSource;
	protected System.Web.UI.WebControls.Label lblMarketer;
	protected System.Web.UI.WebControls.Label lblType;
	protected System.Web.UI.WebControls.Label lblCloser;
	protected System.Web.UI.WebControls.Label lblLeadID;
	protected System.Web.UI.WebControls.Label lblStartDate;
	protected System.Web.UI.WebControls.Label Label20;
	protected System.Web.UI.WebControls.Label Label22;
	protected System.Web.UI.HtmlControls.HtmlForm form1;

	#region PageLoad event
	/// <summary>
	/// Runs on every request, postbacks included, and does nothing.
	/// </summary>
	protected void Page_Load(object sender, System.EventArgs e)
	{
	}
	#endregion
}
