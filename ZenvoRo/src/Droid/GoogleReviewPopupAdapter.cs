/*
 * Binds Google My Business location names into grid cards and keeps the chosen one in two places
 * at once: the adapter's selectedPosition and the static field on GoogleReviewPagePopup. Every tap
 * rebinds all cards. That rebind is what draws the highlight in the app color and changes the
 * popup's buttons, so the visible selection always follows the last tap.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// The Google My Business locations of GoogleReviewPagePopup, two to a row. Tapping one selects
    /// it (GoogleReviewPagePopup.googleReviewPosition) and shows the popup's confirm button.
    /// </summary>
    public class GoogleReviewPopupAdapter : RecyclerView.Adapter
    {
        List<Location> mLocations;
        SocialList socialListContext;
        GoogleReviewPagePopup mGoogleReviewPagePopup;
        /// <summary>
        /// -1 until the first tap, so no card starts highlighted and confirm stays hidden.
        /// </summary>
        public int selectedPosition = -1;

        public GoogleReviewPopupAdapter(List<Location> locations, SocialList context, GoogleReviewPagePopup popup)
        {
            mLocations = locations;
            socialListContext = context;
            mGoogleReviewPagePopup = popup;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup viewGroup, int viewType)
        {
            var view = LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.fbpagecustom_view, viewGroup, false);
            return new LocationViewHolder(view);
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as LocationViewHolder;
            viewHolder.Name.Text = mLocations[position].locationName;

            // Recycled cards keep their one handler, which reads the card's position at the tap.
            if (!viewHolder.Card.HasOnClickListeners)
            viewHolder.Card.Click += (o, e) =>
            {
                var position = viewHolder.AdapterPosition;
                selectedPosition = position;
                GoogleReviewPagePopup.googleReviewPosition = position;
                // Rebinding all cards clears the old highlight and draws the new one.
                this.NotifyDataSetChanged();
            };
            // Cards other than the selected one get resource 0, which removes any highlight a
            // recycled card still carries.
            if (selectedPosition == position)
            {
                viewHolder.Card.SetBackgroundResource(Resource.Drawable.selected_bg);
                // SrcIn tints the selected background with the app's first color.
                viewHolder.Card.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcIn);
                // Confirm is shown from the bind of the selected card, which is why the tap asks
                // for a full rebind.
                mGoogleReviewPagePopup.mConfirm.Visibility = ViewStates.Visible;
                mGoogleReviewPagePopup.graybtn.Visibility = ViewStates.Gone;
            }
            else
                viewHolder.Card.SetBackgroundResource(0);
        }

        public override int ItemCount
        {
            get { return mLocations.Count; }
        }

        private class LocationViewHolder : RecyclerView.ViewHolder
        {
            public TextView Name { get; set; }
            public RelativeLayout Card { get; set; }
            public LocationViewHolder(View itemView) : base(itemView)
            {
                Name = itemView.FindViewById<TextView>(Resource.Id.tv_entry);
                Card = itemView.FindViewById<RelativeLayout>(Resource.Id.rlv_main);

                // The typeface is set once per holder, because holders are reused across
                // positions.
                Name.SetTypeface(AppFont.GetText(itemView.Context), TypefaceStyle.Normal);
            }
        }
    }
}
