// Stand-in for the vendor's grid columns, records and cells.
using System.Collections.Generic;
using System.Web.UI;

namespace Infragistics.Web.UI.GridControls
{
    public class FieldHeader
    {
        public string Text { get; set; }
    }

    public class GridField
    {
        readonly FieldHeader header = new FieldHeader();
        public string Key { get; set; }
        public bool Hidden { get; set; }
        public FieldHeader Header { get { return header; } }
        internal virtual string Field { get { return Key; } }
    }

    public class ControlDataField : GridField { }

    public class BoundDataField : ControlDataField
    {
        public string DataFieldName { get; set; }
        internal override string Field { get { return DataFieldName ?? Key; } }
    }

    public class TemplateDataField : ControlDataField
    {
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ITemplate ItemTemplate { get; set; }
    }

    public class GridFieldCollection : List<GridField>
    {
        public GridField this[string key] { get { return Find(f => f.Key == key); } }
    }

    public class GridRecord
    {
        readonly List<ControlDataItem> items = new List<ControlDataItem>();
        public List<ControlDataItem> Items { get { return items; } }
    }

    public class ControlDataItem
    {
        internal Control Cell;
        public GridField Column { get; internal set; }
        public object Value { get; set; }
        public string Text { get; set; }
        public string CssClass { get; set; }
    }

    class GridCell : Control, INamingContainer, IDataItemContainer
    {
        public object DataItem { get; set; }
        public int DataItemIndex { get; set; }
        public int DisplayIndex { get { return DataItemIndex; } }
    }
}
