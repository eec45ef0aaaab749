// Stand-in for Xamarin.Android.Support.v7.CardView (Android.Support.V7.Widget.CardView): a FrameLayout drawn as a card.
using Android.Content;
using Android.Util;
using Android.Widget;

namespace Android.Support.V7.Widget
{
    public partial class CardView : FrameLayout
    {
        public CardView(Context context) : base(context) { }
        /// <summary>
        /// Unlike the Support Library's CardView, these constructors read no card attributes such
        /// as corner radius or elevation from attrs.
        /// </summary>
        public CardView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public CardView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
    }
}
