// Stand-in for the vendor's grid behaviors (sorting, filtering, paging, selection, activation) and their event data.
using System;
using System.Collections.Generic;
using System.Web.UI.WebControls;

#pragma warning disable 67
namespace Infragistics.Web.UI.GridControls
{
    public abstract class Behavior { }

    public class BehaviorCollection : List<Behavior>
    {
        internal T Find<T>() where T : Behavior { return (T)Find(b => b is T); }
        T Get<T>() where T : Behavior, new()
        {
            T b = Find<T>();
            if (b == null) Add(b = new T());
            return b;
        }
        public Sorting Sorting { get { return Get<Sorting>(); } }
        public Filtering Filtering { get { return Get<Filtering>(); } }
        public Paging Paging { get { return Get<Paging>(); } }
    }

    public class Sorting : Behavior
    {
        readonly SortedColumnInfoCollection sorted = new SortedColumnInfoCollection();
        public SortedColumnInfoCollection SortedColumns { get { return sorted; } }
        public event EventHandler<SortingEventArgs> ColumnSorted;
        internal void Raise(object s) { if (ColumnSorted != null) ColumnSorted(s, new SortingEventArgs(sorted)); }
    }

    public class SortedColumnInfo
    {
        public string ColumnKey { get; internal set; }
        public SortDirection SortDirection { get; internal set; }
    }

    public class SortedColumnInfoCollection : List<SortedColumnInfo>
    {
        public void Add(GridField column, SortDirection direction) { Add(column.Key, direction); }
        public void Add(string key, SortDirection direction)
        {
            SortedColumnInfo c = Find(i => i.ColumnKey == key);
            if (c == null) Add(c = new SortedColumnInfo { ColumnKey = key });
            c.SortDirection = direction;
        }
    }

    public class Filtering : Behavior
    {
        readonly ColumnFilters filters = new ColumnFilters();
        public ColumnFilters ColumnFilters { get { return filters; } }
        public event EventHandler<FilteredEventArgs> DataFiltered;
        internal void Raise(object s) { if (DataFiltered != null) DataFiltered(s, new FilteredEventArgs()); }
    }

    public class ColumnFilter
    {
        public string ColumnKey { get; set; }
        public string Text { get; set; }
    }

    public class ColumnFilters : List<ColumnFilter> { }

    public class Paging : Behavior
    {
        public int PageSize { get; set; }
        public int PageIndex { get; set; }
        public int PageCount { get; internal set; }
        public event EventHandler<PagingEventArgs> PageIndexChanged;
        internal void Raise(object s) { if (PageIndexChanged != null) PageIndexChanged(s, new PagingEventArgs()); }
    }

    /// <summary>
    /// This stub never raises CellSelectionChanged, RowSelectionChanged, ColumnSelectionChanged or
    /// ActiveCellChanged, since it has no code that fires them; the vendor grid raises them when
    /// the selection or the active cell changes.
    /// </summary>
    public class Selection : Behavior
    {
        public event EventHandler<SelectedCellEventArgs> CellSelectionChanged;
        public event EventHandler<SelectedRowEventArgs> RowSelectionChanged;
        public event EventHandler<SelectedColumnEventArgs> ColumnSelectionChanged;
    }

    public class Activation : Behavior
    {
        public event EventHandler<ActiveCellChangedEventArgs> ActiveCellChanged;
    }

    public class SortingEventArgs : EventArgs
    {
        internal SortingEventArgs(SortedColumnInfoCollection c) { SortedColumns = c; }
        public SortedColumnInfoCollection SortedColumns { get; private set; }
    }

    public class FilteredEventArgs : EventArgs { }
    public class PagingEventArgs : EventArgs { }
    public class SelectedCellEventArgs : EventArgs { }
    public class SelectedRowEventArgs : EventArgs { }
    public class SelectedColumnEventArgs : EventArgs { }
    public class ActiveCellChangedEventArgs : EventArgs { }

    public class RowEventArgs : EventArgs
    {
        internal RowEventArgs(GridRecord row) { Row = row; }
        public GridRecord Row { get; private set; }
    }

    public class HandleCommandEventArgs : CommandEventArgs
    {
        internal HandleCommandEventArgs(CommandEventArgs e) : base(e) { }
    }
}
