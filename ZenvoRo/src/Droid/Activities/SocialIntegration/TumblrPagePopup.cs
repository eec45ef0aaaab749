/*
 * Shows a bottom dialog that lists the Tumblr blogs of an account in a two-column grid, and saves
 * the one the person picks. The nested adapter writes the tapped position into the popup's
 * selectedPosition and swaps the gray button for Done. Done saves that blog together with the
 * OAuth token and secret, then closes the dialog. After a successful save the stored social list
 * count rises by one, and the Tumblr entry of the shared static list is replaced with one that
 * names the blog.
 */
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ZenvoRo.Shared;
using ZenvoRo.Droid.Utilities;

namespace ZenvoRo.Droid.Activities.SocialIntegration
{
    /// <summary>
    /// The picker of the Tumblr blog to link, shown by its constructor. Done saves the chosen blog
    /// with the access token and secret, and the Tumblr row then shows the blog.
    /// </summary>
    public class TumblrPagePopup
    {
        SocialList socialListContext;
        List<ThumblrBlog> blogs;
        /// <summary>
        /// Kept from the constructor for SaveBlog, which still runs after the dialog has been
        /// dismissed.
        /// </summary>
        string appSettingId, oauthToken, oauthSecret;
        /// <summary>
        /// Read by the adapter, which shows Done and hides the gray button when a blog is tapped.
        /// </summary>
        Button mConfirm, graybtn;
        /// <summary>
        /// -1 means nothing has been chosen yet, so Done saves nothing.
        /// </summary>
        int selectedPosition = -1;

        public TumblrPagePopup(SocialList socialListContext, List<ThumblrBlog> blogs, string appSettingId, string oauthToken, string oauthSecret, string blogName)
        {
            this.socialListContext = socialListContext;
            this.blogs = blogs;
            this.appSettingId = appSettingId;
            this.oauthToken = oauthToken;
            this.oauthSecret = oauthSecret;
            Dialog dialog = new Dialog(socialListContext);
            dialog.SetContentView(Resource.Layout.fbpagepopup);

            Button mCancel = dialog.FindViewById<Button>(Resource.Id.bt_cancel);
            mConfirm = dialog.FindViewById<Button>(Resource.Id.bt_confirm);
            graybtn = dialog.FindViewById<Button>(Resource.Id.graybtn);
            TextView mTitle = dialog.FindViewById<TextView>(Resource.Id.tv_title);
            TextView mContent = dialog.FindViewById<TextView>(Resource.Id.tv_content);
            mTitle.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Bold);
            mContent.SetTypeface(AppFont.GetTextLight(socialListContext), TypefaceStyle.Normal);

            var localization = Customer.LoggedInCustomer.SelectedProject.LanguageProject;
            mTitle.Text = localization?.connect_to_tumbler ?? StringConstant.THUMBLR_PAGE_HEADING;
            mContent.Text = localization?.pick_the_blog ?? StringConstant.THUMBLR_PAGE__SUB_HEADING;
            dialog.Window.SetGravity(GravityFlags.Bottom);
            mConfirm.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            mCancel.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));

            RecyclerView mBlogListView = dialog.FindViewById<RecyclerView>(Resource.Id.recyclerView1);
            // A span count of 2 puts two blog cells on each row.
            mBlogListView.SetLayoutManager(new GridLayoutManager(socialListContext, 2));
            // The adapter reads both the blogs and the selection through this popup instance.
            mBlogListView.SetAdapter(new BlogAdapter(this));
            dialog.Show();

            mCancel.Click += (sender, e) => dialog.Dismiss();
            mConfirm.Click += (o, e) =>
            {
                // Done without a selection only closes the dialog.
                if (selectedPosition >= 0)
                    SaveBlog(blogs[selectedPosition]);
                // The dialog closes while SaveBlog is still awaiting, so its loader and any alert
                // appear on the list screen.
                dialog.Dismiss();
            };
        }

        async void SaveBlog(ThumblrBlog blog)
        {
            socialListContext.DisplayLoader("");
            // The blog is saved by its host name, which is the blog name with the Tumblr domain
            // suffix appended, together with the token, the secret and the Tumblr type as an int.
            var result = await new SaveSocialMediaToken().SaveTumblrToken(appSettingId, oauthToken, oauthSecret, blog.Name + ".tumblr.com", blogs.Count.ToString(), (int)eSocialType.eTumblrTypeid);
            socialListContext.HideLoader();
            if (!result)
            {
                // A failed save only shows an alert; the count and the list entry stay as they
                // were.
                socialListContext.Alertpopup("Not connected");
                return;
            }
            var count = Utility.GetSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT);
            Utility.SaveSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT, count + 1);
            int socialpos = SocialListCustomAdapter.socialList.FindIndex(x => x.Socialtypeid == eSocialType.eTumblrTypeid);
            var itemData = SocialListCustomAdapter.socialList[socialpos];
            SocialListCustomAdapter.socialList[socialpos] = new SocialMenu(itemData.Socialtypeid, itemData.SetTitle, itemData.ImageName, blog.Name, "");
            // The adapter position for this entry is its list index plus one.
            socialListContext.mAdapter.NotifyItemChanged(socialpos + 1);
        }

        /// <summary>The blogs, two to a row; tapping one selects it and shows Done.</summary>
        class BlogAdapter : RecyclerView.Adapter
        {
            TumblrPagePopup popup;
            public BlogAdapter(TumblrPagePopup popup) { this.popup = popup; }

            /// <summary>
            /// One grid cell for each blog, read live from the popup's list.
            /// </summary>
            public override int ItemCount => popup.blogs.Count;

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType) =>
                new BlogViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.fbpagecustom_view, parent, false));

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var row = (BlogViewHolder)holder;
                // Stored on the holder because the click handler is attached only once. A recycled
                // holder must report the position it shows now, not the one it had when the
                // handler was added.
                row.Position = position;
                var name = row.ItemView.FindViewById<TextView>(Resource.Id.tv_entry);
                name.Text = popup.blogs[position].Name;
                var card = row.ItemView.FindViewById<RelativeLayout>(Resource.Id.rlv_main);
                // Bound makes sure each holder gets exactly one click handler, however often it is
                // rebound.
                if (!row.Bound)
                {
                    row.Bound = true;
                    card.Click += (o, e) =>
                    {
                        popup.selectedPosition = row.Position;
                        popup.mConfirm.Visibility = ViewStates.Visible;
                        popup.graybtn.Visibility = ViewStates.Gone;
                        // Rebinding every cell moves the highlight from the old choice to the new
                        // one.
                        NotifyDataSetChanged();
                    };
                }
                // Resource 0 clears the background, so a recycled cell never keeps an old
                // highlight.
                card.SetBackgroundResource(popup.selectedPosition == position ? Resource.Drawable.selected_bg : 0);
            }

            class BlogViewHolder : RecyclerView.ViewHolder
            {
                /// <summary>
                /// Rewritten on every bind; the click handler reads it at tap time.
                /// </summary>
                public int Position;
                public bool Bound;
                public BlogViewHolder(View itemView) : base(itemView) { }
            }
        }
    }
}
