/*
 * Shows the list of social networks the user can link, with a header row and one row per network,
 * and runs each network's sign-in result through to a saved connection. OnCreate wires the buttons
 * and calls GetSocialListAsync, which fetches the list and builds a new SocialListCustomAdapter. A
 * row's button either opens a connection flow, started for a result with the network type as
 * request code, or asks to remove the account. OnActivityResult sends each result to a per-network
 * handler that exchanges the token, saves it, raises the stored connected count and replaces that
 * network's entry in the static SocialListCustomAdapter.socialList. Row positions are list index
 * plus one because position 0 is the header.
 */
using System; 
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using ZenvoRo.Droid.Activities.SocialIntegration;
using ZenvoRo.Droid.Utilities;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Screen that hosts the social network list; it is locked to portrait, and its done button,
    /// back and refresh icons and sign-out button are restyled by the adapter as rows bind.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation=Android.Content.PM.ScreenOrientation.Portrait)]
    public class SocialList : MOActivity
    {
        /// <summary>
        /// Public so the adapter can change its background when the connection state of the list
        /// changes.
        /// </summary>
        public Button doneButton;
        public Button signout;
         RecyclerView mRecyclerView;
        RecyclerView.LayoutManager mLayoutManager;
        /// <summary>
        /// Replaced by a fresh adapter on every successful load, which also replaces the static
        /// list the handlers below patch.
        /// </summary>
        public SocialListCustomAdapter mAdapter;
        /// <summary>
        /// Created on first use by the LinkedIn, Twitter and Tumblr handlers and then reused.
        /// </summary>
        private SaveSocialMediaToken m_saveSocialMediaToken;
        /// <summary>
        /// Stays null until a load returns data; OnBackPressed and NavigateToHome do nothing useful
        /// while it is null.
        /// </summary>
        private List<SocialMenu> socialJson;
        public ImageView back,refresh;
        private TextView header;
        /// <summary>
        /// Taken from the "GetAccess" extra; compared with "fromGetstarted", "SocialWebPage" and
        /// "testimonial".
        /// </summary>
        string navFrom;
        Intent fromIntent;
     


        /// <summary>
        /// Inflates the layout, wires the buttons, applies any deep-link token and launch source,
        /// then starts the first load without awaiting it.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SocialList);
            mRecyclerView = FindViewById<RecyclerView>(Resource.Id.RViewSocialList);
            mLayoutManager = new LinearLayoutManager(this);
            mRecyclerView.SetLayoutManager(mLayoutManager);

            doneButton = FindViewById<Button>(Resource.Id.doneButton);
            signout = FindViewById<Button>(Resource.Id.btnsignout);
            back = FindViewById<ImageView>(Resource.Id.header_back);
            refresh = FindViewById<ImageView>(Resource.Id.headerrefresh);


            doneButton.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            signout.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);

            header = FindViewById<TextView>(Resource.Id.header_text);
            header.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);
            // The sign-out text uses the app's first theme colour, the same colour the adapter
            // applies to connected buttons.
            signout.SetTextColor(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));

			doneButton.Click += NavigateToHome; 

			signout.Click += (o, e) =>
			{
				SignOut();
			};

			back.Click += (o, e) =>
			{
				OnBackPressed();
			};

			refresh.Click += (o, e) =>
			{
				GetSocialListAsync();
			};

            // A non-empty "idtoken" extra opens the deep-link confirmation before the list loads.
            string idToken = Intent.GetStringExtra("idtoken");
            if(!string.IsNullOrEmpty(idToken)){
				DeeplinkConfirmationPopup(idToken);
            }

            navFrom = Intent.GetStringExtra("GetAccess");
            // From the get-started flow there is no back arrow, and done reads "Let's Go" unless a
            // localized lets_go string replaces it.
            if(navFrom == "fromGetstarted")
            {
				doneButton.Text = "Let's Go";
				back.Visibility = ViewStates.Gone;

				if (Language != null && !string.IsNullOrEmpty(Language.lets_go))
				{
					doneButton.Text = Language.lets_go;
				}
            }
            SetIsSocialPageLoaded(true);
            List<SocialMenu> socialList = SocialConnect.GetSocialMenuList();

            GetSocialListAsync();

        }

        /// <summary>
        /// Replaces header, sign-out and done texts only where the new language has a value; done
        /// keeps its "Let's Go" text on the get-started path.
        /// </summary>
        protected override void UpdateLanguage(LocalizationData lang)
        {
            if(!string.IsNullOrEmpty(lang.connect_your_account))
            {
                header.Text = Language.connect_your_account;
            }

            if(!string.IsNullOrEmpty(lang.log_out))
            {
                signout.Text = Language.log_out;
            }

            if (!string.IsNullOrEmpty(lang.done) && navFrom != "fromGetstarted")
            {
                doneButton.Text = Language.done;
            }
        }

        /// <summary>
        /// Returns at once when offline, before any loader is shown. Otherwise it shows the loader
        /// and fetches the client id list only while AppConstant.SOCIALID_UPDATED is false. A false
        /// result leaves the flag unset, so the fetch runs again on the next load. It then fetches
        /// the project's networks and either binds a new adapter or shows the retry alert. The
        /// loader is hidden in both cases.
        /// </summary>
        public async void GetSocialListAsync()
        {
            if (!IsNetworkAvailable()) return;

			DisplayLoader("");
			if (!AppConstant.SOCIALID_UPDATED)
			{
				AppConstant.SOCIALID_UPDATED = await SocialClientId.GetSocialIdList();
			}

			socialJson = await SocialConnect.GetSocialCollectionByProjectId();

            if (socialJson != null)
            {
                mAdapter = new SocialListCustomAdapter(socialJson, this);
                mRecyclerView.SetAdapter(mAdapter);
            }
            else
            {
                Alertpopup(Language.try_again, Language.something_went_wrong, null);
            }

            HideLoader();
        }


        /// <summary>
        /// Leaving needs a loaded list and a stored connected count above zero. With zero
        /// connections the press is swallowed, so done or sign-out are the only ways out. When
        /// opened from "SocialWebPage", the Ok result is set before that check. With no list
        /// loaded, it shows the retry alert, hides refresh and shows sign-out instead.
        /// </summary>
        public override void OnBackPressed()
        {
            if(socialJson != null)
            {
				var connected = Utility.GetSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT);

				if (navFrom == "SocialWebPage")
				{
					SetIstileClicked(true);
					Intent intent = new Intent();
					SetResult(Android.App.Result.Ok, intent);
				}

				if (connected > 0)
				{
					
					base.OnBackPressed();
				}
            }
            else
            {
				Alertpopup(Language.try_again, Language.something_went_wrong, null);
				refresh.Visibility = ViewStates.Gone;
				signout.Visibility = ViewStates.Visible;
            }

        }

        /// <summary>
        /// The request code is the eSocialType value that OpenConnection passed to
        /// StartActivityForResult, so it names the network that answered. The "token" extra is read
        /// only for Ok results. Any code not listed, Tumblr included, goes to the Tumblr handler.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if (resultCode == Android.App.Result.Ok)
            {
                var token = data.GetStringExtra("token");
                switch (requestCode)
                {
                    case (int)eSocialType.eFBTypeid:
                        Facebook(token, eSocialType.eFBTypeid);
                        break;
                    case (int)eSocialType.eInstagramOfficial:
                        Facebook(token, eSocialType.eInstagramOfficial);
                        break;
                    case (int)eSocialType.eTwitterTypeid:
                        Twitter(token, (eSocialType)requestCode);
                        break;
                    case (int)eSocialType.eGoogleReviewTypeid:
                        GoogleReviews(token);
                        break;
                    case (int)eSocialType.eLinkedinTypeid:
                        LinkedIn(token);
                        break;
                    case (int)eSocialType.eInstagramTypeid:
                        Instagram((eSocialType)requestCode);
                        break;
                    default:
                        Tumbler(token);
                        break;

                }
            }
        }

        /// <summary>
        /// Instagram returns no token here; the connection is counted and the whole list is
        /// reloaded instead of patching one row.
        /// </summary>
        private void Instagram(eSocialType requestCode)
        {
			var connected = Utility.GetSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT);
			Utility.SaveSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT, connected + 1);
			GetSocialListAsync();
        }

        /// <summary>
        /// The async void wrappers below let the synchronous switch start each awaited flow without
        /// waiting for it.
        /// </summary>
        private async void Facebook(string code, eSocialType socialType)
        {
            await GetFBUserDetail(code, socialType);
        }

        private async void LinkedIn (string code)
        {
            await GetLinkedInUserDetail(code);
        }

        private async void GoogleReviews(string code)
        {
            await GetGoogleReviewsDetail(code);
        }

        private async void Twitter(string code, eSocialType eSocialLoginType)
        {
            await GetTwitterTokenAndSecretKey(code, eSocialLoginType);
        }

        private async void Tumbler(string code)
        {
            await GetTumblrTokenAndSecretKey(code);
        }

        /// <summary>
        /// Swaps the sign-in code for tokens, lists the Google accounts and takes the locations of
        /// the first account only. It then builds the review page popup with the access and refresh
        /// tokens. If the token detail or the account collection is null, the loader closes without
        /// an alert. The final HideLoader runs on every path, including after the popup is built.
        /// </summary>
        private async Task GetGoogleReviewsDetail(string token)
        {
            DisplayLoader("");
            GoogleTokendetail m_GoogleTokenDetail = await SocialConnect.GetTokenForGoogleSignin(token);
            if (m_GoogleTokenDetail != null)
            {
                var m_GoogleAccountCollection = await SocialConnect.GetGoogleAccountCollection(m_GoogleTokenDetail.Access_token);

                if (m_GoogleAccountCollection != null)
                {
                    var m_LocationCollectionList = await SocialConnect.GetLocationCollectionList(m_GoogleTokenDetail.Access_token, m_GoogleAccountCollection.accounts[0].name);

                    if (m_LocationCollectionList != null)
                    {
                        GoogleReviewPagePopup googleReviewPagePopup = new GoogleReviewPagePopup(this, m_LocationCollectionList, m_GoogleTokenDetail.Access_token, m_GoogleTokenDetail.Refresh_token);
                    }
                    else
                    {
                        HideLoader();
                        Alertpopup(Language.try_again, Language.something_went_wrong, null);
                    }
                }
            }
            HideLoader();
        }

        /// <summary>
        /// Expects the result token as two values joined by '|'; parts 0 and 1 are passed to
        /// GetLinkedInToken.
        /// </summary>
        private async Task GetLinkedInUserDetail(string token)
        {
            DisplayLoader("");
            string[] arrLoginDetail = token.Split('|');

            LinkedInList m_LinkedInTokenDetail = await SocialConnect.GetLinkedInToken(arrLoginDetail[0], arrLoginDetail[1]);
            if (m_LinkedInTokenDetail.access_token != null)
            {
                LinkedInUserList accountdetail = await SocialConnect.GetLinkedUserDetails(m_LinkedInTokenDetail.access_token);

                if (accountdetail.id != null)
                {
                    // Needs the app setting id, the LinkedIn member id and the access token to
                    // save the connection.
                    m_saveSocialMediaToken = m_saveSocialMediaToken ?? new SaveSocialMediaToken();

                    string appsettingId = await SocialConnect.GetProjectAppSettingId();

                    if (appsettingId != null)
                    {
                        var Flag = await m_saveSocialMediaToken.SaveLinkedInToken(appsettingId, accountdetail.id, m_LinkedInTokenDetail.access_token);

                        // After a save, the count goes up by one and the LinkedIn entry is swapped
                        // for one that carries the user's name. The name is first and last name
                        // joined with no space, so "Ann" and "Lee" give "AnnLee". The adapter is
                        // told about position index + 1 to skip the header.
                        if (Flag)
                        {
                            var connected = Utility.GetSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT);
                            Utility.SaveSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT, connected + 1);
                            int stackIndex = SocialListCustomAdapter.socialList.FindIndex(x => x.Socialtypeid == eSocialType.eLinkedinTypeid);
                            SocialMenu data = SocialListCustomAdapter.socialList[stackIndex];
                            var userInfoDetails = new SocialMenu(data.Socialtypeid, data.SetTitle, data.ImageName, accountdetail.localizedFirstName + accountdetail.localizedLastName, "");
                            SocialListCustomAdapter.socialList.RemoveAt(stackIndex);
                            SocialListCustomAdapter.socialList.Insert(stackIndex, userInfoDetails);

                            mAdapter.NotifyItemChanged(stackIndex + 1);
                        }
                    }
                }
            }
            HideLoader();
        }

        /// <summary>
        /// Loads the Facebook user with the token and then the page accounts. For
        /// eInstagramOfficial it loads the accounts linked for Instagram instead. Either list is
        /// passed to SocialPagePopup with the user id and token. A null user with the token
        /// "access_denied" closes the loader without an error alert.
        /// </summary>
        private async Task GetFBUserDetail(string token, eSocialType socialType)
        {
            DisplayLoader("");
            CategoryList userdetail = await SocialConnect.GetFBUserDetail(token);
            if (userdetail != null)
            {
                if (socialType == eSocialType.eInstagramOfficial)
                {
                    var FBUserAccountDetailForIs = await SocialConnect.GetFBUserAccountDetailForInstagram(token);
                    var m = new SocialPagePopup(this, FBUserAccountDetailForIs, eSocialType.eInstagramOfficial, userdetail.id, token);
                }

                else
                {
                    var FBUserAccountDetail = await SocialConnect.GetFBUserAccountDetail(token);
                    var m = new SocialPagePopup(this, FBUserAccountDetail, eSocialType.eFBTypeid, userdetail.id, token);
                }
            }
			else if(token != "access_denied")
			{
				Alertpopup(Language.try_again, Language.something_went_wrong, null);
			}
            HideLoader();
        }

        /// <summary>
        /// The Twitter token response is a '&amp;'-joined list of key=value pairs. Only a
        /// successful save raises the count and patches the row.
        /// </summary>
        private async Task GetTwitterTokenAndSecretKey(string token, eSocialType socialType)
        {
            DisplayLoader("");
            var tokendetail = await SocialConnect.GetTwitterToken(token);
            if (tokendetail != null)
            {
                m_saveSocialMediaToken = m_saveSocialMediaToken ?? new SaveSocialMediaToken();

                string appsettingId = await SocialConnect.GetProjectAppSettingId();

                if (appsettingId != null)
                {
                    var Flag = await m_saveSocialMediaToken.SaveTwitterToken(appsettingId, Convert.ToInt32(socialType), tokendetail);

                    if (Flag)
                    {
                        var connected = Utility.GetSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT);
                        Utility.SaveSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT, connected + 1);

                        int stackIndex = SocialListCustomAdapter.socialList.FindIndex(x => x.Socialtypeid == socialType);
                        SocialMenu data = SocialListCustomAdapter.socialList[stackIndex];
                        // For "oauth_token=a&screen_name=bob", the part holding "screen_name=" is
                        // "screen_name=bob", and splitting on '=' gives "bob" as the row subtitle.
                        string[] array = tokendetail.Split('&');
                        string screenName = array.FirstOrDefault(s => s.Contains("screen_name=")).Split('=')[1];
                        var userInfoDetails = new SocialMenu(data.Socialtypeid, data.SetTitle, data.ImageName, screenName, "");
                        SocialListCustomAdapter.socialList.RemoveAt(stackIndex);
                        SocialListCustomAdapter.socialList.Insert(stackIndex, userInfoDetails);

                        mAdapter.NotifyItemChanged(stackIndex + 1);
                    }
                }

            }
            HideLoader();

        }

        /// <summary>
        /// Swaps the callback token for a Tumblr token and secret, loads the user, then offers the
        /// user's blogs in TumblrPagePopup. The save is done from that popup, not here. Each failed
        /// step hides the loader and shows the retry alert, except an empty blog list, which just
        /// closes the loader.
        /// </summary>
        private async Task GetTumblrTokenAndSecretKey(string token)
        {
            DisplayLoader("");

            var thumblrtoken = await HttpUtility.GetThumblrAuthToken(
                SocialClientId.thumblrSecretKey, SocialClientId.thumblrKey, token);

            if (thumblrtoken != null)
            {
                // From "oauth_token=t&oauth_token_secret=s" this gives oauth_token "t" and
                // oauth_secret "s", which are sent to the user info call as "t|s".
                string[] array = thumblrtoken.Split('&');
                string oauth_token = array.FirstOrDefault(s => s.Contains("oauth_token=")).Split('=')[1];
                string oauth_secret = array.FirstOrDefault(s => s.Contains("oauth_token_secret=")).Split('=')[1];
                var userinfo = await HttpUtility.GetThumblrUserInfo(
                    SocialClientId.thumblrSecretKey, SocialClientId.thumblrKey, oauth_token + "|" + oauth_secret);

                if (userinfo != null)
                {
                    string appsettingId = await SocialConnect.GetProjectAppSettingId();
                    // The user's name is passed to the popup as the blog name.
                    var blogname = userinfo.ResponseDetail.User.Name;
                    if (appsettingId != null)
                    {
                        HideLoader();
                        m_saveSocialMediaToken = m_saveSocialMediaToken ?? new SaveSocialMediaToken();

						if(userinfo.ResponseDetail.User.Blogs.Count > 0)
						{
							var m = new TumblrPagePopup(this, userinfo.ResponseDetail.User.Blogs, appsettingId, oauth_token, oauth_secret,blogname);
						}
                    }
                    else
                    {
                        HideLoader();
                        Alertpopup(Language.try_again, Language.something_went_wrong, null);
                    }

                }
                else
                {
                    HideLoader();
                    Alertpopup(Language.try_again, Language.something_went_wrong, null);
                }
            }
            else
            {
                HideLoader();
                Alertpopup(Language.try_again, Language.something_went_wrong, null);
            }

        }
        /// <summary>
        /// Does nothing until the list has loaded. From the get-started flow it needs at least one
        /// stored connection; it then opens the home screen, finishes this one and fades between
        /// them, or else asks the user to connect an account. On every other path it defers to
        /// OnBackPressed, whose own connection check decides whether the screen closes.
        /// </summary>
        private void NavigateToHome(object sender, EventArgs e)
        {
            if(socialJson != null)
            {
				if (navFrom == "fromGetstarted")
				{
					var connected = Utility.GetSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT);
					if (connected > 0)
					{

						if (navFrom == "testimonial")
						{
							this.OnBackPressed();
							return;
						}

						Intent homeIntent = VersionProvider.GetHomeIntent(this);
						StartActivity(homeIntent);
						Finish();
						OverridePendingTransition(Resource.Animation.fadein, Resource.Animation.fadeout);
					}
					else
					{
						Alertpopup(Language.try_again, Language.connect_your_social_account, null);
					}
				}
				else
				{
                    this.OnBackPressed();
				}
            }
        }

    }

    /// <summary>
    /// Binds a header at position 0 and the network at socialList[position - 1] to each following
    /// position. It also switches the host screen's buttons between the nothing-connected and
    /// connected states.
    /// </summary>
    public class SocialListCustomAdapter : RecyclerView.Adapter
    {

        /// <summary>
        /// Shared through the type, so SocialList's result handlers patch rows here and then notify
        /// the adapter; each new adapter replaces it.
        /// </summary>
        public static List<SocialMenu> socialList;  // made global to share data between pages

        private static int TYPE_HEADER = 0;
        private static int TYPE_ITEM = 1;

        private SocialList socialListContext;

        /// <summary>
        /// Recomputed on each item bind as the index of the first entry with a non-empty
        /// StatusName, or -1 if there is none.
        /// </summary>
        private int firstConnectedIndex = -1;

        public SocialListCustomAdapter(List<SocialMenu> socialMenus, SocialList context)
        {
            socialList = socialMenus;
            socialListContext = context;
        }

        /// <summary>
        /// The header shows StringConstant.SocialConnectText unless the project language has
        /// before_use_tool_call_us_at. That text is then used as a format string with the phone
        /// number as {0} and the email as {1}.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup viewGroup, int viewType)
        {

            if (viewType == TYPE_HEADER)
            {
                View view = LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.SocialListHeader, viewGroup, false);
                TextView textView = view.FindViewById<TextView>(Resource.Id.headerviewtextView);
                textView.SetTypeface(AppFont.GetText(view.Context), TypefaceStyle.Normal);
                textView.Text = StringConstant.SocialConnectText;

                if (Customer.LoggedInCustomer.SelectedProject.LanguageProject != null && !string.IsNullOrEmpty(Customer.LoggedInCustomer.SelectedProject.LanguageProject.before_use_tool_call_us_at))
				{
                    textView.Text = string.Format(Customer.LoggedInCustomer.SelectedProject.LanguageProject.before_use_tool_call_us_at, StringConstant.PHONE,StringConstant.EMAIL);
                }

                return new HeaderViewHolder(view);
            }
            if (viewType == TYPE_ITEM)
            {
                //infalte your layout and pass it to view holder
                View view = LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.SocialListItem, viewGroup, false);
                return new SocialViewHolder(view);
            }
            // GetItemViewType only yields TYPE_HEADER or TYPE_ITEM.
            return null;
        }



        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            if (holder.GetType() == typeof(HeaderViewHolder))
            {

            }
            else if (holder.GetType() == typeof(SocialViewHolder))
            {

                SocialViewHolder socialitemholder = holder as SocialViewHolder;
                // The row icon is looked up by drawable name from the entry's SetImageName in this
                // app's package.
                var image = socialListContext.Resources.GetIdentifier("@drawable/" + socialList[position - 1].SetImageName, null, socialListContext.PackageName);

                socialitemholder.Photo.SetImageResource(image);

                socialitemholder.Connect.Text = socialList[position - 1].SetButtonTittle;
                socialitemholder.Name.Text = socialList[position - 1].SetTitle;
                socialitemholder.MailId.Text = socialList[position - 1].SetSubTitle;     // bind the data with your view


				// The whole screen's state is set from the full list on every row bind, so it
				// follows the latest patched entry. With nothing connected, the done button is
				// round, back and refresh are hidden and sign-out shows. Otherwise done takes the
				// theme colour, back and refresh show and sign-out is hidden.
				firstConnectedIndex = socialList.FindIndex(x => x.StatusName != "");
                if (firstConnectedIndex < 0)
                {
					socialListContext.SetIsSocialPageLoaded(true);
                    socialListContext.doneButton.SetBackgroundResource(Resource.Drawable.corner_shape_round);
					socialListContext.back.Visibility = ViewStates.Gone;
					socialListContext.refresh.Visibility = ViewStates.Gone;
					socialListContext.signout.Visibility = ViewStates.Visible;

                }
                else
                {
					socialListContext.SetIsSocialPageLoaded(false);
					socialListContext.doneButton.SetBackgroundResource(Resource.Drawable.socialdonebutton);
					socialListContext.doneButton.Background.SetColorFilter(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1), Android.Graphics.PorterDuff.Mode.SrcOver);
					socialListContext.back.Visibility = ViewStates.Visible;
					socialListContext.refresh.Visibility = ViewStates.Visible;
					socialListContext.signout.Visibility = ViewStates.Gone;
                }

                // Only the exact title "Connect" gets the outlined style with the subtitle hidden.
                // Any other title gets a filled theme-colour button with white text and a visible
                // subtitle.
                if (socialList[position - 1].SetButtonTittle == "Connect")
                {
					socialitemholder.Connect.SetBackgroundResource(Resource.Drawable.border_shape_round);
                    socialitemholder.Connect.SetTextColor(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));
                    socialitemholder.MailId.Visibility = ViewStates.Gone;
                }
                else
                {

					socialitemholder.Connect.SetBackgroundResource(Resource.Drawable.socialdonebutton);
					socialitemholder.Connect.Background.SetColorFilter(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1), Android.Graphics.PorterDuff.Mode.SrcOver);
                    socialitemholder.Connect.SetTextColor(Android.Graphics.Color.ParseColor("#FFFFFFFF"));
                    socialitemholder.MailId.Visibility = ViewStates.Visible;
                }
                socialitemholder.Connect.Tag = (int)socialList[position - 1].Socialtypeid;
                // Holders are recycled, so the click handler is attached only once per button. The
                // network type is taken from the Tag, which is reset on every bind, and the row's
                // status is read from the socialList entry of that type.
                if (!socialitemholder.Connect.HasOnClickListeners)
                {
                    socialitemholder.Connect.Click += (o, e) =>
                    {
                        socialListContext.SetWebviewLoaded(false);

                        eSocialType socialType = (eSocialType) (int) (o as Button).Tag;
                        var buttonTitle = (o as Button).Text;
                        var row = socialList.Find(x => x.Socialtypeid == socialType);

						// An empty or "error" status starts a connection. Any other status asks
						// for confirmation and then removes the account. The dialog is not shown
						// once the activity is finishing.
						if (string.IsNullOrEmpty(row.StatusName)|| row.StatusName == "error")
						{
							OpenConnection(socialType);
						}
						else
						{
							Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(socialListContext);
							alertDialog.SetTitle(Customer.LoggedInCustomer.SelectedProject.LanguageProject.remove_account);
							alertDialog.SetMessage(Customer.LoggedInCustomer.SelectedProject.LanguageProject.remove_account_alert_msg);
							alertDialog.SetCancelable(false);
							alertDialog.SetPositiveButton(Customer.LoggedInCustomer.SelectedProject.LanguageProject.remove, delegate
							{
								alertDialog.Dispose();
								DeleteSocialSetting(socialType);
							});
							alertDialog.SetNegativeButton(Customer.LoggedInCustomer.SelectedProject.LanguageProject.cancel, delegate
							{
								alertDialog.Dispose();
							});
							if (!socialListContext.IsFinishing)
							{
								alertDialog.Show();
							}
						}
                    };
                }
            }


        }
        public override int ItemCount
        {
            get
            {
                // One more than the list for the header row.
                return socialList.Count + 1;
            }
        }

        public override int GetItemViewType(int position)
        {
            if (isPositionHeader(position))
            {
                return TYPE_HEADER;
            }
            return TYPE_ITEM;
        }

        bool isPositionHeader(int position)
        {
            return position == 0;
        }

        /// <summary>
        /// Fonts are set once when the holder is created, not on each bind.
        /// </summary>
        class SocialViewHolder : RecyclerView.ViewHolder
        {
            public ImageView Photo { get; set; }
            public TextView Name { get; set; }
            public Button Connect { get; set; }
            public TextView MailId { get; set; }

            public SocialViewHolder(View itemView) : base(itemView)
            {
                Photo = itemView.FindViewById<ImageView>(Resource.Id.CVphoto);
                Connect = itemView.FindViewById<Button>(Resource.Id.Button1);
                Name = itemView.FindViewById<TextView>(Resource.Id.CVName);
                MailId = itemView.FindViewById<TextView>(Resource.Id.CVMail);
                Connect.SetTypeface(AppFont.GetButton(itemView.Context), TypefaceStyle.Bold);
                Name.SetTypeface(AppFont.GetText(itemView.Context), TypefaceStyle.Normal);
                MailId.SetTypeface(AppFont.GetText(itemView.Context), TypefaceStyle.Bold);
            }
        }
        /// <summary>
        /// Built after OnCreateViewHolder has set the header text's normal typeface, so this light
        /// typeface is the one that remains.
        /// </summary>
        class HeaderViewHolder : RecyclerView.ViewHolder
        {
            public TextView Content { get; set; }
            public HeaderViewHolder(View itemView) : base(itemView)
            {
                Content = itemView.FindViewById<TextView>(Resource.Id.headerviewtextView);
                Content.SetTypeface(AppFont.GetTextLight(itemView.Context), TypefaceStyle.Normal);
            }

        }
        /// <summary>
        /// Web-based flows open SocialWebviewPage with a "SocialType" extra and use the same value
        /// as request code, so OnActivityResult can route the result. Yelp and FourSquare use
        /// SocialDialog, Google Alert uses GoogleAlertDialog, and Instagram opens InstagramPage
        /// without the extra. Any other type, Google reviews included, opens the web page as
        /// eGoogleReviewTypeid.
        /// </summary>
        private void OpenConnection(eSocialType socialType)
        {
            Intent m_ToSocialWebviewPage = new Intent(socialListContext, typeof(SocialWebviewPage));
            switch (socialType)
            {
                case eSocialType.eFBTypeid:
                    m_ToSocialWebviewPage.PutExtra("SocialType", (int)eSocialType.eFBTypeid);
                    socialListContext.StartActivityForResult(m_ToSocialWebviewPage, (int)eSocialType.eFBTypeid);
                    break;
                case eSocialType.eTwitterTypeid:
					m_ToSocialWebviewPage.PutExtra("SocialType", (int)eSocialType.eTwitterTypeid);
					socialListContext.StartActivityForResult(m_ToSocialWebviewPage, (int)eSocialType.eTwitterTypeid);
                    break;
                case eSocialType.eLinkedinTypeid:
					m_ToSocialWebviewPage.PutExtra("SocialType", (int)eSocialType.eLinkedinTypeid);
					socialListContext.StartActivityForResult(m_ToSocialWebviewPage, (int)eSocialType.eLinkedinTypeid);
                    break;
                case eSocialType.eYelpTypeid:
                    SocialDialog YelpDialog = new SocialDialog(socialListContext, socialType);
                    break;
                case eSocialType.eTumblrTypeid:
                    m_ToSocialWebviewPage.PutExtra("SocialType", (int)eSocialType.eTumblrTypeid);
                    socialListContext.StartActivityForResult(m_ToSocialWebviewPage, (int)eSocialType.eTumblrTypeid);
                    break;
                case eSocialType.eFourSquareTypeid:
                    SocialDialog FourSDialog = new SocialDialog(socialListContext, socialType);
                    break;
                case eSocialType.eGoogleAlertTypeid:
                    GoogleAlertDialog googleAlertDialog = new GoogleAlertDialog(socialListContext, socialType);
                    break;
                case eSocialType.eInstagramTypeid:
                    Intent instagramIntent = new Intent(socialListContext, typeof(InstagramPage));
                    socialListContext.StartActivityForResult(instagramIntent, (int)eSocialType.eInstagramTypeid);
                    break;
				case eSocialType.eInstagramOfficial:
					m_ToSocialWebviewPage.PutExtra("SocialType", (int)eSocialType.eInstagramOfficial);
					socialListContext.StartActivityForResult(m_ToSocialWebviewPage, (int)eSocialType.eInstagramOfficial);
					break;
                default:
                    m_ToSocialWebviewPage.PutExtra("SocialType", (int)eSocialType.eGoogleReviewTypeid);
                    socialListContext.StartActivityForResult(m_ToSocialWebviewPage, (int)eSocialType.eGoogleReviewTypeid);
                    break;
            }
        }

        /// <summary>
        /// Finds the saved setting whose SocialMediaTypeID equals the type number as text. It
        /// deletes by network id and then deletes that setting row. Only when both succeed is the
        /// stored count set to the number of settings fetched minus one (three gives two) and the
        /// entry reset to empty texts. If no setting matches, the list is reloaded from the server
        /// instead. A failed delete just closes the loader.
        /// </summary>
        private async void DeleteSocialSetting(eSocialType Socialtype_id)
        {
            socialListContext.DisplayLoader("");
            var socialNetworkCollections = await SocialConnect.GetSocialNetworkSettings();
            var singleSocialNetworkRow = socialNetworkCollections.Find(x => x.SocialMediaTypeID == ((int)Socialtype_id).ToString());
            if (singleSocialNetworkRow != null)
            {
                var Flag = await SocialConnect.DeleteSocialSettingByNetworkid((int)Socialtype_id);
                if (Flag)
                {
                    var Flag2 = await SocialConnect.DeleteSocialSettingsRow(singleSocialNetworkRow.ID);

                    if (Flag2)
                    {
                        Utility.SaveSocialListCount(socialListContext, AppConstant.SOCIAL_LISTCOUNT, socialNetworkCollections.Count - 1);
                        int stackIndex = socialList.FindIndex(x => x.Socialtypeid == Socialtype_id);
                        SocialMenu data = socialList[stackIndex];
                        var userInfoDetails = new SocialMenu(data.Socialtypeid, data.SetTitle, data.ImageName, "", "");
                        socialList.RemoveAt(stackIndex);
                        socialList.Insert(stackIndex, userInfoDetails);

                        NotifyItemChanged(stackIndex + 1);
                    }
                }
                socialListContext.HideLoader();
            }
            else
            {
                socialListContext.HideLoader();
                socialListContext.GetSocialListAsync();
            }

        }
    }
}
