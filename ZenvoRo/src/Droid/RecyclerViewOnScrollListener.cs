using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Shows the scroll button while tiles lie below the last fully visible one, and hides it at
    /// the end of the list.
    /// </summary>
    public class RecyclerViewOnScrollListener : RecyclerView.OnScrollListener
    {
        LinearLayoutManager mLayoutManager;
        Button mScrollButton;

        public RecyclerViewOnScrollListener(LinearLayoutManager layoutManager, Button scrollButton)
        {
            mLayoutManager = layoutManager;
            mScrollButton = scrollButton;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            bool atEnd = mLayoutManager.FindLastCompletelyVisibleItemPosition() >= mLayoutManager.ItemCount - 1;
            mScrollButton.Visibility = atEnd ? ViewStates.Gone : ViewStates.Visible;
        }
    }
}
