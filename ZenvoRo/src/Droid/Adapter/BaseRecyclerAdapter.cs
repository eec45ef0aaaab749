/*
 * Base for RecyclerView adapters backed by a List<T>: the item count is the list size, and each
 * in-range position is bound by passing its item to a BaseViewHolder<T>.
 */
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using ZenvoRo.Droid.Adapter.ViewHolder;
using System.Collections.Generic;
using System.Linq;

namespace ZenvoRo.Droid.Adapter
{
    public abstract class BaseRecyclerAdapter<T, V> : RecyclerView.Adapter
    {
        protected List<T> mDatas;

        public BaseRecyclerAdapter(List<T> data)
        {
            // Keeps the caller's list itself, not a copy.
            mDatas = data;
        }

        public override int ItemCount
        {
            get { return mDatas.Count; }
        }

        public void ResetItems(List<T> data)
        {
            mDatas = data;
            NotifyDataSetChanged();
        }

        public void InsertData(T data, int position)
        {
            mDatas.Insert(position, data);
            NotifyItemInserted(position);
        }

        public void RemoveData(int position)
        {
            if (position > -1)
            {
                mDatas.RemoveAt(position);
                NotifyItemRemoved(position);
            }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Positions past the last item, such as 3 in a three-item list, are left unbound; any
            // holder bound here must derive from BaseViewHolder<T> or the cast throws.
            if (mDatas.Count - 1 >= position)
            {
                var view = (BaseViewHolder<T>)holder;
                view.BindViews(mDatas.ElementAt(position));
            }
        }
    }
}
