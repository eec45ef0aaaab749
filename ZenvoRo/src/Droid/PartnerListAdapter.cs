/*
 * Shows the partners held in the static LoginV2.mPartnerDetails list as rows with a name and
 * favicon, and signs in to the one tapped. A tap records the row position on the owning
 * PartnerListPage; if the page has no email, it just goes back. Otherwise AppDetail is switched to
 * that partner and the page's email and password are authenticated. On success the partner is
 * saved to SQLite, data is fetched and Getstarted opens; on failure AppDetail is reset and an
 * alert shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using ZenvoRo.Shared.Models;
using ZenvoRo.Shared;
using System.Net.Http;
using ZenvoRo.Droid.Activities;
using ZenvoRo.Droid.CustomControls;
using ZenvoRo.Droid.Utilities;
using Android.Content.PM;
using FFImageLoading;

namespace ZenvoRo.Droid
{
	public class PartnerListAdapter : RecyclerView.Adapter
	{

		PartnerListPage mPartnerListContext;
		Login loginContext;
		RecyclerView mRecyclerView;

		public PartnerListAdapter (PartnerListPage context, RecyclerView r_view){
			mPartnerListContext = context;
			mRecyclerView = r_view;
		}

		public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup viewGroup, int viewType){
			View itemView = LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.partner_list_page_cell, viewGroup, false);
			return new PartnerViewHolder(itemView);
		}
	
		/// <summary>
		/// Binds the name and favicon from the list at the same index. The click handler is removed
		/// before it is added because holders are recycled; without the removal, a reused row would
		/// run the sign-in once for each earlier bind.
		/// </summary>
		public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position){
			var viewHolder = holder as PartnerViewHolder;	

			viewHolder.Name.Text = LoginV2.mPartnerDetails[position].Name;
			FFImageLoading.ImageService.Instance.LoadUrl(LoginV2.mPartnerDetails[position].Favicon).Into(viewHolder.Photo);

			viewHolder.Mainview.Click -= Mainview_Click;
			viewHolder.Mainview.Click += Mainview_Click;
		 }

		private async void Mainview_Click(object sender, EventArgs e){
			
			// The position is read from the tapped view at click time, not captured at bind, so a
			// recycled row reports the item it shows now.
			var position = mRecyclerView.GetChildAdapterPosition ((View)sender);
			mPartnerListContext.position = position.ToString ();

			if (string.IsNullOrEmpty (mPartnerListContext.email)) {
				mPartnerListContext.OnBackPressed ();
			}else{
				await UpdateLoginAsync (position);
			}


		}

		public async Task UpdateLoginAsync(int position)
		{
			mPartnerListContext.DisplayLoader("");

			// AppDetail is replaced with the chosen partner's ids, name, domain and primary color
			// before URLs are set and the credentials sent, so these steps see the chosen partner.
			AppDetail.ResetInstance(LoginV2.mPartnerDetails[position].PartnerID, LoginV2.mPartnerDetails[position].ClientID,LoginV2.mPartnerDetails[position].Name,LoginV2.mPartnerDetails[position].Domain,LoginV2.mPartnerDetails[position].colors.primary);
			MOApiUrls.SetURLs(AppConfig.BUILD_ENVIRONMENT);

			var customer = await Customer.Authentic(mPartnerListContext.email, mPartnerListContext.password);
			if (customer != null)
			{
				bool isProjectStatusUpdated = await Project.UpdateProjectStatus();

				string tilesJson = await TileList.GetTileDetail();
				var socialNetworklist = await SocialConnect.GetSocialNetworkSettings();

				if (socialNetworklist != null)
				{
					Utility.SaveSocialListCount(mPartnerListContext, AppConstant.SOCIAL_LISTCOUNT, socialNetworklist.Count);
				}

				DeviceInfo.SyncDeviceToken(Utility.GetDeviceToken(Application.Context, AppConstant.DEVICETOKEN_KEY));

				mPartnerListContext.HideLoader();
				if (isProjectStatusUpdated)
				{
					// Any existing partner table is dropped first, so either way the table is
					// created fresh from the chosen partner's details.
					if (!SQLiteDB.CheckTableExist()){
						SQLiteDB.CreatePartnerDetailTable(LoginV2.mPartnerDetails[position]);
					}else{
						SQLiteDB.DeletePartnerDetailTable();
						SQLiteDB.CreatePartnerDetailTable (LoginV2.mPartnerDetails [position]);
					}
						
					Utility.SaveUserDetails(mPartnerListContext, AppConstant.KEY_DYNAMIC_TILES_COPY, tilesJson);
					mPartnerListContext.UpdateInfoToKeyChain();

					string eventName = "user_log_in";
					var eventProperties = new Dictionary<string, string>();
					eventProperties.Add("email", Shared.Customer.LoggedInCustomer.Email);
					eventProperties.Add("ClientID", AppDetail.Instance.ClientID.ToString());
					eventProperties.Add("AppName", AppDetail.Instance.Name);
					mPartnerListContext.LogUserEvent(eventName, eventProperties);


					Intent i = new Intent(mPartnerListContext, typeof(Getstarted));
					i.PutExtra("IsSocialConnected", (socialNetworklist?.Count ?? 0).ToString());
					mPartnerListContext.StartActivity(i);
					mPartnerListContext.OverridePendingTransition(Resource.Animation.push_left_in, Resource.Animation.push_left_out);
					mPartnerListContext.Finish();

				}
				else
				{
					// Resets AppDetail with no arguments when project status fails, as the failed
					// sign-in branch below also does.
					AppDetail.ResetInstance();
					mPartnerListContext.Alertpopup("Try Again", "Something went wrong");
				}
				mPartnerListContext.HideLoader();
			}
			else
			{
				mPartnerListContext.HideLoader();
				AppDetail.ResetInstance();
				mPartnerListContext.Alertpopup("Try Again", "This isn't the right email and password combination. Please try again.");
			}
			mPartnerListContext.HideLoader();
		}

		public override int ItemCount 
		{
			get
			{
				return LoginV2.mPartnerDetails.Count; 
			}
		}

		static int TYPE_HEADER = 0;
		static int TYPE_ITEM = 1;

		/// <summary>
		/// Every row is TYPE_ITEM, so all rows use the one cell layout from OnCreateViewHolder.
		/// </summary>
		public override int GetItemViewType(int position){
			return TYPE_ITEM;
		}
		bool isPositionHeader(int position){
			return position == 0;
		}


		/// <summary>
		/// Holds the row's favicon, its name and the whole row view, looked up once when the row is
		/// inflated; Mainview is the click target.
		/// </summary>
		private class PartnerViewHolder : RecyclerView.ViewHolder
		{
			public ImageView Photo { get; set; }
			public TextView Name { get; set; }
			public View Mainview { get; set; }

			public PartnerViewHolder(View itemView) : base(itemView)
			{
				Photo = itemView.FindViewById<ImageView>(Resource.Id.imgvw_partner);
				Name = itemView.FindViewById<TextView>(Resource.Id.txtvw_partner_name);
				Name.SetTypeface(AppFont.GetText(itemView.Context), TypefaceStyle.Normal);
				Mainview = itemView;
			}
		}
	}
}
