/*
 * Lists partners through PartnerListAdapter and holds the email and password passed in the "email"
 * and "pass" extras for the adapter to sign in with. The adapter writes the tapped row into the
 * public position field. Going back returns that position to the caller as an Ok result, and sets
 * no result when nothing was tapped.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZenvoRo.Shared;
using ZenvoRo.Droid.CustomControls;
using ZenvoRo.Shared.Models;
using Android.Support.V7.Widget;

namespace ZenvoRo.Droid
{
    [Activity(Label = "PartnerListPage", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PartnerListPage : MOActivity
    {

        private RecyclerView mRecyclerView;
        private RecyclerView.LayoutManager mLayoutManager;
        public PartnerListAdapter mAdapter;
        public ImageView back;
		public string email;
		public string password;


		private TextView header, subText;
		protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.partner_list_page);

            mRecyclerView = FindViewById<RecyclerView>(Resource.Id.rec_partnerlist);
            mLayoutManager = new LinearLayoutManager(this);
            mRecyclerView.SetLayoutManager(mLayoutManager);
            back = FindViewById<ImageView>(Resource.Id.back_button);

            var title = FindViewById<TextView>(Resource.Id.title);
			title.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);

			header = FindViewById<TextView>(Resource.Id.partner_list_headertext);
			header.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

			subText = FindViewById<TextView>(Resource.Id.partner_list_subtext);
			subText.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

			email = Intent.GetStringExtra ("email");
			password = this.Intent.GetStringExtra("pass");

			subText.Text = "Select your account below to access our app.";

            back.Click += (o, e) =>{
                OnBackPressed();
            };

			mAdapter = new PartnerListAdapter(this, mRecyclerView);
            mRecyclerView.SetAdapter(mAdapter);
        }


        /// <summary>
        /// Row index as text, set by the adapter; empty until a row is tapped.
        /// </summary>
        public string position = "";
        public override void OnBackPressed()
        {
            if (!string.IsNullOrEmpty(position))
            {
                Intent intent = new Intent();
                intent.PutExtra("position", position);
                // The result has to be set before base.OnBackPressed finishes the activity, or the
                // caller would not receive it.
                SetResult(Result.Ok, intent);
            }
            base.OnBackPressed();

            // Runs after finishing, so the exit uses the slide-right animation.
            this.OverridePendingTransition(Resource.Animation.push_right_in, Resource.Animation.push_right_out);

        }
    }
}
