/*
 * Declares the handler signatures for events that let subscribers initialize activity, recurrence
 * and resource objects. Each handler takes the sender and its matching event arguments.
 */
namespace Infragistics.WebUI.Data {
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    #region InitializeActivityEventHandler
    public delegate void InitializeActivityEventHandler(object sender, InitializeActivityEventArgs e);
    #endregion InitializeActivityEventHandler

    #region InitializeRecurrenceEventHandler
    public delegate void InitializeRecurrenceEventHandler(object sender, InitializeRecurrenceEventArgs e);
    #endregion InitializeRecurrenceEventHandler

    #region InitializeResourceEventHandler
    public delegate void InitializeResourceEventHandler(object sender, InitializeResourceEventArgs e);
    #endregion InitializeResourceEventHandler
}
