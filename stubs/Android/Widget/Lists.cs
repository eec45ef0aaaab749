// Stand-in for Android.Widget lists: a ListView asks its adapter for every row's view when the
// adapter is set or changes, and holds them as children for the device to show and tap.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Database;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public interface IAdapter : IJavaObject
    {
        int Count { get; }
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
    }
    public interface IListAdapter : IAdapter { }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual bool HasStableIds => false;
        public virtual bool IsEnabled(int position) => true;
        public void NotifyDataSetChanged() => Changed?.Invoke();
        public void NotifyDataSetInvalidated() => Changed?.Invoke();
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    public partial class ArrayAdapter<T> : BaseAdapter<T>
    {
        readonly Context context;
        readonly List<T> items;
        public ArrayAdapter(Context context, int resource, IList<T> objects) { this.context = context; items = new List<T>(objects); }
        public override T this[int position] => items[position];
        public override int Count => items.Count;
        public override long GetItemId(int position) => position;
        /// <summary>
        /// Ignores resource and convertView: each call makes a new TextView showing the item's
        /// ToString, where Android inflates the resource layout and reuses convertView.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent) => new TextView(context) { Text = items[position]?.ToString() };
    }

    public abstract partial class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public event EventHandler<ItemClickEventArgs> ItemClick;
        public IOnItemClickListener OnItemClickListener { get; set; }
        public int SelectedItemPosition { get; set; } = -1;

        /// <summary>A tap on the row at position: the row's own click handler, else the list's item click.</summary>
        public bool PerformItemClick(int position)
        {
            // Android's PerformItemClick takes the row's view and id and, with no listener set,
            // returns false without clicking the row; here the row is found by child position and
            // its own click runs instead.
            var row = GetChildAt(position);
            if (row == null) return false;
            if (ItemClick == null && OnItemClickListener == null) return row.PerformClick();
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, row, position, position));
            OnItemClickListener?.OnItemClick(this, row, position, position);
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public interface IOnItemClickListener : IJavaObject { void OnItemClick(AdapterView parent, View view, int position, long id); }
    }

    public partial class ListView : AdapterView
    {
        IListAdapter adapter;
        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old) old.Changed -= Refresh;
                adapter = value;
                if (adapter is BaseAdapter b) b.Changed += Refresh;
                Refresh();
            }
        }

        /// <summary>
        /// Builds a view for every row at once, whereas Android's ListView makes only the rows on
        /// screen.
        /// </summary>
        void Refresh()
        {
            var old = new List<View>(Children);
            RemoveAllViews();
            if (adapter == null) return;
            for (int i = 0; i < adapter.Count; i++)
                AddView(adapter.GetView(i, i < old.Count ? old[i] : null, this));
        }

        public void SmoothScrollToPosition(int position) { }
        public void SetSelection(int position) => SelectedItemPosition = position;
        public int DividerHeight { get; set; }
        public Android.Graphics.Drawables.Drawable Divider { get; set; }
    }
}

namespace Android.Database
{
    public interface ICursor : IJavaObject
    {
        int Count { get; }
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    /// <summary>A cursor over no rows, with the columns asked for.</summary>
    public sealed class EmptyCursor : Java.Lang.Object, ICursor
    {
        readonly string[] columns;
        public EmptyCursor(string[] columns) { this.columns = columns ?? new string[0]; }
        public int Count => 0;
        public bool MoveToFirst() => false;
        public bool MoveToNext() => false;
        public int GetColumnIndex(string columnName) => System.Array.IndexOf(columns, columnName);
        /// <summary>There is no row under the cursor: Android throws CursorIndexOutOfBoundsException.</summary>
        public string GetString(int columnIndex) => throw new Java.Lang.RuntimeException("android.database.CursorIndexOutOfBoundsException: Index -1 requested, with a size of 0");
        public void Close() { }
    }
}
