// Stand-in for the vendor's shared web UI types: the sort direction and the namespaces the pages import.
namespace Infragistics.Web.UI
{
    public enum SortDirection { None, Ascending, Descending }
}

namespace Infragistics.Web.UI.NavigationControls
{
    class Placeholder { }
}

namespace Infragistics.Web.UI.ListControls
{
    class Placeholder { }
}
