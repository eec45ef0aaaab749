/*
 * Home screen for the selected project. It shows the project's tiles in a RecyclerView built from
 * cached JSON, or an overlay when the project is not published, has no tiles or lacks an
 * authorized plan. OnCreate binds the views, applies fonts and the brand colour from
 * AppDetail.Instance, and wires the click handlers. It then handles a deep-link token and a
 * "request" extra, and chooses between the no-tile overlay and LoadProducts by the project's
 * stage. LoggedInCustomer is the shared state that decides which overlays, buttons and menu access
 * appear. A global layout listener on content_frame and a repeating alarm, relayed as a local
 * ACTION_NOTIFY broadcast, also drive the screen.
 */
using System;
using System.Linq;
using Android.Runtime;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.OS;
using Android.Util;
using ZenvoRo.Shared;
using Android.Graphics;
using Newtonsoft.Json;
using ModernHttpClient;
using Android.Net;
using Android.Support.V7.Widget;
using Java.Util;
using System.Threading.Tasks;
using Android.Views.InputMethods;
using Android.Support.V4.Widget;
using static ZenvoRo.Shared.Customer;
using ZenvoRo.Droid.Adapter;
using ZenvoRo.Droid.Utilities;

namespace ZenvoRo.Droid
{
    [Activity(Label = "ZenvoRo", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Home : MOActivity, ViewTreeObserver.IOnGlobalLayoutListener, View.IOnTouchListener
    {
        #region Fields

        RelativeLayout IntroScreen, Checkout_overlay, noTile_overlay;
        LinearLayout content_frame, TileContainer, left_drawer;
        ImageView TestimonialButton, discoveryButton, menuButton;
        TextView mSignoutText, introtxt, overlaySignoutText, mTileOverlayTitle, mTileOverlayMsg, mHeader, notileContent;
        Button EditScreen, scrollButton, ButtonIntro, EditBizSelection, NonLiveSelectWebsite;
        ScrollView Scrollview;
        public Button Closemenu;

        /// <summary>
        /// Public flag; OnResume resets it to false every time the activity comes back to the
        /// foreground.
        /// </summary>
        public bool tileClicked = false;

        Sidemenu menu;

        /// <summary>
        /// RefreshReceiver sends this action as a local broadcast, so any listener must register
        /// for exactly this string.
        /// </summary>
        public const string ACTION_NOTIFY = "DIRTECTCONNECT.DROID.NOTIFY";
        const int SEARCH_INTENT = 1;

        AdapterMenu mAdapterMenu;
        ListView mDrawerList;
        AlarmManager mAlaramManager;
        PendingIntent mPendingIntent;
        RecyclerView mRecyclerView;
        LinearLayoutManager mLayoutManager;
        DisplayMetrics metrics;
        CardView card;

        public TileListAdapter mAdapter;
        List<string> tileName;
        /// <summary>
        /// Stays null until LoadProducts deserializes the cached tiles; the scrollButton handler
        /// reads its Count.
        /// </summary>
        public List<TileDetail> tileDetails;

        public NavTabWebviewActivity mNavTabview;
        #endregion

        #region private methods

        #region Events and Overrides

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // TAG is assigned before base.OnCreate, so it already holds the Home tag while the
            // base class's OnCreate runs.
            TAG = StringConstant.Home;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_home);

            metrics = Resources.DisplayMetrics;
            mNavTabview = new NavTabWebviewActivity();

            TileContainer = FindViewById<LinearLayout>(Resource.Id.TileContainer);

            IntroScreen = FindViewById<RelativeLayout>(Resource.Id.IntroScreen);
            introtxt = FindViewById<TextView>(Resource.Id.introtxt);
            introtxt.SetTypeface(AppFont.GetTitle(this), Android.Graphics.TypefaceStyle.Bold);
            ButtonIntro = FindViewById<Button>(Resource.Id.ButtonIntro);

            menu = FindViewById<Sidemenu>(Resource.Id.sliding_menu);

            ButtonIntro.SetTypeface( AppFont.GetButton(this), Android.Graphics.TypefaceStyle.Bold);
            mDrawerList = FindViewById<ListView>(Resource.Id.left_drawer_list);
            left_drawer = FindViewById<LinearLayout>(Resource.Id.left_drawer);
            Scrollview = FindViewById<ScrollView>(Resource.Id.mScrollview);

            scrollButton = FindViewById<Button>(Resource.Id.scrollButton);
            EditScreen = FindViewById<Button>(Resource.Id.EditScreen);
            EditScreen.Visibility = Android.Views.ViewStates.Gone;
            mRecyclerView = FindViewById<RecyclerView>(Resource.Id.main_list);
            mLayoutManager = new LinearLayoutManager(this);
            mRecyclerView.SetLayoutManager(mLayoutManager);

            mSignoutText = FindViewById<TextView>(Resource.Id.signout);
            mSignoutText.SetTypeface(AppFont.GetOverlayTitle(this), Android.Graphics.TypefaceStyle.Normal);
            mHeader = FindViewById<TextView>(Resource.Id.header);
            mHeader.SetTypeface(AppFont.GetOverlayTitle(this), Android.Graphics.TypefaceStyle.Bold);
            menuButton = FindViewById<ImageView>(Resource.Id.menuButton);

            Closemenu = FindViewById<Button>(Resource.Id.Closemenu);
            mTileOverlayTitle = FindViewById<TextView>(Resource.Id.mTileOverlayTitle);
            mTileOverlayTitle.SetTypeface(AppFont.GetOverlayTitle(this), Android.Graphics.TypefaceStyle.Bold);
            mTileOverlayMsg = FindViewById<TextView>(Resource.Id.mTileOverlayMsg);
            mTileOverlayMsg.SetTypeface(AppFont.GetText(this),  Android.Graphics.TypefaceStyle.Normal);
            notileContent = FindViewById<TextView>(Resource.Id.notileContent);
            notileContent.SetTypeface(AppFont.GetText(this),  Android.Graphics.TypefaceStyle.Normal);
            Checkout_overlay = FindViewById<RelativeLayout>(Resource.Id.Checkout_overlay);
            noTile_overlay = FindViewById<RelativeLayout>(Resource.Id.noTile_overlay);
            var closeOverlayImg = FindViewById<ImageView>(Resource.Id.checkoutClosebtn);
            // Color.ParseColor throws if HexColor1 is not a parsable colour string; SrcAtop tints
            // only the opaque pixels of the close icon's background.
            closeOverlayImg.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));

            var closeNoTileOverlayImg = FindViewById<ImageView>(Resource.Id.NoTileClosebtn);
            closeNoTileOverlayImg.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));

            mHeader.Text = AppDetail.Instance.Name;
            mTileOverlayMsg.Text = StringConstant.SUCB_MESSAGE;
            SetIstileClicked(true);

            mSignoutText.Click += (o, e) => SignOut();

            // The confirmation popup appears only when the launching intent carries a non-empty
            // "idtoken" extra.
            var idtoken = Intent.GetStringExtra("idtoken");
            if (!string.IsNullOrEmpty(idtoken))
            {
                DeeplinkConfirmationPopup(idtoken);
            }

            menuButton.Enabled = true;
            menuButton.Click += OnClick_MenuButton;
            Closemenu.Click += (o, e) =>
            {
                // Toggles the side menu, so a second tap on Closemenu opens it again.
                menu.AnimatedOpened = !menu.AnimatedOpened;
            };

            EditBizSelection = FindViewById<Button>(Resource.Id.editBizSelection);
            EditBizSelection.SetTypeface(AppFont.GetButton(this), Android.Graphics.TypefaceStyle.Bold);
            EditBizSelection.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);

            NonLiveSelectWebsite = FindViewById<Button>(Resource.Id.nonLiveSelectWebsite);
            NonLiveSelectWebsite.SetTypeface( AppFont.GetButton(this), Android.Graphics.TypefaceStyle.Bold);

            overlaySignoutText = FindViewById<TextView>(Resource.Id.overlaySignout);
            overlaySignoutText.SetTypeface( AppFont.GetTitle(this), Android.Graphics.TypefaceStyle.Bold);
            overlaySignoutText.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            overlaySignoutText.Click += (o, e) => SignOut();

            EditBizSelection.Click += (o, e) => SelectWebsite();

            // OnNewIntent handles the same "request" extra, so the thank-you alert appears whether
            // this instance is newly created or reused.
            if (Intent != null && Intent.GetBooleanExtra("request", false))
            {
                Alertpopup("Thank you!", "Your request(s) have been submitted.");
            }

            scrollButton.Click += (a, c) =>
                {
                    // Scrolls to the last tile; with 5 tiles this targets index 4.
                    mLayoutManager.ScrollToPosition(tileDetails.Count - 1);
                };
            EditScreen.Click += (a, c) =>
                {
                    EditScreen.Visibility = Android.Views.ViewStates.Gone;
                    HideSoftKeyboard();
                };

            mAdapterMenu = new AdapterMenu(this, menu);
            mDrawerList.Adapter = mAdapterMenu;

            content_frame = FindViewById<LinearLayout>(Resource.Id.content_frame);
            // After registration, OnGlobalLayout runs on every layout pass of content_frame's view
            // tree.
            content_frame.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            // These handlers are empty, but adding a click listener makes each view clickable, so
            // taps on it are consumed and do not reach views underneath.
            content_frame.Click += (a, c) =>
                {
                };
            IntroScreen.Click += (a, c) =>
            {
            };
            Checkout_overlay.Click += (a, c) =>
            {
            };

            var AppVersion = FindViewById<TextView>(Resource.Id.mAppVersion);
            // The default English label is kept when Language.app_version is empty. Otherwise the
            // localized word replaces it; "Build" gives "Build: v " followed by VersionName.
            AppVersion.Text = string.Format("App Version: v {0}", PackageManager.GetPackageInfo(PackageName, 0).VersionName);
            if (!string.IsNullOrEmpty(Language.app_version))
            {
                AppVersion.Text = string.Format(Language.app_version + ": v {0}", PackageManager.GetPackageInfo(PackageName, 0).VersionName);
            }
            
            StatusBarHeight();

            // Any stage other than published shows the no-tile overlay instead of loading tiles.
            if (LoggedInCustomer.SelectedProject.Status.StageID != (int)MOApiUrls.ePLItemValue.ePublished)
                NoTilePopupScreenVisible();
            else
                LoadProducts();
        }

        /// <summary>
        /// Disables the menu button and shows the no-tile overlay. Two-character "\n" sequences in
        /// the localized text become real line breaks, then {0} and {1} are filled with the phone
        /// and email constants. The project-switch button shows only when the customer has more
        /// than one project.
        /// </summary>
        void NoTilePopupScreenVisible()
        {
            menuButton.Enabled = false;
            noTile_overlay.Visibility = ViewStates.Visible;
            var message = Language.no_tile_message.Replace("\\n", "\n");
            notileContent.Text = string.Format(message, StringConstant.PHONE, StringConstant.EMAIL);
            EditBizSelection.Visibility = ViewStates.Gone;
            if (LoggedInCustomer.projects.Count > 1)
            {
                EditBizSelection.Visibility = ViewStates.Visible;
                EditBizSelection.Text = Language.manage_projects;
            }

            notileContent.SetLinkTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
        }

        /// <summary>
        /// Same overlay as NoTilePopupScreenVisible, but with the fixed admin-access message and no
        /// placeholder formatting.
        /// </summary>
        void AdminNotAllowedToAccessTiles()
        {
            menuButton.Enabled = false;
            noTile_overlay.Visibility = ViewStates.Visible;
            notileContent.Text = Language.admin_not_given_access_message;
            EditBizSelection.Visibility = ViewStates.Gone;
            if (LoggedInCustomer.projects.Count > 1)
            {
                EditBizSelection.Visibility = ViewStates.Visible;
                EditBizSelection.Text = Language.manage_projects;
            }
            notileContent.SetLinkTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
        }

        /// <summary>
        /// Each sign-out label changes only when the new text is non-empty; otherwise the current
        /// text stays.
        /// </summary>
        protected override void UpdateLanguage(LocalizationData lang)
        {
            if (!string.IsNullOrEmpty(lang.sign_out))
                mSignoutText.Text = lang.sign_out;

            if (!string.IsNullOrEmpty(lang.sign_out))
                overlaySignoutText.Text = lang.sign_out;
        }
          
        /// <summary>
        /// Reads the tile list saved under KEY_DYNAMIC_TILES_COPY. A non-empty list marks the home
        /// page as loaded and attaches the adapter. It also attaches a scroll listener that
        /// receives scrollButton. An empty list shows the admin-access overlay instead.
        /// </summary>
        async void LoadProducts()
        {
            var SaveTileData = Utility.GetUserDetails(this, AppConstant.KEY_DYNAMIC_TILES_COPY);
            tileDetails = JsonConvert.DeserializeObject<List<TileDetail>>(SaveTileData);
            if (tileDetails.Count() > 0)
            {
                SetIsHomePageLoaded(true);
                mAdapter = new TileListAdapter(this, mRecyclerView, tileDetails);
                mRecyclerView.SetAdapter(mAdapter);
                
                var onScrollListener = new RecyclerViewOnScrollListener(mLayoutManager, scrollButton);
                mRecyclerView.AddOnScrollListener(onScrollListener);
            }
            else
            {
                AdminNotAllowedToAccessTiles();
            }
        }

        /// <summary>
        /// Hides the intro, checkout overlay and switch button first, so only the branch that
        /// follows can show them again. Legacy plans go through the published check; other plans go
        /// through the subscription check. It then schedules the refresh alarm and loads the tiles.
        /// </summary>
        void CheckProjectIsV1()
        {
            IntroScreen.Visibility = ViewStates.Gone;
            Checkout_overlay.Visibility = ViewStates.Gone;
            EditBizSelection.Visibility = ViewStates.Gone;

            if (LoggedInCustomer.SelectedProject.IsPlanTypeLegacy()) 
            {
                CheckProjectIsLive();
            }
            else
            {
                UpdateProjectInfo();
            }

            Calendar calendar = Calendar.GetInstance(Java.Util.Locale.Default);
            Intent myIntent = new Intent(this, typeof(RefreshReceiver));
            mPendingIntent = PendingIntent.GetBroadcast(this, 0, myIntent, 0);
            mAlaramManager = (AlarmManager)GetSystemService(Context.AlarmService);
            // Fires first at the current time and then every 1000 * 60 = 60000 ms, one minute,
            // waking the device if needed.
            mAlaramManager.SetRepeating(AlarmType.RtcWakeup, calendar.TimeInMillis, 1000 * 60, mPendingIntent);

            LoadProducts();
        }

        /// <summary>
        /// When IsPublish is not 1, it shows the intro screen and disables the side menu;
        /// NonLiveSelectWebsite is visible only with more than one project. A published project
        /// re-enables the menu and hides the intro.
        /// </summary>
        void CheckProjectIsLive()
        {
            if (LoggedInCustomer.SelectedProject.IsPublish != 1)
            {
                NonLiveSelectWebsite.Visibility = ViewStates.Gone;
                if (LoggedInCustomer.projects.Count > 1)
                {
                    NonLiveSelectWebsite.Visibility = ViewStates.Visible;
                }
                IntroScreen.Visibility = ViewStates.Visible;
                menu.IsDisabled = true;
            }
            else
            {
                menu.IsDisabled = false;
                IntroScreen.Visibility = ViewStates.Gone;
            }
        }

        public int GetAddonImage(string type)
        {
            string name = "@drawable/" + type;
            return Resources.GetIdentifier(name, null, PackageName);
        }

        protected override void OnStop()
        {
            base.OnStop();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// Hides the soft keyboard if a view has focus, then waits 100 ms before toggling the menu.
        /// Afterwards it logs a Setting event with the customer's email, ClientID and app name.
        /// </summary>
        protected async void OnClick_MenuButton(object sender, EventArgs args)
        {
            if (CurrentFocus != null)
            {
                InputMethodManager keyboard = (InputMethodManager)GetSystemService(Context.InputMethodService);
                keyboard.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            }

            await Task.Delay(100);
            menu.AnimatedOpened = !menu.AnimatedOpened;

            string eventsName = StringConstant.Setting;
            Dictionary<string, string> post = new Dictionary<string, string>();
            post.Add("email", LoggedInCustomer.Email);
            post.Add("ClientID", AppDetail.Instance.ClientID.ToString());
            post.Add("AppName", AppDetail.Instance.Name);
            LogUserEvent(eventsName, post);
        }

        /// <summary>
        /// Handles intents delivered to an existing instance, where OnCreate does not run again.
        /// </summary>
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            if (intent.GetBooleanExtra("request", false))
            {
                Alertpopup("Thank you!", "Your request(s) have been submitted.");
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            RemoveSelectedSiteId();
            // Clears the flag each time the screen resumes.
            tileClicked = false;
        }

        /// <summary>
        /// With at least one project, both the instant and the animated open state are forced
        /// closed, so the menu never starts open.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();
            Log.Debug("Home", "Onstart() called");
            if (LoggedInCustomer.projects.Count != 0)
            {
                menu.Opened = false;
                menu.AnimatedOpened = false;
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Runs only when the device reports a navigation bar or the SDK level is 19 or lower. It
        /// picks a status-bar height constant by screen density; any density other than low, medium
        /// or high falls back to the medium value. Every exception is swallowed.
        /// </summary>
        void StatusBarHeight()
        {
            try
            {
                if (HasNavBar() || (int)Build.VERSION.SdkInt <= 19)
                {
                    int mStatusBarHeight = 0;

                    //Getting status bar height
                    var currentDensity = (Resources.DisplayMetrics.DensityDpi);
                    switch (currentDensity)
                    {
                        case Android.Util.DisplayMetricsDensity.Medium:
                            mStatusBarHeight = ImageHandler.MEDIUM_DPI_STATUS_BAR_HEIGHT;
                            break;

                        case Android.Util.DisplayMetricsDensity.Low:
                            mStatusBarHeight = ImageHandler.LOW_DPI_STATUS_BAR_HEIGHT;
                            break;

                        case Android.Util.DisplayMetricsDensity.High:
                            mStatusBarHeight = ImageHandler.HIGH_DPI_STATUS_BAR_HEIGHT;
                            break;

                        default:
                            mStatusBarHeight = ImageHandler.MEDIUM_DPI_STATUS_BAR_HEIGHT;
                            break;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the framework's config_showNavigationBar boolean. An id of 0 means the resource
        /// was not found, and the method returns false.
        /// </summary>
        public bool HasNavBar()
        {
            int id = Resources.GetIdentifier("config_showNavigationBar", "bool", "android");
            return id > 0 && Resources.GetBoolean(id);
        }

        private void PressIntroButton()
        {
        }

        /// <summary>
        /// Not exported, so only broadcasts from this app reach it. Each alarm tick becomes a local
        /// ACTION_NOTIFY broadcast with live_refresh set to true, delivered only to receivers
        /// registered through LocalBroadcastManager.
        /// </summary>
        [BroadcastReceiver(Enabled = true, Exported = false)]
        public class RefreshReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                Intent i = new Intent(ACTION_NOTIFY);

                i.PutExtra("live_refresh", true);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(i);
            }
        }

        public override void OnBackPressed()
        {
            // FinishAffinity also finishes the activities below this one in the task that share
            // its affinity, so Back leaves the app instead of returning to earlier screens.
            FinishAffinity();
            base.OnBackPressed();
        }

        /// <summary>
        /// When the animation it is attached to ends, it opens GetAccess with accessType in the
        /// "GetAccess" extra; the start and repeat callbacks do nothing.
        /// </summary>
        private class AnimationListener : Java.Lang.Object, Animation.IAnimationListener
        {
            private Home home;
            private string accessType;

            public AnimationListener(Home home, string accessType)
            {
                this.home = home;
                this.accessType = accessType;
            }

            public void  Dispose()
            {
                
            }

            public void OnAnimationEnd(Android.Views.Animations.Animation animation)
            {
                Intent intent = new Intent(home, typeof(GetAccess));
                intent.PutExtra("GetAccess", accessType);
                home.StartActivity(intent);
            }

            public void OnAnimationRepeat(Android.Views.Animations.Animation animation)
            {
                
            }

            public void OnAnimationStart(Android.Views.Animations.Animation animation)
            {
                
            }
        }

        /// <summary>
        /// Starts at 0, so the first layout pass only records the height.
        /// </summary>
        int mPreviousHeight;

        /// <summary>
        /// Compares content_frame's height with the previous pass. With 900 then 1200, the frame
        /// grew, so EditScreen is hidden and the keyboard closed. With 1200 then 1200 nothing
        /// happens, and a shrink is only recorded. The new height is stored every time.
        /// </summary>
        public void OnGlobalLayout()
        {
            int newHeight = content_frame.Height;

            if (mPreviousHeight != 0 && mPreviousHeight <= newHeight)
            {
                if (mPreviousHeight < newHeight)
                {
                    EditScreen.Visibility = Android.Views.ViewStates.Gone;
                    HideSoftKeyboard();
                }
            }

            mPreviousHeight = newHeight;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            // Returning true consumes every touch event on any view this is set on.
            return true;
        }

        #endregion

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // After a successful site change, it refreshes the menu list, clears TileContainer and
            // scrolls the ScrollView back to the top.
            if (resultCode == Result.Ok && requestCode == AppConstant.CHANGE_SITE)
            {
                mAdapterMenu.NotifyDataSetChanged();
                TileContainer.RemoveAllViews();
                Scrollview.ScrollTo(0, 0);
            }
        }

        /// <summary>
        /// An authorized unlimited plan or an authorized DIY plan hides the checkout overlay and
        /// enables the menu. Any other case shows the overlay and disables the menu. The switch
        /// button is set Invisible, keeping its layout space, and is shown only with more than one
        /// project. With no projects at all, the overlay shows without a switch button.
        /// </summary>
        void UpdateProjectInfo()
        {
            if (LoggedInCustomer.projects.Count > 0)
            {
                Project project = LoggedInCustomer.SelectedProject;
                // Check if unlimited authorize
               if (project.IsPlanTypeUnlimited() && project.IsUnlimtedPlanTypeAuthorized())
                {
                    Checkout_overlay.Visibility = Android.Views.ViewStates.Gone;
                    menu.IsDisabled = false;
                }
                else if (project.IsDIYUser() && project.IsPlanAuthorized(eSubscriptionPlanType.eDIYPlan))
                {
                    //DIYPlan Authorized
                    Checkout_overlay.Visibility = Android.Views.ViewStates.Gone;
                    menu.IsDisabled = false;
                }
                else
                {
                    Checkout_overlay.Visibility = Android.Views.ViewStates.Visible;
                    EditBizSelection.Visibility = ViewStates.Invisible;
                    menu.IsDisabled = true;
                    if (LoggedInCustomer.projects.Count > 1)
                        EditBizSelection.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                Checkout_overlay.Visibility = Android.Views.ViewStates.Visible;
                EditBizSelection.Visibility = ViewStates.Invisible;
                menu.IsDisabled = true;
            }
        }
        #endregion
    }
}
