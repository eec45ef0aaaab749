// Stand-in for Xamarin.Android.Support.v7.RecyclerView (Android.Support.V7.Widget): the list, its adapter, holders and layout managers.
// A layout pass runs on the UI loop after the adapter is set or reports a change, as the next frame
// would: it binds the new and changed items in holders taken from its pool of recycled ones (or
// created), and keeps their item views as its children in adapter order, so the device shows and
// taps every item. Holders are recycled as a RecyclerView with its default item animator recycles
// them (see LayoutItems). Scroll listeners see a screen of five items; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace Android.Support.V7.Widget
{
    public partial class RecyclerView : ViewGroup
    {
        public const int NoPosition = -1;

        Adapter adapter;
        LayoutManager layout;
        List<ViewHolder> holders = new List<ViewHolder>();   // by adapter position; null = still to be created
        readonly HashSet<ViewHolder> changed = new HashSet<ViewHolder>();
        readonly List<ViewHolder> leaving = new List<ViewHolder>();
        readonly Dictionary<int, List<ViewHolder>> pool = new Dictionary<int, List<ViewHolder>>();
        const int PoolSize = 5;
        readonly List<OnScrollListener> scrollListeners = new List<OnScrollListener>();
        bool dataSetChanged, layoutPending, inLayout;
        int shownFirst = NoPosition, shownLast = NoPosition;

        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        public RecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public virtual Adapter GetAdapter() => adapter;

        public virtual void SetAdapter(Adapter value)
        {
            adapter?.Views.Remove(this);
            foreach (var h in holders) h?.Release();
            holders = new List<ViewHolder>();
            changed.Clear();
            leaving.Clear();
            pool.Clear();
            base.RemoveAllViews();
            adapter = value;
            adapter?.Views.Add(this);
            dataSetChanged = true;
            ScheduleLayout();
        }

        public virtual LayoutManager GetLayoutManager() => layout;

        public virtual void SetLayoutManager(LayoutManager value)
        {
            if (value == layout) return;
            if (value?.RecyclerView != null)
                throw new Java.Lang.Exception("java.lang.IllegalArgumentException: LayoutManager " + value + " is already attached to a RecyclerView: " + value.RecyclerView);
            if (layout != null) layout.RecyclerView = null;
            layout = value;
            if (layout != null) layout.RecyclerView = this;
            ScheduleLayout();
        }

        public virtual void AddOnScrollListener(OnScrollListener listener) => scrollListeners.Add(listener);

        /// <summary>The adapter position of an item view of this list; NoPosition when it is not (or no longer) an item.</summary>
        public virtual int GetChildAdapterPosition(View child)
        {
            if (child.Parent != null && child.Parent != this)
                throw new Java.Lang.Exception("java.lang.IllegalArgumentException: View " + child + " is not a direct child of " + this);
            var holder = holders.FirstOrDefault(h => h != null && h.ItemView == child);
            return holder?.AdapterPosition ?? NoPosition;
        }

        /// <summary>Shown on the device's screen when the list was scrolled to an item.</summary>
        public override string DeviceDescription()
            => layout != null && layout.ScrolledTo > 0 ? "(scrolled to item " + layout.ScrolledTo + ")" : null;

        // ---------- changes the adapter reports; they take effect in the next layout pass

        void AssertNotInLayout()
        {
            if (inLayout)
                throw new Java.Lang.Exception("java.lang.IllegalStateException: Cannot call this method while RecyclerView is computing a layout or scrolling " + this);
        }

        internal void OnDataSetChanged()
        {
            AssertNotInLayout();
            dataSetChanged = true;
            ScheduleLayout();
        }

        internal void OnItemsChanged(int start, int count)
        {
            AssertNotInLayout();
            for (int i = start; i < start + count && i < holders.Count; i++)
                if (i >= 0 && holders[i] != null) changed.Add(holders[i]);
            ScheduleLayout();
        }

        internal void OnItemsInserted(int start, int count)
        {
            AssertNotInLayout();
            if (!dataSetChanged)
            {
                if (start < 0 || start > holders.Count) dataSetChanged = true;
                else holders.InsertRange(start, Enumerable.Repeat<ViewHolder>(null, count));
                Renumber();
            }
            ScheduleLayout();
        }

        internal void OnItemsRemoved(int start, int count)
        {
            AssertNotInLayout();
            if (!dataSetChanged)
            {
                if (start < 0 || start + count > holders.Count) dataSetChanged = true;
                else
                {
                    foreach (var h in holders.GetRange(start, count))
                        if (h != null) { h.Release(); changed.Remove(h); leaving.Add(h); }
                    holders.RemoveRange(start, count);
                    Renumber();
                }
            }
            ScheduleLayout();
        }

        void Renumber()
        {
            for (int i = 0; i < holders.Count; i++)
                if (holders[i] != null) holders[i].position = i;
        }

        internal bool PositionsInvalid => dataSetChanged;

        // ---------- the recycled holders: up to five of each view type, the last one in is the first out

        void Recycle(ViewHolder holder)
        {
            holder.Release();
            if (!pool.TryGetValue(holder.viewType, out var heap)) pool[holder.viewType] = heap = new List<ViewHolder>();
            if (heap.Count < PoolSize && !heap.Contains(holder)) heap.Add(holder);
        }

        ViewHolder Obtain(int viewType, int position)
        {
            ViewHolder holder;
            if (pool.TryGetValue(viewType, out var heap) && heap.Count > 0)
            {
                holder = heap[heap.Count - 1];
                heap.RemoveAt(heap.Count - 1);
                holder.owner = this;
            }
            else holder = Create(viewType);
            holder.position = position;
            return holder;
        }

        ViewHolder Create(int viewType)
        {
            var holder = adapter.OnCreateViewHolder(this, viewType)
                ?? throw new Java.Lang.Exception("java.lang.NullPointerException: Attempt to read from field 'android.view.View android.support.v7.widget.RecyclerView$ViewHolder.itemView' on a null object reference");
            if (holder.ItemView.Parent != null)
                throw new Java.Lang.Exception("java.lang.IllegalStateException: ViewHolder views must not be attached when created. Ensure that you are not passing 'true' to the attachToRoot parameter of LayoutInflater.inflate(..., boolean attachToRoot)");
            holder.owner = this;
            holder.viewType = viewType;
            return holder;
        }

        // ---------- the layout pass

        internal void ScheduleLayout()
        {
            if (layoutPending) return;
            layoutPending = true;
            AppProcess.Current.Loop.Post(LayoutItems, 0, this);
        }

        /// <summary>
        /// Gives every position a bound holder. After a data-set change every holder goes to the pool
        /// and each position takes one back; a changed item is bound in another holder (the old one
        /// goes to the pool once its change animation ends); an inserted item takes a pooled or new
        /// holder; a removed item's holder goes to the pool.
        /// </summary>
        void LayoutItems()
        {
            layoutPending = false;
            if (adapter == null) return;
            if (layout == null)
            {
                Log.Error("RecyclerView", "No layout manager attached; skipping layout");
                return;
            }
            inLayout = true;
            try
            {
                int count = adapter.ItemCount;
                if (!dataSetChanged && holders.Count != count) dataSetChanged = true;
                if (dataSetChanged)
                {
                    for (int i = holders.Count - 1; i >= 0; i--)
                        if (holders[i] != null) Recycle(holders[i]);
                    holders = Enumerable.Repeat<ViewHolder>(null, count).ToList();
                    changed.Clear();
                    dataSetChanged = false;
                }
                for (int i = 0; i < holders.Count; i++)
                {
                    var old = holders[i];
                    if (old != null && !changed.Contains(old)) { old.layoutPosition = i; continue; }
                    var holder = holders[i] = Obtain(adapter.GetItemViewType(i), i);
                    holder.layoutPosition = i;
                    adapter.OnBindViewHolder(holder, i);
                    if (old != null) leaving.Add(old);
                }
                changed.Clear();
                base.RemoveAllViews();
                foreach (var h in holders)
                {
                    if (h.ItemView.Parent != null && h.ItemView.Parent != this)
                        throw new Java.Lang.Exception("java.lang.IllegalStateException: The specified child already has a parent. You must call removeView() on the child's parent first.");
                    base.AddView(h.ItemView);
                }
                foreach (var h in leaving) Recycle(h);
                leaving.Clear();
                layout.Laid(count);
            }
            finally { inLayout = false; }

            // A layout that changes which items are shown tells the scroll listeners, as a scroll by (0, 0).
            int first = layout.FindFirstVisible(), last = layout.FindLastVisible();
            if (first != shownFirst || last != shownLast)
            {
                shownFirst = first;
                shownLast = last;
                foreach (var l in scrollListeners.ToList()) l.OnScrolled(this, 0, 0);
            }
        }

        // ---------- nested types

        public abstract partial class Adapter : Java.Lang.Object
        {
            internal readonly List<RecyclerView> Views = new List<RecyclerView>();

            protected Adapter() { }
            protected Adapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            public abstract int ItemCount { get; }
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public virtual int GetItemViewType(int position) => 0;

            public void NotifyDataSetChanged() { foreach (var v in Views.ToList()) v.OnDataSetChanged(); }
            public void NotifyItemChanged(int position) { foreach (var v in Views.ToList()) v.OnItemsChanged(position, 1); }
            public void NotifyItemInserted(int position) { foreach (var v in Views.ToList()) v.OnItemsInserted(position, 1); }
            public void NotifyItemRemoved(int position) { foreach (var v in Views.ToList()) v.OnItemsRemoved(position, 1); }
        }

        public abstract partial class ViewHolder : Java.Lang.Object
        {
            internal RecyclerView owner;
            internal int position = NoPosition, layoutPosition = NoPosition, viewType;

            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new Java.Lang.Exception("java.lang.IllegalArgumentException: itemView may not be null");
            }

            public View ItemView { get; set; }
            public int ItemViewType => viewType;
            /// <summary>The item's position in the adapter now; NoPosition once it is removed or the whole data set changed.</summary>
            public int AdapterPosition => owner == null || owner.PositionsInvalid ? NoPosition : position;
            /// <summary>The position the item had in the last layout pass.</summary>
            public int LayoutPosition => layoutPosition;

            internal void Release()
            {
                owner = null;
                position = NoPosition;
            }
        }

        public abstract partial class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView RecyclerView;
            int pendingScroll = NoPosition;
            internal int ScrolledTo = NoPosition;

            protected LayoutManager() { }

            /// <summary>Items in the adapter.</summary>
            public int ItemCount => RecyclerView?.GetAdapter()?.ItemCount ?? 0;
            /// <summary>Item views laid out in the list.</summary>
            public int ChildCount => RecyclerView?.ChildCount ?? 0;

            /// <summary>Brings the item to the top in the next layout pass; a position outside the items is ignored then.</summary>
            public virtual void ScrollToPosition(int position)
            {
                pendingScroll = position;
                RecyclerView?.ScheduleLayout();
            }

            internal void Laid(int count)
            {
                if (pendingScroll != NoPosition && pendingScroll >= 0 && pendingScroll < count) ScrolledTo = pendingScroll;
                pendingScroll = NoPosition;
                if (ScrolledTo >= count) ScrolledTo = count - 1;
            }

            // The screen shows ScreenItems items from the one scrolled to (the last ones at the end of the list).
            internal const int ScreenItems = 5;
            internal int FindFirstVisible() => ChildCount > 0 ? Math.Max(0, Math.Min(ScrolledTo, ChildCount - ScreenItems)) : NoPosition;
            internal int FindLastVisible() => ChildCount > 0 ? Math.Min(ChildCount, FindFirstVisible() + ScreenItems) - 1 : NoPosition;
        }

        public abstract partial class OnScrollListener : Java.Lang.Object
        {
            protected OnScrollListener() { }
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy) { }
            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState) { }
        }
    }

    public partial class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public LinearLayoutManager(Context context) { }

        // For scroll listeners: the items on screen (see ScreenItems).
        public virtual int FindFirstVisibleItemPosition() => FindFirstVisible();
        public virtual int FindFirstCompletelyVisibleItemPosition() => FindFirstVisible();
        public virtual int FindLastVisibleItemPosition() => FindLastVisible();
        public virtual int FindLastCompletelyVisibleItemPosition() => FindLastVisible();
    }

    /// <summary>Lays the items out in rows of SpanCount; the device lists them in adapter order.</summary>
    public partial class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount) : base(context)
        {
            if (spanCount < 1) throw new Java.Lang.Exception("java.lang.IllegalArgumentException: Span count should be at least 1. Provided " + spanCount);
            SpanCount = spanCount;
        }
        public virtual int SpanCount { get; set; }
    }
}
