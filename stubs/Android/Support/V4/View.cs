// Stand-in for Xamarin.Android.Support.Core.UI (Android.Support.V4.View): the app only imports ViewPager statically.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Support.V4.View
{
    public partial class ViewPager : ViewGroup
    {
        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
