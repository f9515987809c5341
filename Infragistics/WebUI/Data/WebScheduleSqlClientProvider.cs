/*
 * Supplies a SQL Server schedule data provider. It gives the base class a SqlConnection factory
 * and a default connection string for a local server. It turns stored procedure use on by default
 * and uses a UTC timestamp expression.
 */
namespace Infragistics.WebUI.Data {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.ComponentModel.Design; 
    using Infragistics.WebUI.Design;
    using Infragistics.WebUI.Shared;
    
    [UltraLicense("WebScheduleSqlClientDataProvider")]
    [IntellisenseTargetNamespace("http://schemas.vendor.example/ASPNET/WebControls/WebScheduleData")]
    [ToolboxBitmap(typeof(WebScheduleSqlClientProvider), "WebScheduleSqlClientProvider.png")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    public class WebScheduleSqlClientProvider : WebScheduleDbProvider {
        private static readonly string defaultConnectionString =  "Data Source=(local); Initial Catalog=WebSchedule1; User ID=sa; Password=; Packet Size=4096;";

        public WebScheduleSqlClientProvider() {
            // Sets the base class field at construction, so a new instance starts with stored
            // procedures on, matching UseStoredProcedureDefault.
            _shouldUseStoredProcs = true;
        }
        
        protected override string ConnectionStringDefault {
            get {
                return defaultConnectionString;
            }
        }

        /// <summary>
        /// Unlike the OLE DB provider, this one defaults to stored procedures.
        /// </summary>
        protected override bool UseStoredProcedureDefault { 
            get { 
                return true;
            }
        }

        protected override IDbConnection CreateConnection(string connectionStr) {
            return new SqlConnection(connectionStr);
        }

        protected override String GetTimestampFunction()
        {
            // SQL Server's getutcdate() returns UTC, while the OLE DB provider's Now() returns
            // local time.
            return "getutcdate()";
        }
    }
}
