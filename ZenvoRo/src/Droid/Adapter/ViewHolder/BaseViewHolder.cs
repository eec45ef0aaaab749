/*
 * Two view holder bases: BaseViewHolder<T> fills its view from one item through PopulateData, and
 * a plain footer holder carries no data.
 */
using Android.Support.Annotation;
using Android.Support.V7.Widget;
using Android.Views;

namespace ZenvoRo.Droid.Adapter.ViewHolder
{
    public abstract class BaseViewHolder<T> : RecyclerView.ViewHolder
    {
        public abstract void PopulateData(T data);

        public BaseViewHolder(View itemView) : base(itemView)
        {
        }

        /// <summary>
        /// The adapter calls this entry point, which just forwards to the subclass's PopulateData.
        /// </summary>
        public void BindViews(T data)
        {
            PopulateData(data);
        }
    }

    public class RecyclerViewFooterHolder : RecyclerView.ViewHolder
    {
        public RecyclerViewFooterHolder(View view) : base(view)
        {
        }
    }
}
