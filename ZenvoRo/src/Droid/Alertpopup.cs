/*
 * Three bottom-anchored dialogs let the user link a social account from the SocialList screen.
 * SocialPagePopup and GoogleReviewPagePopup each show a two-column grid of pages or locations.
 * Their adapters write the tapped row into a static index on the popup, which the Confirm handler
 * then reads. GoogleAlertDialog collects an email and password instead. Every save path shows the
 * activity's loader, fetches the project app setting id through SocialConnect, and sends the data
 * through SaveSocialMediaToken. On success it either replaces the matching SocialMenu entry in
 * SocialListCustomAdapter.socialList and refreshes that row, or reloads the whole list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using ZenvoRo.Shared;
using Newtonsoft.Json;
using ZenvoRo.Droid.Utilities;
using Plugin.Permissions;
using Android.Support.V4.App;
using Java.Lang;
using Android.Util;
using Android.Graphics;
using Android.Support.Design.Widget;
using Com.Bumptech.Glide;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Builds and shows its dialog in the constructor, so creating an instance is enough to open
    /// the Facebook or Instagram page picker.
    /// </summary>
    public class SocialPagePopup
    {
        SocialList socialListContext;
        List<FBPageList> fbUserPagelist;
        TextView mTitle, mContent;
        public TextView instaErrorMsg;
        public Button mCancel,mConfirm,graybtn;
        /// <summary>
        /// Static, so it is shared by every popup and its adapter and keeps its value after the
        /// dialog closes. GridePopupCustomAdapter writes it when a card is tapped, and Confirm
        /// reads it to pick the page to save.
        /// </summary>
        public static int itemSelectedPosition;
        public eSocialType Socialtypeid { get; private set; }
        ZenvoRo.Shared.SaveSocialMediaToken m_saveSocialMediaToken;
        string user_id, user_token;
        /// <summary>
        /// socialTypeId is not stored in a field. It is captured by the Confirm handler and passed
        /// to the adapter, which uses it to apply the Instagram business-account check.
        /// </summary>
        public SocialPagePopup(SocialList socialListContext, List<FBPageList> fbPages, eSocialType socialTypeId,string userid,string usertoken)
        {
            this.socialListContext = socialListContext;
            this.fbUserPagelist = fbPages;
            this.user_id = userid;
            this.user_token = usertoken;
            Dialog dialog = new Dialog(socialListContext);
            dialog.SetContentView(Resource.Layout.fbpagepopup);

            mCancel = dialog.FindViewById<Button>(Resource.Id.bt_cancel);
            mConfirm = dialog.FindViewById<Button>(Resource.Id.bt_confirm);
            graybtn = dialog.FindViewById<Button>(Resource.Id.graybtn);

            graybtn.SetTypeface(AppFont.GetButton(socialListContext), TypefaceStyle.Bold);
            mCancel.SetTypeface(AppFont.GetButton(socialListContext), TypefaceStyle.Bold);
            mConfirm.SetTypeface(AppFont.GetButton(socialListContext), TypefaceStyle.Bold);

            mTitle = dialog.FindViewById<TextView>(Resource.Id.tv_title);
            mContent = dialog.FindViewById<TextView>(Resource.Id.tv_content);
            instaErrorMsg = dialog.FindViewById<TextView>(Resource.Id.instaErrorMsg);

            mTitle.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Bold);
            instaErrorMsg.SetTypeface(AppFont.GetTextLight(socialListContext), TypefaceStyle.Normal);
            mContent.SetTypeface(AppFont.GetTextLight(socialListContext), TypefaceStyle.Normal);

            dialog.Window.SetGravity(GravityFlags.Bottom);

            // SrcOver draws the project colour over the button's background drawable, so Confirm
            // takes the project's theme colour.
            mConfirm.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            mCancel.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            RecyclerView pageListView = dialog.FindViewById<RecyclerView>(Resource.Id.recyclerView1);
            // Two cards per row. The adapter binds one page per card.
            pageListView.SetLayoutManager(new GridLayoutManager(socialListContext, 2));


            // The adapter receives this popup so it can toggle instaErrorMsg, mConfirm and graybtn
            // as the selection changes.
            var mAdapter = new GridePopupCustomAdapter(fbUserPagelist, socialListContext, socialTypeId,this);
            pageListView.SetAdapter(mAdapter);

            dialog.Show();


            mCancel.Click += (sender, e) =>
            {
                dialog.Dismiss();
            };
            // The dialog is dismissed right away, while FbPageSelectionSave keeps running
            // asynchronously and reports through the activity's loader and alert.
            mConfirm.Click += (o, e) =>
            {
                // The guard only passes a non-negative index to the list lookup. The index comes
                // from whatever the adapter last stored in the static field.
                if (itemSelectedPosition >= 0)
                {
                    //SaveToServer
                    FbPageSelectionSave(fbUserPagelist[itemSelectedPosition], socialTypeId,user_id,user_token);

                }
                dialog.Dismiss();
            };
            // Runs after the layout defaults are in place. Each localized string replaces the
            // default only when it is non-empty, so missing translations leave the layout text as
            // is.
            UpdateLanguage();
        }
        void UpdateLanguage()
        {
            if (Customer.LoggedInCustomer.SelectedProject.LanguageProject != null)
            {
                var localization = Customer.LoggedInCustomer.SelectedProject.LanguageProject;
                if (!string.IsNullOrEmpty(localization.connect_to_facebook))
                    mTitle.Text = localization.connect_to_facebook;

                if (!string.IsNullOrEmpty(localization.select_your_brand_page))
                    mContent.Text = localization.select_your_brand_page;

                if (!string.IsNullOrEmpty(localization.close))
                    mCancel.Text = localization.close;

                if (!string.IsNullOrEmpty(localization.done))
                {
                    graybtn.Text = localization.done;
                    mConfirm.Text = localization.done;
                }
            }
        }
        /// <summary>
        /// Saves the chosen page for Facebook, or its linked Instagram business account for any
        /// other type, then updates the social list. The loader is hidden on every path, and
        /// failures end in an alert rather than an exception to the caller.
        /// </summary>
        public async void FbPageSelectionSave(FBPageList fBPageList, eSocialType socialTypeId, string userid, string usertoken)
        {
            // Created lazily on the first save and reused by later saves from the same popup.
            m_saveSocialMediaToken = m_saveSocialMediaToken == null ? new SaveSocialMediaToken() : m_saveSocialMediaToken;

            socialListContext.DisplayLoader("");

            // A null id means the project setting could not be resolved. Nothing is sent in that
            // case, and the generic "something went wrong" alert is shown.
            var socialSettingId = await SocialConnect.GetProjectAppSettingId();

            bool result;
            if (socialSettingId != null)
            {
                if (socialTypeId == eSocialType.eFBTypeid)
                {
                    result = await m_saveSocialMediaToken.SaveFaceBookToken(userid, usertoken, fBPageList.id, fBPageList.access_token, socialSettingId, (int)socialTypeId);
                }
                else
                {
                    // For Instagram the page's own id is replaced by its
                    // instagram_business_account id. A page with no business account sends an
                    // empty string, though the adapter normally keeps Confirm hidden for such
                    // pages.
                    string instaId = "";
                    if (fBPageList.instagram_business_account != null)
                        instaId = fBPageList.instagram_business_account.id;
                    result = await m_saveSocialMediaToken.SaveFaceBookToken(userid, usertoken, instaId, fBPageList.access_token, socialSettingId, (int)socialTypeId);

                }
                socialListContext.HideLoader();

                // On success the stored count under SOCIAL_LISTCOUNT goes up by one. For example,
                // a stored 2 becomes 3.
                if (result)
                {
                    var count = Utility.GetSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT);
                    Utility.SaveSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT, count + 1);

                    // Facebook updates only its own menu entry. The entry is rebuilt with the page
                    // name as the fourth SocialMenu argument. Any other type reloads the whole
                    // list via GetSocialListAsync instead.
                    if (socialTypeId == eSocialType.eFBTypeid)
                    {
                        // Requires socialList to contain an entry of this type. FindIndex returns
                        // -1 otherwise, and indexing with -1 throws.
                        int socialpos = SocialListCustomAdapter.socialList.FindIndex((SocialMenu x) => x.Socialtypeid == socialTypeId);
                        var itemData = SocialListCustomAdapter.socialList[socialpos];
                        SocialMenu socialMenu = new SocialMenu(itemData.Socialtypeid, itemData.SetTitle, itemData.ImageName, fBPageList.name, "");

                        SocialListCustomAdapter.socialList.RemoveAt(socialpos);
                        SocialListCustomAdapter.socialList.Insert(socialpos, socialMenu);
                        // The adapter row notified is socialpos + 1, one past the entry's index in
                        // socialList. For example, an entry at index 2 refreshes row 3.
                        socialListContext.mAdapter.NotifyItemChanged(socialpos + 1);
                    }
                    else
                        socialListContext.GetSocialListAsync();
                }
                else
                {
                    socialListContext.Alertpopup("Not connected");
                }
            }
            else
            {
                socialListContext.HideLoader();
                socialListContext.Alertpopup(AppConstant.SOMETHINGWENTWRONG);
            }
        }

    }
    /// <summary>
    /// Binds the page list into selectable cards. Only one card is highlighted at a time, and every
    /// tap rebinds all rows so the previous highlight clears.
    /// </summary>
    public class GridePopupCustomAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Static and overwritten by each new adapter, so it always refers to the most recently
        /// opened popup's pages.
        /// </summary>
        public static List<FBPageList> socialPageList;
        SocialList socialListContext;
        /// <summary>
        /// -1 means nothing is selected yet, so no card is highlighted on first display.
        /// </summary>
        public int selectedPosition = -1;
        SocialPagePopup mSocialPagePopup;
        eSocialType mSocialTypeId;
        /// <summary>
        /// Set on each tap of an Instagram card and read during the rebind that follows. It
        /// therefore always describes the most recently tapped page.
        /// </summary>
        string instaId;
        public GridePopupCustomAdapter(List<FBPageList> pages, SocialList context, eSocialType socialTypeId, SocialPagePopup ctx)
        {
            socialPageList = pages;
            socialListContext = context;
            mSocialPagePopup = ctx;
            mSocialTypeId = socialTypeId;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup viewGroup, int viewType)
        {
            var view = LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.fbpagecustom_view, viewGroup, false);
            return new SocialPageViewHolder(view);
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as SocialPageViewHolder;
            // Loads the page's image from the Facebook Graph picture endpoint for that page id,
            // using Glide into the card's photo view.
            var picurl = string.Format("https://graph.facebook.com/v2.11/{0}/picture", socialPageList[position].id);
            Glide.With(socialListContext).Load(picurl).Into(viewHolder.Photo);
            viewHolder.Name.Text = socialPageList[position].name;

            // Recycled cards keep their one handler, which reads the card's position at the tap.
            if (!viewHolder.Card.HasOnClickListeners)
            viewHolder.Card.Click += (o, e) =>
            {
                // Reads the holder's current adapter position at tap time rather than the position
                // captured at bind, because the one handler outlives rebinding.
                var position = viewHolder.AdapterPosition;
                // Instagram only: a page without a business account shows instaErrorMsg, and a
                // page with one hides it.
                if (mSocialTypeId == eSocialType.eInstagramOfficial)
                {
                    instaId = "";
                    if (socialPageList[position].instagram_business_account != null)
                        instaId = socialPageList[position].instagram_business_account.id;

                    if (!string.IsNullOrEmpty(instaId))
                    {
                        mSocialPagePopup.instaErrorMsg.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        mSocialPagePopup.instaErrorMsg.Visibility = ViewStates.Visible;
                    }
                }

                // Both the adapter's highlight index and the popup's static index are updated.
                // NotifyDataSetChanged then rebinds every card so the old highlight is cleared.
                selectedPosition = position;
                SocialPagePopup.itemSelectedPosition = position;
                this.NotifyDataSetChanged();
            };
            // The selected card gets the tinted selected_bg. Every other card has its background
            // set to 0, which also clears the highlight from recycled views.
            if (selectedPosition == position)
            {
                viewHolder.Card.SetBackgroundResource(Resource.Drawable.selected_bg);
                viewHolder.Card.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcIn);
                // By default a selection reveals Confirm and hides the gray placeholder button.
                mSocialPagePopup.mConfirm.Visibility = ViewStates.Visible; 
                mSocialPagePopup.graybtn.Visibility = ViewStates.Gone;
                // For Instagram this default is overridden when the last tapped page has no
                // business account. For example, tapping a page whose instagram_business_account
                // is null leaves instaId empty, so Confirm is hidden and graybtn is shown instead.
                if (mSocialTypeId == eSocialType.eInstagramOfficial)
                {
                    if (!string.IsNullOrEmpty(instaId))
                    {
                        mSocialPagePopup.mConfirm.Visibility = ViewStates.Visible; 
                        mSocialPagePopup.graybtn.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        mSocialPagePopup.mConfirm.Visibility = ViewStates.Gone;
                        mSocialPagePopup.graybtn.Visibility = ViewStates.Visible;
                    }

                }
            }

            else
                viewHolder.Card.SetBackgroundResource(0);
        }

        /// <summary>
        /// Counts from the static list, so it reflects the pages of the latest adapter.
        /// </summary>
        public override int ItemCount
        {
            get { return socialPageList.Count; }
        }
        /// <summary>
        /// Looks up the photo, name and card container once per inflated card view.
        /// </summary>
        private class SocialPageViewHolder : RecyclerView.ViewHolder
        {
            public ImageView Photo { get; set; }
            public TextView Name { get; set; }
            public RelativeLayout Card { get; set; }
            public SocialPageViewHolder(View itemView) : base(itemView)
            {
                Photo = itemView.FindViewById<ImageView>(Resource.Id.logo);
                Name = itemView.FindViewById<TextView>(Resource.Id.tv_entry);
                Card = itemView.FindViewById<RelativeLayout>(Resource.Id.rlv_main);

                Name.SetTypeface(AppFont.GetText(itemView.Context), TypefaceStyle.Normal);
            }
        }
    }

    /// <summary>
    /// Collects an email and password, verifies them through SaveSocialMediaToken, and on success
    /// records the account with the server and updates its entry in the social list. The dialog
    /// stays open on failure and shows its error layout instead.
    /// </summary>
    public class GoogleAlertDialog
    {
        SocialList socialListContext;
        TextView mTitle, mContent, mlink1,mlink2;
        Button mCancel, mConfirm;
        EditText username, password;
        TextInputLayout mTxtInputLayoutPassword, mTxtInputLayoutUsername;
        ZenvoRo.Shared.SaveSocialMediaToken m_saveSocialMediaToken;
        LinearLayout mErrorLayout;
        ScrollView scrollView;
        Dialog dialog;
        public eSocialType Socialtypeid { get; private set; }

        public GoogleAlertDialog(SocialList socialListContext, eSocialType Socialtypeid)
        {
            this.socialListContext = socialListContext;
            this.Socialtypeid = Socialtypeid;
            dialog = new Dialog(socialListContext);
            dialog.SetContentView(Resource.Layout.addgooglealert);

            mCancel = dialog.FindViewById<Button>(Resource.Id.bt_cancel);
            mConfirm = dialog.FindViewById<Button>(Resource.Id.bt_confirm);

            mCancel.SetTypeface(AppFont.GetButton(socialListContext), TypefaceStyle.Bold);
            mConfirm.SetTypeface(AppFont.GetButton(socialListContext), TypefaceStyle.Bold);

            
            // The project colour tints Confirm's background and Cancel's text.
            mConfirm.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            mCancel.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));

            mTitle = dialog.FindViewById<TextView>(Resource.Id.tv_title);
            mContent = dialog.FindViewById<TextView>(Resource.Id.tv_content);
            mlink1 = dialog.FindViewById<TextView>(Resource.Id.tv_link1);
            mlink2 = dialog.FindViewById<TextView>(Resource.Id.tv_link2);
            mTitle.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Bold);
            mContent.SetTypeface(AppFont.GetTextLight(socialListContext), TypefaceStyle.Normal);

            username = dialog.FindViewById<EditText>(Resource.Id.et_name);
            username.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Normal);
            password = dialog.FindViewById<EditText>(Resource.Id.et_password);
            password.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Normal);

            mlink1.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Normal);
            mlink2.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Normal);

            mTxtInputLayoutPassword = dialog.FindViewById<TextInputLayout>(Resource.Id.et_password_wrapper);
            mTxtInputLayoutUsername = dialog.FindViewById<TextInputLayout>(Resource.Id.et_username_wrapper);

            mErrorLayout = dialog.FindViewById<LinearLayout>(Resource.Id.mErrorLayout);
            scrollView = dialog.FindViewById<ScrollView>(Resource.Id.scrollView1);


            // The error block starts hidden. Only failed connect attempts in ConnectUser reveal
            // it.
            mErrorLayout.Visibility = ViewStates.Gone;
            TextView mErrorTitle = dialog.FindViewById<TextView>(Resource.Id.tv_title2);
            TextView mErrorMessage = dialog.FindViewById<TextView>(Resource.Id.tv_content1);
            TextView tv_link3 = dialog.FindViewById<TextView>(Resource.Id.tv_link3);
            TextView tv_link4 = dialog.FindViewById<TextView>(Resource.Id.tv_link4);
            mErrorTitle.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Bold);
            mErrorMessage.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Normal);
            tv_link3.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Normal);
            tv_link4.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Normal);

            dialog.Window.SetGravity(GravityFlags.Bottom);

            mlink1.SetLinkTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            mlink2.SetLinkTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            mErrorMessage.SetLinkTextColor(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));
            tv_link3.SetLinkTextColor(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));


            // One ColorStateList built from the project colour tints the underline of both input
            // fields.
            Android.Content.Res.ColorStateList colorStateList = Android.Content.Res.ColorStateList.ValueOf(Color.ParseColor(AppDetail.Instance.HexColor1));
            username.BackgroundTintList = colorStateList;
            password.BackgroundTintList = colorStateList;

            socialListContext.SetUpperHintColor(mTxtInputLayoutPassword, Color.ParseColor(AppDetail.Instance.HexColor1));
            socialListContext.SetUpperHintColor(mTxtInputLayoutUsername, Color.ParseColor(AppDetail.Instance.HexColor1));

            // The order matters because the last RequestFocus wins, which leaves the username
            // field focused when the dialog opens.
            password.RequestFocus();
            username.RequestFocus();
            dialog.Show();
           
            // LinkMovementMethod makes links inside these text views tappable.
            mlink1.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            mlink2.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            mErrorMessage.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            tv_link3.MovementMethod = Android.Text.Method.LinkMovementMethod.Instance;
            mCancel.Click += (object sender, EventArgs e) =>
            {
                 dialog.Dismiss();
            };

            // Input is trimmed first. Nothing happens unless both fields are non-empty and the
            // username passes MOUtility.IsEmailValid, and no message is shown when a check fails.
            mConfirm.Click += (object o, EventArgs e) =>
            {
                var uname = username.Text.Trim();
                var pass = password.Text.Trim();

                if (!string.IsNullOrEmpty(uname) && !string.IsNullOrEmpty(pass) && MOUtility.IsEmailValid(uname))
                {
                     ConnectUser(uname, pass);
                }
            };
        }
        /// <summary>
        /// Shows the loader, then verifies the credentials, then saves them. The loader is hidden
        /// and the dialog dismissed only on full success.
        /// </summary>
        async void ConnectUser(string username, string passowrd)
        {
            socialListContext.DisplayLoader("");
            // Created on first use and reused for later attempts from the same dialog.
            m_saveSocialMediaToken = m_saveSocialMediaToken == null ? new SaveSocialMediaToken() : m_saveSocialMediaToken;
            var socailSettingId = await SocialConnect.GetProjectAppSettingId();
            if (socailSettingId != null)
            {
                // The password is sent Base64-converted via CommonValidation, both here and in the
                // server save that follows.
                Dictionary<string, string> result = await m_saveSocialMediaToken.SaveGoogleAlertUserNameAndPassword(username, CommonValidation.Instance.ConverToBase64(passowrd));
                // Only the status "logintrue" moves on to the server save. "loginfalse" and any
                // other value show the same error layout.
                if (result["status"].Equals("logintrue"))
                {
                    //Save data to server                   
                    var isSaveSocailAccount = await SocialConnect.SaveSocailLoginDataToServer(socailSettingId, username, CommonValidation.Instance.ConverToBase64(passowrd), Convert.ToInt32(Socialtypeid));
                    // A false result from SaveSocailLoginDataToServer is handled like a failed
                    // login: the error layout is shown and the view scrolls to the top.
                    if (isSaveSocailAccount)
                    {
                        socialListContext.HideLoader();
                        // Requires socialList to hold an entry for this Socialtypeid. The entry is
                        // rebuilt with the username as the fourth argument, and row socialpos + 1
                        // is refreshed.
                        int socialpos = SocialListCustomAdapter.socialList.FindIndex((SocialMenu x) => x.Socialtypeid == Socialtypeid);
                        var itemData = SocialListCustomAdapter.socialList[socialpos];
                        SocialMenu socialMenu = new SocialMenu(itemData.Socialtypeid, itemData.SetTitle, itemData.ImageName, username, "");

                        SocialListCustomAdapter.socialList.RemoveAt(socialpos);
                        SocialListCustomAdapter.socialList.Insert(socialpos, socialMenu);

                        dialog.Dismiss();
                        socialListContext.HideLoader();
                        socialListContext.mAdapter.NotifyItemChanged(socialpos + 1);
                    }
                    else
                    {
                        socialListContext.HideLoader();
                        // The view scrolls to the top so the error block, which sits at the top,
                        // is brought into view.
                        mErrorLayout.Visibility = ViewStates.Visible;
                        scrollView.ScrollTo(0, 0);
                    }
                }
                else if (result["status"].Equals("loginfalse"))
                {
                    socialListContext.HideLoader();
                    mErrorLayout.Visibility = ViewStates.Visible;
                    scrollView.ScrollTo(0, 0);
                }
                else
                {
                    socialListContext.HideLoader();
                    mErrorLayout.Visibility = ViewStates.Visible;
                    scrollView.ScrollTo(0, 0);
                }
            }
            else
            {
                // A null setting id means nothing is sent, and the same error layout is shown.
                socialListContext.HideLoader();
                mErrorLayout.Visibility = ViewStates.Visible;
                scrollView.ScrollTo(0, 0);
            }
        }
    }

    /// <summary>
    /// Lists Google My Business locations in the same grid layout as the Facebook picker and saves
    /// the chosen one for the Google review entry.
    /// </summary>
    public class GoogleReviewPagePopup
    {
        SocialList socialListContext;
        List<Location> gReviewUserPagelist;
        TextView mTitle, mContent;
        public Button mCancel, mConfirm, graybtn;
        /// <summary>
        /// Static, so it is shared across instances and keeps its value between openings. The
        /// Confirm handler reads it to pick the location.
        /// </summary>
        public static int googleReviewPosition;
        ZenvoRo.Shared.SaveSocialMediaToken m_saveSocialMediaToken;
        string user_id, user_token,refreshtoken;
        eSocialType social_typeId;
        public eSocialType Socialtypeid { get; private set; }
        /// <summary>
        /// Only usertoken and refreshtoken are stored. Both are forwarded to SaveGoogleReviewToken.
        /// </summary>
        public GoogleReviewPagePopup(SocialList socialListContext, List<Location> gReviewlist,string usertoken,string refreshtoken)
        {
            this.socialListContext = socialListContext;
            this.gReviewUserPagelist = gReviewlist;
            this.user_token = usertoken;
            this.refreshtoken = refreshtoken;
            Dialog dialog = new Dialog(socialListContext);
            dialog.SetContentView(Resource.Layout.fbpagepopup);

            mCancel = dialog.FindViewById<Button>(Resource.Id.bt_cancel);
            mConfirm = dialog.FindViewById<Button>(Resource.Id.bt_confirm);
            graybtn = dialog.FindViewById<Button>(Resource.Id.graybtn);

            graybtn.SetTypeface(AppFont.GetButton(socialListContext), TypefaceStyle.Bold);
            mCancel.SetTypeface(AppFont.GetButton(socialListContext), TypefaceStyle.Bold);
            mConfirm.SetTypeface(AppFont.GetButton(socialListContext), TypefaceStyle.Bold);

            mTitle = dialog.FindViewById<TextView>(Resource.Id.tv_title);
            mContent = dialog.FindViewById<TextView>(Resource.Id.tv_content);

            mTitle.SetTypeface(AppFont.GetText(socialListContext), TypefaceStyle.Bold);
            mContent.SetTypeface(AppFont.GetTextLight(socialListContext), TypefaceStyle.Normal);

            dialog.Window.SetGravity(GravityFlags.Bottom);
            
            // Fixed English defaults, replaced later by UpdateLanguage when localized strings
            // exist.
            mTitle.Text = "Connect To Google My Business";
            mContent.Text = "Select a location.";
           


            RecyclerView locationListView = dialog.FindViewById<RecyclerView>(Resource.Id.recyclerView1);
           

            mConfirm.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            mCancel.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            locationListView.SetLayoutManager(new GridLayoutManager(socialListContext, 2));


            // GoogleReviewPopupAdapter gets this popup so it can report the chosen location and
            // update the buttons.
            var mAdapter = new GoogleReviewPopupAdapter(gReviewUserPagelist, socialListContext,  this);
            locationListView.SetAdapter(mAdapter);

            dialog.Show();

            mCancel.Click += (sender, e) =>
            {
                dialog.Dismiss();
            };
            mConfirm.Click += (o, e) =>
            {
                // Three fields of the selected Location are passed to the save: name,
                // metadata.newReviewUrl and locationName. The dialog closes immediately while the
                // save continues.
                if (googleReviewPosition >= 0)
                {
                    //SaveToServer
                    GooglereviewPagePageSelectionSave(gReviewUserPagelist[googleReviewPosition].name,gReviewUserPagelist[googleReviewPosition].metadata.newReviewUrl,gReviewUserPagelist[googleReviewPosition].locationName);

                }
                dialog.Dismiss();
            };
            UpdateLanguage();
        }

        /// <summary>
        /// Same replace-only-when-non-empty rule as SocialPagePopup, applied to the Google My
        /// Business strings.
        /// </summary>
        void UpdateLanguage()
        {
            if (Customer.LoggedInCustomer.SelectedProject.LanguageProject != null)
            {
                var localization = Customer.LoggedInCustomer.SelectedProject.LanguageProject;
                if (!string.IsNullOrEmpty(localization.connect_to_google_my_business))
                    mTitle.Text = localization.connect_to_google_my_business;

                if (!string.IsNullOrEmpty(localization.select_location))
                    mContent.Text = localization.select_location;

                if (!string.IsNullOrEmpty(localization.close))
                    mCancel.Text = localization.close;

                if (!string.IsNullOrEmpty(localization.done))
                {
                    graybtn.Text = localization.done;
                    mConfirm.Text = localization.done;
                }
            }
        }

        /// <summary>
        /// The placeid parameter receives the review URL from the Confirm handler, and locationName
        /// is used only for display. Every path hides the loader, and failures show "Not
        /// connected".
        /// </summary>
        public async void GooglereviewPagePageSelectionSave(string location,string placeid,string locationName)
        {
            socialListContext.DisplayLoader("");
            m_saveSocialMediaToken = m_saveSocialMediaToken == null ? new SaveSocialMediaToken() : m_saveSocialMediaToken;

            var socialSettingId = await SocialConnect.GetProjectAppSettingId();
            if (socialSettingId != null)
            {
                // The type is always sent as eGoogleReviewTypeid, whatever Socialtypeid holds.
                var result = await m_saveSocialMediaToken.SaveGoogleReviewToken(socialSettingId, refreshtoken, user_token,location, placeid,(int)eSocialType.eGoogleReviewTypeid);

                if (result)
                {
                    var count = Utility.GetSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT);
                    Utility.SaveSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT, count + 1);
                    // Requires a Google review entry in socialList. On success the stored list
                    // count goes up by one, the entry is rebuilt with the location's display name,
                    // and row socialpos + 1 is refreshed.
                    int socialpos = SocialListCustomAdapter.socialList.FindIndex((SocialMenu x) => x.Socialtypeid == eSocialType.eGoogleReviewTypeid);
                    var itemData = SocialListCustomAdapter.socialList[socialpos];
                    SocialMenu socialMenu = new SocialMenu(itemData.Socialtypeid, itemData.SetTitle, itemData.ImageName, locationName, "");

                    SocialListCustomAdapter.socialList.RemoveAt(socialpos);
                    SocialListCustomAdapter.socialList.Insert(socialpos, socialMenu);
                    socialListContext.mAdapter.NotifyItemChanged(socialpos + 1);
                    socialListContext.HideLoader();
                }
                else
                {
                    // A false save result leaves the list unchanged.
                    socialListContext.HideLoader();
                    socialListContext.Alertpopup("Not connected");
                }
            }
            else
            {
                // A missing setting id produces the same "Not connected" alert as a failed save.
                socialListContext.HideLoader();
                socialListContext.Alertpopup("Not connected");
            }
        }

    }

    
}
