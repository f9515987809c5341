// Stand-in for the vendor's web data grid: binds a table and renders it as an HTML table with sorting, filtering and paging.
using System;
using System.Collections.Generic;
using System.Data;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Infragistics.Web.UI.GridControls
{
    [ParseChildren(true), PersistChildren(false)]
    public class WebDataGrid : WebControl, INamingContainer, IPostBackEventHandler
    {
        readonly GridFieldCollection columns = new GridFieldCollection();
        readonly BehaviorCollection behaviors = new BehaviorCollection();
        readonly List<GridRecord> rows = new List<GridRecord>();

        public object DataSource { get; set; }
        public bool AutoGenerateColumns { get; set; }
        /// <summary>
        /// Stored only, and nothing in this stub reads it, while the vendor grid uses these fields
        /// as the keys of its rows.
        /// </summary>
        public string DataKeyFields { get; set; }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public GridFieldCollection Columns { get { return columns; } }
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public BehaviorCollection Behaviors { get { return behaviors; } }
        public List<GridRecord> Rows { get { return rows; } }
        public event EventHandler<RowEventArgs> InitializeRow;
        public event EventHandler<HandleCommandEventArgs> ItemCommand;
        public event EventHandler DataBound;

        static DataTable ToTable(object s)
        {
            if (s is DataView) return ((DataView)s).ToTable();
            if (s is DataSet) return ((DataSet)s).Tables[0];
            IDataReader r = s as IDataReader;
            // Any other source binds as an empty table here, a list of objects included, while the
            // vendor grid also binds enumerable collections of objects.
            if (r == null) return (s as DataTable) ?? new DataTable();
            DataTable t = new DataTable();
            for (int i = 0; i < r.FieldCount; i++) t.Columns.Add(r.GetName(i), r.GetFieldType(i));
            while (r.Read())
            {
                object[] v = new object[r.FieldCount];
                r.GetValues(v);
                t.Rows.Add(v);
            }
            return t;
        }

        string FieldOf(string key)
        {
            GridField f = columns[key];
            return f == null ? key : f.Field;
        }

        public override void DataBind()
        {
            OnDataBinding(EventArgs.Empty);
            DataTable t = ToTable(DataSource);
            if (AutoGenerateColumns && columns.Count == 0)
                foreach (DataColumn c in t.Columns) columns.Add(new BoundDataField { Key = c.ColumnName, DataFieldName = c.ColumnName });
            DataView v = new DataView(t);
            Sorting s = behaviors.Find<Sorting>();
            if (s != null)
            {
                List<string> sort = new List<string>();
                foreach (SortedColumnInfo c in s.SortedColumns)
                {
                    string n = FieldOf(c.ColumnKey);
                    if (c.SortDirection != SortDirection.None && t.Columns.Contains(n))
                        sort.Add("[" + n + "]" + (c.SortDirection == SortDirection.Descending ? " DESC" : ""));
                }
                v.Sort = string.Join(",", sort);
            }
            Filtering fl = behaviors.Find<Filtering>();
            List<DataRowView> list = new List<DataRowView>();
            // Each filter keeps a row only when that column's text contains the filter text, with
            // case ignored; the vendor grid's filtering lets each column use its own rule, such as
            // equals or starts with.
            foreach (DataRowView r in v)
                if (fl == null || fl.ColumnFilters.TrueForAll(c => !t.Columns.Contains(FieldOf(c.ColumnKey)) ||
                        Convert.ToString(r[FieldOf(c.ColumnKey)]).IndexOf(c.Text ?? "", StringComparison.OrdinalIgnoreCase) >= 0))
                    list.Add(r);
            int first = 0, count = list.Count;
            Paging p = behaviors.Find<Paging>();
            if (p != null && p.PageSize > 0)
            {
                p.PageCount = Math.Max(1, (list.Count + p.PageSize - 1) / p.PageSize);
                p.PageIndex = Math.Max(0, Math.Min(p.PageIndex, p.PageCount - 1));
                first = p.PageIndex * p.PageSize;
                count = Math.Min(p.PageSize, list.Count - first);
            }
            Controls.Clear();
            ClearChildViewState();
            rows.Clear();
            for (int i = 0; i < count; i++)
            {
                object[] vals = new object[columns.Count];
                for (int j = 0; j < vals.Length; j++)
                    if (t.Columns.Contains(columns[j].Field)) vals[j] = list[first + i][columns[j].Field];
                GridRecord g = AddRow(i, vals, list[first + i]);
                if (InitializeRow != null) InitializeRow(this, new RowEventArgs(g));
            }
            ChildControlsCreated = true;
            if (DataBound != null) DataBound(this, EventArgs.Empty);
        }

        GridRecord AddRow(int i, object[] vals, object dataItem)
        {
            GridRecord g = new GridRecord();
            for (int j = 0; j < columns.Count; j++)
            {
                object o = vals[j] is DBNull ? null : vals[j];
                ControlDataItem it = new ControlDataItem { Column = columns[j], Value = o, Text = Convert.ToString(o) };
                TemplateDataField tf = columns[j] as TemplateDataField;
                if (tf != null && tf.ItemTemplate != null)
                {
                    GridCell c = new GridCell { ID = "r" + i + "c" + j, DataItem = dataItem, DataItemIndex = i };
                    tf.ItemTemplate.InstantiateIn(c);
                    Controls.Add(c);
                    if (dataItem != null) c.DataBind();
                    it.Cell = c;
                }
                g.Items.Add(it);
            }
            rows.Add(g);
            return g;
        }

        protected override object SaveViewState()
        {
            object[] rs = new object[rows.Count];
            for (int i = 0; i < rs.Length; i++)
            {
                List<object> a = new List<object>();
                foreach (ControlDataItem it in rows[i].Items) { a.Add(it.Value); a.Add(it.Text); a.Add(it.CssClass); }
                rs[i] = a.ToArray();
            }
            string hidden = "";
            foreach (GridField f in columns) hidden += f.Hidden ? "1" : "0";
            List<object> sort = new List<object>(), filt = new List<object>();
            Sorting s = behaviors.Find<Sorting>();
            if (s != null) foreach (SortedColumnInfo c in s.SortedColumns) { sort.Add(c.ColumnKey); sort.Add((int)c.SortDirection); }
            Filtering fl = behaviors.Find<Filtering>();
            if (fl != null) foreach (ColumnFilter c in fl.ColumnFilters) { filt.Add(c.ColumnKey); filt.Add(c.Text); }
            Paging p = behaviors.Find<Paging>();
            return new object[] { base.SaveViewState(), hidden, rs, sort.ToArray(), filt.ToArray(),
                p == null ? null : new Pair(p.PageIndex, p.PageCount), AutoGenerateColumns ? columns.ConvertAll(f => f.Key).ToArray() : null };
        }

        protected override void LoadViewState(object state)
        {
            object[] a = (object[])state;
            base.LoadViewState(a[0]);
            if (a[6] != null && columns.Count == 0)
                foreach (string k in (string[])a[6]) columns.Add(new BoundDataField { Key = k, DataFieldName = k });
            string hidden = (string)a[1];
            for (int j = 0; j < columns.Count && j < hidden.Length; j++) columns[j].Hidden = hidden[j] == '1';
            object[] s = (object[])a[3], fl = (object[])a[4];
            for (int k = 0; k < s.Length; k += 2) behaviors.Sorting.SortedColumns.Add((string)s[k], (SortDirection)(int)s[k + 1]);
            for (int k = 0; k < fl.Length; k += 2) behaviors.Filtering.ColumnFilters.Add(new ColumnFilter { ColumnKey = (string)fl[k], Text = (string)fl[k + 1] });
            Pair p = (Pair)a[5];
            if (p != null) { behaviors.Paging.PageIndex = (int)p.First; behaviors.Paging.PageCount = (int)p.Second; }
            object[] rs = (object[])a[2];
            for (int i = 0; i < rs.Length; i++)
            {
                object[] r = (object[])rs[i];
                object[] vals = new object[columns.Count];
                for (int j = 0; j < vals.Length; j++) vals[j] = r[3 * j];
                GridRecord g = AddRow(i, vals, null);
                for (int j = 0; j < vals.Length; j++) { g.Items[j].Text = (string)r[3 * j + 1]; g.Items[j].CssClass = (string)r[3 * j + 2]; }
            }
            ChildControlsCreated = true;
        }

        protected override bool OnBubbleEvent(object source, EventArgs e)
        {
            CommandEventArgs c = e as CommandEventArgs;
            if (c == null) return false;
            if (ItemCommand != null) ItemCommand(this, new HandleCommandEventArgs(c));
            return true;
        }

        public void RaisePostBackEvent(string arg)
        {
            int n;
            int.TryParse(arg.Substring(arg.IndexOf(':') + 1), out n);
            if (arg.StartsWith("sort:"))
            {
                Sorting s = behaviors.Sorting;
                string key = columns[n].Key;
                SortedColumnInfo c = s.SortedColumns.Find(x => x.ColumnKey == key);
                SortDirection d = c != null && c.SortDirection == SortDirection.Ascending ? SortDirection.Descending : SortDirection.Ascending;
                // Clearing first leaves only the clicked column sorted, so this stub sorts by one
                // column at a time, while the vendor grid can also sort by several columns.
                s.SortedColumns.Clear();
                s.SortedColumns.Add(key, d);
                s.Raise(this);
            }
            else if (arg.StartsWith("page:"))
            {
                behaviors.Paging.PageIndex = n;
                behaviors.Paging.Raise(this);
            }
            else if (arg == "filter")
            {
                Filtering f = behaviors.Filtering;
                f.ColumnFilters.Clear();
                if (behaviors.Find<Paging>() != null) behaviors.Paging.PageIndex = 0;
                for (int j = 0; j < columns.Count; j++)
                {
                    string t = Page.Request.Form[UniqueID + "$f" + j];
                    if (!string.IsNullOrEmpty(t)) f.ColumnFilters.Add(new ColumnFilter { ColumnKey = columns[j].Key, Text = t });
                }
                f.Raise(this);
            }
        }

        protected override void OnPreRender(EventArgs e)
        {
            base.OnPreRender(e);
            Page.ClientScript.GetPostBackEventReference(this, "");
        }

        void Link(HtmlTextWriter w, string arg, string text)
        {
            w.AddAttribute(HtmlTextWriterAttribute.Href, Page.ClientScript.GetPostBackClientHyperlink(this, arg));
            w.RenderBeginTag(HtmlTextWriterTag.A);
            w.WriteEncodedText(text);
            w.RenderEndTag();
        }

        /// <summary>
        /// Writes a plain HTML table whose header, filter button and pager post the whole page
        /// back, unlike the vendor grid, which draws itself with its own client script and by
        /// default sorts, filters and pages through AJAX callbacks.
        /// </summary>
        protected override void Render(HtmlTextWriter w)
        {
            List<int> vis = new List<int>();
            for (int j = 0; j < columns.Count; j++) if (!columns[j].Hidden) vis.Add(j);
            AddAttributesToRender(w);
            w.RenderBeginTag(HtmlTextWriterTag.Table);
            w.RenderBeginTag(HtmlTextWriterTag.Tr);
            Sorting s = behaviors.Find<Sorting>();
            foreach (int j in vis)
            {
                w.RenderBeginTag(HtmlTextWriterTag.Th);
                string text = columns[j].Header.Text ?? columns[j].Key;
                SortedColumnInfo c = s == null ? null : s.SortedColumns.Find(x => x.ColumnKey == columns[j].Key);
                if (s == null) w.WriteEncodedText(text);
                else Link(w, "sort:" + j, text);
                if (c != null && c.SortDirection != SortDirection.None) w.Write(c.SortDirection == SortDirection.Ascending ? " &#9650;" : " &#9660;");
                w.RenderEndTag();
            }
            w.RenderEndTag();
            Filtering fl = behaviors.Find<Filtering>();
            if (fl != null)
            {
                w.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (int j in vis)
                {
                    w.RenderBeginTag(HtmlTextWriterTag.Td);
                    if (columns[j] is BoundDataField)
                    {
                        ColumnFilter c = fl.ColumnFilters.Find(x => x.ColumnKey == columns[j].Key);
                        w.AddAttribute(HtmlTextWriterAttribute.Type, "text");
                        w.AddAttribute(HtmlTextWriterAttribute.Name, UniqueID + "$f" + j);
                        w.AddAttribute(HtmlTextWriterAttribute.Value, c == null ? "" : c.Text);
                        w.RenderBeginTag(HtmlTextWriterTag.Input);
                        w.RenderEndTag();
                    }
                    w.RenderEndTag();
                }
                w.RenderBeginTag(HtmlTextWriterTag.Td);
                w.AddAttribute(HtmlTextWriterAttribute.Type, "button");
                w.AddAttribute(HtmlTextWriterAttribute.Value, "Filter");
                w.AddAttribute(HtmlTextWriterAttribute.Onclick, Page.ClientScript.GetPostBackEventReference(this, "filter"));
                w.RenderBeginTag(HtmlTextWriterTag.Input);
                w.RenderEndTag();
                w.RenderEndTag();
                w.RenderEndTag();
            }
            foreach (GridRecord g in rows)
            {
                w.RenderBeginTag(HtmlTextWriterTag.Tr);
                foreach (int j in vis)
                {
                    ControlDataItem it = g.Items[j];
                    if (!string.IsNullOrEmpty(it.CssClass)) w.AddAttribute(HtmlTextWriterAttribute.Class, it.CssClass);
                    w.RenderBeginTag(HtmlTextWriterTag.Td);
                    if (it.Cell != null) it.Cell.RenderControl(w);
                    else w.WriteEncodedText(it.Text ?? "");
                    w.RenderEndTag();
                }
                w.RenderEndTag();
            }
            Paging p = behaviors.Find<Paging>();
            if (p != null && p.PageCount > 1)
            {
                w.RenderBeginTag(HtmlTextWriterTag.Tr);
                w.AddAttribute(HtmlTextWriterAttribute.Colspan, vis.Count.ToString());
                w.RenderBeginTag(HtmlTextWriterTag.Td);
                for (int k = 0; k < p.PageCount; k++)
                {
                    if (k == p.PageIndex) w.Write(k + 1);
                    else Link(w, "page:" + k, (k + 1).ToString());
                    w.Write(" ");
                }
                w.RenderEndTag();
                w.RenderEndTag();
            }
            w.RenderEndTag();
        }
    }
}
