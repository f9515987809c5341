/*
 * Defines the error codes and recovery choices used when a provider reports a data problem, plus
 * the handler signature for those reports.
 */
namespace Infragistics.WebUI.Data {
    using System.ComponentModel.Design;

    #region ErrorCondition Enumeration
    public enum ErrorCondition {
        OK = 0x0,
        NoConnection = 0x100,
        ConcurrencyConflict = 0x200,
        DataError = 0xFF
    }
    #endregion

    /// <summary>
    /// Internal choice between aborting, skipping or retrying after an error.
    /// </summary>
    internal enum RecoveryStatus {
        Abort = 0x0,
        Skip = 0x1,
        Retry = 0x2
    }
    #region DataProviderErrorEventHandler

    public delegate void DataProviderErrorEventHandler(object sender, DataProviderErrorEventArgs e);
    #endregion //DataProviderErrorEventHandler
}
