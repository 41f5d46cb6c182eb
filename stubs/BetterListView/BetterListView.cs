/*
 * Stand-in for ComponentOwl.BetterListView, an outside list control library. Built on the
 * Windows Forms ListView (details view, check boxes), so its rows, columns, check boxes, colours
 * and fonts show, and ListView-based code works on it too. Only the members the program calls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentOwl.BetterListView
{
    /// <summary>
    /// The control wraps ListView's own item collection in a typed collection, so rows added either
    /// way are the same rows. It raises ListView's checked event again as its own, with the row
    /// cast to BetterListViewItem (null for a plain ListViewItem). It maps its header style and
    /// label edit mode onto ListView properties; every header style that is neither None nor
    /// Nonclickable becomes Clickable.
    /// </summary>
    public enum BetterListViewHeaderStyle { None, Nonclickable, Clickable, Sortable, SortableUnsorted }
    public enum BetterListViewLabelEditMode { None, Text, CustomControl }
    public enum BetterListViewColumnHeaderStyle { Default, None, Nonclickable, Clickable, Sortable, Unsortable, Hidden }

    public delegate void BetterListViewItemCheckedEventHandler(object sender, BetterListViewItemCheckedEventArgs eventArgs);

    public class BetterListViewItemCheckedEventArgs : EventArgs
    {
        public BetterListViewItemCheckedEventArgs(BetterListViewItem item) { Item = item; }
        public BetterListViewItem Item { get; }
    }

    public class BetterListView : ListView, ISupportInitialize
    {
        private BetterListViewHeaderStyle headerStyle = BetterListViewHeaderStyle.Clickable;
        private BetterListViewLabelEditMode labelEditModeItems;

        public BetterListView()
        {
            View = View.Details;
            CheckBoxes = true;
            FullRowSelect = true;
            Items = new BetterListViewItemCollection(base.Items);
        }

        public new BetterListViewItemCollection Items { get; }

        public new event BetterListViewItemCheckedEventHandler ItemChecked;

        public new BetterListViewHeaderStyle HeaderStyle
        {
            get { return headerStyle; }
            set
            {
                headerStyle = value;
                base.HeaderStyle = value == BetterListViewHeaderStyle.None ? ColumnHeaderStyle.None
                    : value == BetterListViewHeaderStyle.Nonclickable ? ColumnHeaderStyle.Nonclickable : ColumnHeaderStyle.Clickable;
            }
        }

        public BetterListViewLabelEditMode LabelEditModeItems
        {
            get { return labelEditModeItems; }
            set { labelEditModeItems = value; LabelEdit = value != BetterListViewLabelEditMode.None; }
        }

        protected override void OnItemChecked(ItemCheckedEventArgs e)
        {
            base.OnItemChecked(e);
            ItemChecked?.Invoke(this, new BetterListViewItemCheckedEventArgs(e.Item as BetterListViewItem));
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class BetterListViewColumnHeader : ColumnHeader
    {
        public bool AllowResize { get; set; } = true;
        public BetterListViewColumnHeaderStyle Style { get; set; }
    }

    /// <summary>Any list element: here always a row, so it is a ListViewItem.</summary>
    public abstract class BetterListViewElementBase : ListViewItem
    {
        public Image Image { get; set; }
    }

    public class BetterListViewItem : BetterListViewElementBase
    {
        private BetterListViewSubItemCollection subItems;

        public new BetterListViewSubItemCollection SubItems
        {
            get { return subItems ?? (subItems = new BetterListViewSubItemCollection(base.SubItems)); }
        }
    }

    /// <summary>The cells of a row; cell 0 is the row's own text.</summary>
    public class BetterListViewSubItemCollection
    {
        private readonly ListViewItem.ListViewSubItemCollection cells;

        internal BetterListViewSubItemCollection(ListViewItem.ListViewSubItemCollection cells) { this.cells = cells; }

        public ListViewItem.ListViewSubItem this[int index] { get { return cells[index]; } }

        public ListViewItem.ListViewSubItem Add(string text) { return cells.Add(text); }
    }

    /// <summary>Elements of a list, or of a free list when no control owns them.</summary>
    public class BetterListViewElementCollection<T> : IEnumerable<T> where T : BetterListViewElementBase
    {
        private readonly IList list;

        internal BetterListViewElementCollection(IList list) { this.list = list; }

        public int Count { get { return list.Count; } }

        public T this[int index] { get { return (T)list[index]; } }

        public void Add(T item) { list.Add(item); }

        public void Insert(int index, T item) { list.Insert(index, item); }

        public void Clear() { list.Clear(); }

        public bool ContainsKey(string key)
        {
            for (int i = 0; i < list.Count; i++)
                if (string.Equals(((ListViewItem)list[i]).Name, key, StringComparison.OrdinalIgnoreCase)) return true;
            return false;
        }

        // By index, so rows added while it runs (message pumping) do not break it.
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < list.Count; i++) yield return (T)list[i];
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class BetterListViewItemCollection : BetterListViewElementCollection<BetterListViewItem>
    {
        public BetterListViewItemCollection() : base(new List<BetterListViewItem>()) { }

        internal BetterListViewItemCollection(IList listItems) : base(listItems) { }
    }
}
