/*
 * Supplies a schedule data provider backed by an OLE DB Jet (Access) database. On first use it
 * builds a default connection string: it looks up a data directory in the registry, falls back to
 * a fixed install path, adds a file name carrying the schema version and puts the result into a
 * Jet template. The result is cached in a static field. The overrides give the base class its
 * connection factory, data source filter and SQL timestamp expression.
 */
namespace Infragistics.WebUI.Data {
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.Common;
    using System.Data.OleDb;
    using System.Drawing;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.ComponentModel.Design; 
    using Infragistics.WebUI.Design;
    using Infragistics.WebUI.Shared;

    [IntellisenseTargetNamespace("http://schemas.vendor.example/ASPNET/WebControls/WebScheduleData")]
    [LicenseProvider(typeof(UltraLicenseProvider))]
    [UltraLicense("WebScheduleOleDbDataProvider")]
    [ToolboxBitmap(typeof(WebScheduleOleDbProvider), "WebScheduleOleDbProvider.png")]
    public class WebScheduleOleDbProvider : WebScheduleDbProvider {

        /// <summary>
        /// Slices the literal "20131" into "2013" and "1", giving "...NetAdvantage 2013 Volume 1
        /// CLR 3.5\ASP.NET\Samples\Data\". The trailing backslash lets the data file name be
        /// appended directly.
        /// </summary>
        internal static string GetDefaultDatabasePath() {
            string version = "20131".Substring(0, 4);
            string volume = "20131".Substring(4, 1);

            return string.Format(@"C:\Program Files\Infragistics\NetAdvantage {0} Volume {1} CLR 3.5\ASP.NET\Samples\Data\", version, volume);
        }

		/// <summary>
		/// The $INSTALLPATH$ token sits inside quotes, so a full path containing spaces stays one
		/// Data Source value.
		/// </summary>
		private static readonly string _defaultConnectionStringTemplate = "Jet OLEDB:Global Partial Bulk Ops=2;Jet OLEDB:Registry Path=;Jet OLEDB:Database Locking Mode=1;Data Source=\"$INSTALLPATH$\";Mode=Share Deny None;Jet OLEDB:Engine Type=5;Provider=\"Microsoft.Jet.OLEDB.4.0\";Jet OLEDB:System database=;Jet OLEDB:SFP=False;persist security info=False;Extended Properties=;Jet OLEDB:Compact Without Replica Repair=False;Jet OLEDB:Encrypt Database=False;Jet OLEDB:Create System Database=False;Jet OLEDB:Don't Copy Locale on Compact=False;User ID=Admin;Jet OLEDB:Global Bulk Transactions=1";
		/// <summary>
		/// Stays null until the first read of defaultConnectionString, which fills it once for the
		/// whole process.
		/// </summary>
		private static string _defaultConnectionString = null;

		private static string defaultConnectionString {
			get {
				if (_defaultConnectionString == null) {
					Microsoft.Win32.RegistryKey[] rootKeys = new Microsoft.Win32.RegistryKey[] { Microsoft.Win32.Registry.LocalMachine, Microsoft.Win32.Registry.CurrentUser };
					string installPath = null;

					// Look up the data directory under each root key in turn
					for (int i = 0; installPath == null && i < rootKeys.Length; i++) {
						try {
							// Local machine is tried first and current user second. The loop stops
							// at the first key found, so a value under local machine wins.
							using (Microsoft.Win32.RegistryKey key = rootKeys[i].OpenSubKey(_defaultDataDirRegistryLocation)) {
								if (key != null) {
									// Passing null reads the key's unnamed default value.
									installPath = (string)key.GetValue(null);
									key.Close();
								}
							}
						}
						catch (Exception) {
							// stop searching if a key cannot be accessed; the default path is used instead
							i = rootKeys.Length;
						}
					}

					// If the key hasn't been found, create default install path
					if (installPath == null) {
						installPath = GetDefaultDatabasePath();
					}

					// Add the schema version and data filename.
					installPath += string.Format(_defaultDataFileName, SCHEMAVERSION);

					// Every occurrence of the token is replaced, and the finished string is cached
					// for later calls.
					_defaultConnectionString = _defaultConnectionStringTemplate.Replace("$INSTALLPATH$", installPath);
				}

				return _defaultConnectionString;
			}
		}

		public WebScheduleOleDbProvider() {
		}

		protected override string ConnectionStringDefault {
			get {
				return defaultConnectionString;
			}
		}

		/// <summary>
		/// The returned connection is not opened here.
		/// </summary>
		protected override IDbConnection CreateConnection(string connectionStr) {
			return new OleDbConnection(connectionStr);
		}

		/// <summary>
		/// Only AccessDataSource controls pass this filter.
		/// </summary>
		protected override bool FilterDataSource(DataSourceControl source) {
			return source is AccessDataSource;
		}

        private static string _defaultDataFileName = "WebSchedule{0}.mdb";

        /// <summary>
        /// Subkey path opened under both HKLM and HKCU by defaultConnectionString.
        /// </summary>
        private static string _defaultDataDirRegistryLocation = "Infragistics\\NetAdvantage\\Net\\Full\\ASP.NET\\CLR4x\\Version13.1\\WebDataDir";

        protected override String GetTimestampFunction()
        {
            // Jet SQL expression for the current local date and time.
            return "Now()";
        }
    }
}
