// Control fields of CurrentOnlineUserList.aspx, as the designer declares them.
public partial class CurrentOnlineUserList
{
    protected global::Infragistics.Web.UI.GridControls.WebDataGrid gvUserList;
}
