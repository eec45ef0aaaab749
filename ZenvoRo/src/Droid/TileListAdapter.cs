/*
 * Supplies a RecyclerView with tiles built from a TileDetail list, each showing a name, a
 * background image loaded through Glide and a tinted plus icon when the tile is locked. Each bind
 * attaches a MyTouchListener that scales the tile up on press and back on release or cancel. A
 * release within 200 pixels of the press on both axes counts as a tap. A tap is ignored while
 * Home.tileClicked is true; otherwise it sets the flag, waits 250 ms and navigates. Locked tiles
 * open TileLockedPopup, and unlocked tiles are routed by plan type to NavTabWebviewActivity,
 * SocialList or the tile's own URL in an external viewer.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Com.Bumptech.Glide;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
	public class TileListAdapter : RecyclerView.Adapter
	{
		Home mContext;
		Login loginContext;
		RecyclerView mRecyclerView;
		List<TileDetail> mTileDetails;

        /// <summary>
        /// GetItemViewType returns TYPE_ITEM for every position, so OnCreateViewHolder always
        /// inflates the same item layout whatever viewType it receives.
        /// </summary>
        static int TYPE_HEADER = 0;
        static int TYPE_ITEM = 1;

		/// <summary>
		/// The list reference is stored, not copied; both this adapter and every touch listener
		/// read the same list by index.
		/// </summary>
		public TileListAdapter(Home context, Android.Support.V7.Widget.RecyclerView r_view, List<TileDetail> tile_details)
		{
			mContext = context;
            mRecyclerView = r_view;
            mTileDetails = tile_details;
		}

		/// <summary>
		/// Caches the view lookups for one tile so rebinding a recycled row only sets data; the
		/// tile name gets the bold title font once, at creation.
		/// </summary>
		private class TilerViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
		{
			public ImageView tileBg { get; set; }
			public TextView tile_Name { get; set; }
            public ImageView Plus { get; set; }
			public Android.Support.V7.Widget.CardView cardview { get; set; }
			public View Mainview { get; set; }

			public TilerViewHolder(View itemView) : base(itemView)
			{
				tile_Name = (TextView)itemView.FindViewById(Resource.Id.count_text);
                Plus = (ImageView)itemView.FindViewById(Resource.Id.ManagePlus);
				tile_Name.SetTypeface(AppFont.GetTitle(itemView.Context), Android.Graphics.TypefaceStyle.Bold);
				tileBg = (ImageView)itemView.FindViewById(Resource.Id.tileimg);
                cardview = (Android.Support.V7.Widget.CardView)itemView.FindViewById(Resource.Id.card_view);
				Mainview = itemView;
            }
		}
        
		public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup viewGroup, int viewType)
		{
			View itemView = LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.item_tile_add, viewGroup, false);
            return new TileListAdapter.TilerViewHolder(itemView);
		}

		public override void  OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
		{
            var myHolder = holder as TileListAdapter.TilerViewHolder;
            myHolder.tile_Name.Text = mTileDetails[position].TabName;

			Glide.With(mContext).Load(mTileDetails[position].BgUrl).Into(myHolder.tileBg);

			// A fresh listener is set on every bind, replacing the one a recycled view carried, so
			// the captured position always matches the data just bound.
			myHolder.Mainview.SetOnTouchListener(new MyTouchListener(mContext,myHolder.Mainview,mTileDetails,position));

           // Only IsLocked == 1 shows the plus icon; the else branch must hide it explicitly
           // because a recycled view may still show it from an earlier locked tile.
           if (mTileDetails[position].IsLocked == 1)
			{
				myHolder.Plus.Visibility = Android.Views.ViewStates.Visible;
				myHolder.Plus.Background.SetColorFilter(new Android.Graphics.PorterDuffColorFilter(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));
			}
			else
			{
				myHolder.Plus.Visibility = Android.Views.ViewStates.Gone;
			}
        }

		public override int ItemCount
		{
			get { return this.mTileDetails.Count; }
		}

		public override int GetItemViewType(int position)
		{
            return TYPE_ITEM;
		}

		private bool isPositionHeader(int position)
		{
			return position == 0;
		}

		internal class MyTouchListener : Java.Lang.Object, View.IOnTouchListener
        {
			private Home home;
			private View imageLayout;
			/// <summary>
			/// Compared against GetX/GetY values, which are in pixels relative to the touched view.
			/// </summary>
			int CLICK_ACTION_THRESHOLD = 200;
			float startX;
			float startY;
			List<TileDetail> mTileDetails;
			int pos;

			public MyTouchListener(Home home, View imageLayout, List<TileDetail> mTileDetails, int pos)
            {
				this.home = home;
				this.imageLayout = imageLayout;
				this.mTileDetails = mTileDetails;
				this.pos = pos;
            }

            public void Dispose()
            {
            }

			/// <summary>
			/// Down stores the start point and scales up; Up scales back and checks for a tap;
			/// Cancel only scales back. Returning true for Down is what makes the view receive the
			/// later Up and Cancel, while other actions such as Move return false. Example: press
			/// at (100,100) and release at (150,320) gives dy = 220 &gt; 200, so no navigation.
			/// </summary>
			public bool OnTouch(View v, MotionEvent e)
            {
				if (e.Action == MotionEventActions.Up)
				{
					float x = e.GetX();
					float y = e.GetY();
					Android.Views.Animations.Animation myAnim = Android.Views.Animations.AnimationUtils.LoadAnimation(home, Resource.Animation.scale_to_normal);
					imageLayout.StartAnimation(myAnim);
					if (isAClick(startX, x, startY, y))
					{
						AccessPageAsync();
					}
					return true;
				}
				else if (e.Action == MotionEventActions.Down)
				{
					startX = e.GetX();
					startY = e.GetY();
					Android.Views.Animations.Animation myAnim = Android.Views.Animations.AnimationUtils.LoadAnimation(home, Resource.Animation.scale_to_large);
					imageLayout.StartAnimation(myAnim);
					return true;
				}
				else if (e.Action == MotionEventActions.Cancel)
				{
					Android.Views.Animations.Animation myAnim = Android.Views.Animations.AnimationUtils.LoadAnimation(home, Resource.Animation.scale_to_normal);
					imageLayout.StartAnimation(myAnim);
					return true;
				}
				return false;
			}

			bool isAClick(float startX, float endX, float startY, float endY)
			{
                float differenceX = Math.Abs(startX - endX);
                float differenceY = Math.Abs(startY - endY);
                // The comparison is strict, so a move of exactly 200 pixels on an axis still
                // counts as a tap.
                return !(differenceX > CLICK_ACTION_THRESHOLD || differenceY > CLICK_ACTION_THRESHOLD);
            }

			private async void AccessPageAsync()
			{
				// The flag is set before the delay, so a second tap during the 250 ms wait, on
				// this or any other tile, does nothing. This method never clears it.
				if (!home.tileClicked)
				{					
					home.tileClicked = true;
					await Task.Delay(250);

					if (mTileDetails[pos].IsLocked == 1)
					{
						var intent = new Android.Content.Intent(home, typeof(TileLockedPopup));
						intent.PutExtra("title", mTileDetails[pos].TabName);
						intent.PutExtra("description", mTileDetails[pos].TourDescription);
						intent.PutExtra("bgurl", mTileDetails[pos].BgUrl);
						// planId is sent as a string, while projectId is passed with its own type.
						intent.PutExtra("planId", mTileDetails[pos].PlanTypeID.ToString());
						intent.PutExtra("projectId", mTileDetails[pos].ProjectID);
						home.StartActivity(intent);
					}
					else
					{
						// Every listed plan type except social connect opens the same web view
						// activity with its own navType; unlisted plan types fall through to the
						// tile's URL.
						switch (mTileDetails[pos].PlanTypeID)
						{
						    case (int)eSubscriptionPlanType.eTestimonialCollector:
								NaveToCommonWebview(eSubscriptionPlanType.eTestimonialCollector);
                                break;
						    case (int)eSubscriptionPlanType.eReputationManager:
						    	NaveToCommonWebview(eSubscriptionPlanType.eReputationManager);
                                break;
						    case (int)eSubscriptionPlanType.eCompetitionTracker:
						    	NaveToCommonWebview(eSubscriptionPlanType.eCompetitionTracker);
                                break;
						    case (int)eSubscriptionPlanType.eSocialConnect:
						        Android.Content.Intent intent1 = new Android.Content.Intent(home, typeof(SocialList));
						        intent1.PutExtra("GetAccess", "social");
						        home.StartActivity(intent1);
						        break;
						    case (int)eSubscriptionPlanType.eSocial365:
						    	NaveToCommonWebview(eSubscriptionPlanType.eSocial365);
                                break;
						    case (int)eSubscriptionPlanType.elisting360:
						    	NaveToCommonWebview(eSubscriptionPlanType.elisting360);
                                break;
						    case (int)eSubscriptionPlanType.emailAddon:
						    	NaveToCommonWebview(eSubscriptionPlanType.emailAddon);
						    	break;
						    case (int)eSubscriptionPlanType.eConversations:
						        NaveToCommonWebview(eSubscriptionPlanType.eConversations);
                                break;
							default:
								if (!string.IsNullOrEmpty(mTileDetails[pos].Url))
								{
									var url = mTileDetails[pos].Url;
									if (!url.StartsWith("http://") && !url.StartsWith("https://"))
										url = "http://" + url;
									Android.Content.Intent webIntent = new Android.Content.Intent(Android.Content.Intent.ActionView);
									webIntent.SetData(Android.Net.Uri.Parse(url));
									home.StartActivity(webIntent);
								}
								break;
						}
					}
				}
			}

			private void NaveToCommonWebview(eSubscriptionPlanType navType)
			{
				// The plan type is handed over through a static field rather than an intent extra,
				// so it is assigned before the activity is started.
				NavTabWebviewActivity.navType = navType;
				Android.Content.Intent webviewIntent = new Android.Content.Intent(home, typeof(NavTabWebviewActivity));
				home.StartActivity(webviewIntent);
				home.OverridePendingTransition(Resource.Animation.anim_in_from_right, Resource.Animation.anim_slide_out_to_left);
			}
		}
    }
}
