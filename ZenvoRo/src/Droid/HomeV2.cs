/*
 * Runs the portrait home screen: it binds the layout's views, tints icons and buttons with the
 * app's brand colour, and then either shows a no-tile overlay or fills a RecyclerView with tiles.
 * The tiles come from a JSON list saved in user preferences, which is turned into NavTab rows and
 * handed to TileListAdapterV2. The adapter reads the activity's public tileDetails list when a
 * locked tile is tapped. Unlocked taps open a web view (passing the plan type through a static
 * field), the social list, or an external URL. A side menu is opened and closed from two buttons,
 * and a nested receiver turns alarm ticks into a local refresh broadcast.
 */
using System;
using Android.App;
using Android.Content.PM;
using System.Collections.Generic;
using Android.Net.Http;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using System.Threading.Tasks;
using Java.Util;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Net;
using System.Net.Http;
using System.Linq;
using Android.Widget;
using Newtonsoft.Json;
using Android.Util;
using FFImageLoading;
using Android.Support.V7.Widget;
using Android.Support.V4.Content;
using ZenvoRo.Shared;
using Android.Support.V4.App;
using ZenvoRo.Droid.Adapter;
using ZenvoRo.Droid.Utilities;

namespace ZenvoRo.Droid
{    
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeV2 : MOActivity, ViewTreeObserver.IOnGlobalLayoutListener, View.IOnTouchListener
    {
        RelativeLayout IntroScreen;
        RelativeLayout Checkout_overlay, imageLayout, noTile_overlay;
        LinearLayout
        content_frame,
        left_drawer;
        ImageView TestimonialButton, discoveryButton, menuButton;
        TextView
        mSignoutText, introtxt, overlaySignoutText,
        mTileOverlayTitle, mTileOverlayMsg,
        mHeader, notileContent;
        Button ButtonIntro, EditBizSelection, NonLiveSelectWebsite;
        public Button Closemenu;
        /// <summary>
        /// Reset to false in every OnResume, so it only covers the time since the screen last came
        /// to the front.
        /// </summary>
        public bool tileClicked = false;
        Sidemenu menu;

        /// <summary>
        /// Action string that RefreshReceiver puts on its local broadcast, together with a
        /// "live_refresh" extra set to true.
        /// </summary>
        public const string ACTION_NOTIFY = "DIRTECTCONNECT.DROID.NOTIFY";

        const int SEARCH_INTENT = 1;

        AdapterMenu mAdapterMenu;
        ListView mDrawerList;
        AlarmManager mAlaramManager;
        PendingIntent mPendingIntent;
        DisplayMetrics metrics;
        global::Android.Support.V7.Widget.CardView card;
        private List<string> tileName;
        RecyclerView mRecyclerView;
        RecyclerView.LayoutManager mLayoutManager;
        /// <summary>
        /// Stays null until LoadProducts deserializes the saved tiles. It is public so the adapter
        /// can look up the full details of a locked tile, which a NavTab row does not carry.
        /// </summary>
        public List<TileDetail> tileDetails = null;
        

        public TileListAdapterV2 mAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.Home;

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.HomeV2);
            metrics = Resources.DisplayMetrics;
            mRecyclerView = FindViewById<RecyclerView>(Resource.Id.recyclerView);
            mLayoutManager = new LinearLayoutManager(this);
            mRecyclerView.SetLayoutManager(mLayoutManager);


            IntroScreen = FindViewById<RelativeLayout>(Resource.Id.introlayout);
            introtxt = FindViewById<TextView>(Resource.Id.introtext);
            introtxt.SetTypeface(AppFont.GetTitle(this), TypefaceStyle.Bold);

            ButtonIntro = FindViewById<Button>(Resource.Id.buttonintro);
            menu = FindViewById<Sidemenu>(Resource.Id.menu);

            ButtonIntro.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            mDrawerList = FindViewById<ListView>(Resource.Id.list);
            left_drawer = FindViewById<LinearLayout>(Resource.Id.left_drawer);

            mSignoutText = FindViewById<TextView>(Resource.Id.signoutText);
            mSignoutText.SetTypeface(AppFont.GetOverlayTitle(this), TypefaceStyle.Normal);

            mHeader = FindViewById<TextView>(Resource.Id.header);
            mHeader.SetTypeface(AppFont.GetOverlayTitle(this), TypefaceStyle.Bold);

            notileContent = FindViewById<TextView>(Resource.Id.no_tile_content);
            notileContent.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);


            menuButton = FindViewById<ImageView>(Resource.Id.menu_button);
            Closemenu = FindViewById<Button>(Resource.Id.menu_close_button);

            mTileOverlayTitle = FindViewById<TextView>(Resource.Id.Tile_overlay_title);
            mTileOverlayTitle.SetTypeface(AppFont.GetOverlayTitle(this), TypefaceStyle.Bold);

            mTileOverlayMsg = FindViewById<TextView>(Resource.Id.Tile_overlay_message);
            mTileOverlayMsg.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            

            Checkout_overlay = FindViewById<RelativeLayout>(Resource.Id.checkout_overlay);
            noTile_overlay = FindViewById<RelativeLayout>(Resource.Id.no_tile_overlay);

            ImageView IntroLogo = FindViewById<ImageView>(Resource.Id.introimageview);
            EditBizSelection = FindViewById<Button>(Resource.Id.OpenEditBizOverlaySP);
            EditBizSelection.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            // SrcOver draws the brand colour over the button background, while the logo and header
            // image below use SrcAtop, which keeps the drawable's shape.
            EditBizSelection.Background.SetColorFilter(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            ImageView NoTileImage = FindViewById<ImageView>(Resource.Id.header_image);
            ImageView SideMenuHeaderImage = FindViewById<ImageView>(Resource.Id.menu_header_image);
            ImageView logo = FindViewById<ImageView>(Resource.Id.logo);
            ImageService.Instance.LoadUrl(SQLiteDB.GetLogoUrl()).Into(logo);
            ImageService.Instance.LoadUrl(SQLiteDB.GetLogoUrl()).Into(SideMenuHeaderImage);

            SetIstileClicked(true);

            IntroLogo.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));
            NoTileImage.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));

            mHeader.Text = Language.your_mobile_digital_ecosystem;

            // The header image is shown only on screens taller than 2200 pixels; for example, a
            // 2340-pixel display shows it and a 1920-pixel display hides it.
            if (metrics.HeightPixels > 2200)
            {
                NoTileImage.Visibility = ViewStates.Visible;
            }
            else
            {
                NoTileImage.Visibility = ViewStates.Gone;
            }

            mSignoutText.Click += delegate { SignOut(); };

            EditBizSelection.Click += delegate { SelectWebsite(); };

            menuButton.Click += OnClick_MenuButton;
            // The close button flips the same AnimatedOpened flag as the menu button, so either
            // control can open or close the menu.
            Closemenu.Click += delegate {
                menu.AnimatedOpened = !menu.AnimatedOpened;
            };

            EditBizSelection = FindViewById<Button>(Resource.Id.OpenEditBizOverlaySP);
            EditBizSelection.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            NonLiveSelectWebsite = FindViewById<Button>(Resource.Id.NonLiveSelectWebsiteaddon);
            NonLiveSelectWebsite.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            overlaySignoutText = FindViewById<TextView>(Resource.Id.overlay_signout_txt);
            overlaySignoutText.SetTypeface(AppFont.GetTitle(this), TypefaceStyle.Normal);
            overlaySignoutText.Click += delegate { SignOut(); };

            SetIsHomePageLoaded(true);

            



            // A "request" extra set to true, from the launching intent, brings up the thank-you
            // alert. OnNewIntent handles the same extra when this activity is reused instead of
            // recreated.
            if (Intent != null  && Intent.GetBooleanExtra("request", false) == true)
            {
                Alertpopup("Thank you!", "Your request(s) have been submitted.", null);
            }


            mAdapterMenu = new AdapterMenu(this, menu);
            mDrawerList.Adapter = mAdapterMenu;

            content_frame = FindViewById<LinearLayout>(Resource.Id.content_frame);
            // From here on, every layout pass of content_frame calls OnGlobalLayout, which uses
            // height changes to tell when the keyboard has gone away.
            content_frame.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            // Attaching even an empty click handler makes these views clickable, so they consume
            // taps and stop them from reaching the views beneath the overlays.
            content_frame.Click += delegate { };
            IntroScreen.Click += delegate { };
            Checkout_overlay.Click += delegate { };
            TextView appversion = FindViewById<TextView>(Resource.Id.app_version_label);
            // The English "App Version" prefix is the fallback; the next check swaps in the
            // localized label whenever Language.app_version is non-empty.
            appversion.Text = string.Format("App Version: v {0}", PackageManager.GetPackageInfo(PackageName, 0).VersionName);
            if(!string.IsNullOrEmpty(Language.app_version)) {
                appversion.Text = string.Format(Language.app_version + ": v {0}", PackageManager.GetPackageInfo(PackageName, 0).VersionName);
            }
           

            StatusBarHeight();


            // Any project whose stage is not the published stage gets the no-tile overlay, and in
            // that case LoadProducts is never called from OnCreate.
            if (Customer.LoggedInCustomer.SelectedProject.Status.StageID != (int)MOApiUrls.ePLItemValue.ePublished)
            {
                NoTilePopupScreenVisible();
            }
            else
            {
                LoadProducts();
            }


            
        }


        /// <summary>
        /// Disables the menu button and covers the screen with the no-tile overlay. The message
        /// template has its literal backslash-n pairs turned into real line breaks, and {0} and {1}
        /// are then filled with the phone number and email constants.
        /// </summary>
        void NoTilePopupScreenVisible()
        {
            
            menuButton.Enabled = false;
            noTile_overlay.Visibility = ViewStates.Visible;
            string _str_notile = Language.no_tile_message.Replace("\\n","\n");
            notileContent.Text = string.Format(_str_notile, StringConstant.PHONE, StringConstant.EMAIL);

            EditBizSelection.Visibility = ViewStates.Gone;
            // Switching projects only makes sense with more than one, so the manage-projects
            // button stays hidden for a customer with exactly one project.
            if (Customer.LoggedInCustomer.projects.Count > 1)
            {
                EditBizSelection.Visibility = ViewStates.Visible;
                EditBizSelection.Text = Language.manage_projects;
            }

            
            notileContent.SetLinkTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));


        }

        /// <summary>
        /// Uses the same overlay as NoTilePopupScreenVisible but shows the admin-access message as
        /// plain text, without placeholders. LoadProducts calls it when the saved tile list is
        /// empty.
        /// </summary>
        void AdminNotAllowedToAccessTiles()
        {
            
            menuButton.Enabled = false;
            noTile_overlay.Visibility = ViewStates.Visible;
            notileContent.Text = Language.admin_not_given_access_message;

            EditBizSelection.Visibility = ViewStates.Gone;
            if (Customer.LoggedInCustomer.projects.Count > 1)
            {
                EditBizSelection.Visibility = ViewStates.Visible;
                EditBizSelection.Text = Language.manage_projects;
            }


            notileContent.SetLinkTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));


        }

        /// <summary>
        /// Applies the localized sign-out label to both the side-menu and the overlay sign-out
        /// texts. A null language object or an empty label leaves the current text as it is.
        /// </summary>
        protected override void UpdateLanguage(LocalizationData lang)
        {
            if (lang != null)
            {
                if (!string.IsNullOrEmpty(lang.sign_out))
                {
                    mSignoutText.Text = lang.sign_out;
                }

                if (!string.IsNullOrEmpty(lang.sign_out))
                {
                    overlaySignoutText.Text = lang.sign_out;
                }
            }

        }

        /// <summary>
        /// Tiles are read from the locally saved preference copy, not fetched, so the list reflects
        /// what was stored earlier. A non-empty list replaces the RecyclerView adapter with a new
        /// one built from the derived NavTab rows.
        /// </summary>
        private async void LoadProducts()
        {

            string savedpreference = Utility.GetUserDetails(this, AppConstant.KEY_DYNAMIC_TILES_COPY);
            this.tileDetails = JsonConvert.DeserializeObject<List<TileDetail>>(savedpreference);

            if (this.tileDetails.Count() > 0)
            {
                
                List<NavTab> projNavTab = Project.GetNavTabList(tileDetails);

                mAdapter = new TileListAdapterV2(this, mRecyclerView, projNavTab);
                mRecyclerView.SetAdapter(mAdapter);
            }
            else {
                
                AdminNotAllowedToAccessTiles();
            }



        }

        /// <summary>
        /// Hides the intro screen, checkout overlay and project button, then lets the plan type
        /// decide what to show again. Legacy plans go through the live-site check, and all other
        /// plans go through the subscription check. It then schedules a repeating wake-up alarm
        /// that starts now and fires every 1000 * 60 = 60000 ms, and finally loads the tiles.
        /// </summary>
        void CheckProjectIsV1()
        {

            IntroScreen.Visibility = ViewStates.Gone;
            Checkout_overlay.Visibility = ViewStates.Gone;


            EditBizSelection.Visibility = ViewStates.Gone;

            if (Customer.LoggedInCustomer.SelectedProject.IsPlanTypeLegacy())
            {
                CheckProjectIsLive();
                
            }
            else
            {
                UpdateProjectInfo();
            }


            Intent intent = new Intent(this, typeof(RefreshReceiver));
            // Request code 0 and flags 0 tie this PendingIntent to RefreshReceiver, so each alarm
            // tick reaches OnReceive below.
            mPendingIntent = PendingIntent.GetBroadcast(this, 0, intent, 0);
            mAlaramManager = (AlarmManager)GetSystemService(Context.AlarmService);
            mAlaramManager.SetRepeating(AlarmType.RtcWakeup, Calendar.GetInstance(Java.Util.Locale.Default).TimeInMillis, 1000 * 60, mPendingIntent);

            LoadProducts();
        }


        /// <summary>
        /// For a project that is not published, the intro screen covers the home screen and the
        /// side menu is disabled. The select-website button appears only when there are other
        /// projects to pick. A published project hides the intro screen and enables the menu.
        /// </summary>
        void CheckProjectIsLive()
        {
            if (Customer.LoggedInCustomer.SelectedProject.IsPublish != 1)
            {
                NonLiveSelectWebsite.Visibility = ViewStates.Gone;
                if (Customer.LoggedInCustomer.projects.Count > 1)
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
            var name = "@drawable/" + type;
            return Resources.GetIdentifier(name, null, PackageName);
        }
        protected override void OnStop()
        {
            base.OnStop();
            
        }

        /// <summary>
        /// Closes the soft keyboard first if any view has focus. The 100 ms delay lets it go away
        /// before the menu animates, and the settings event is then logged with the customer email,
        /// client ID and app name.
        /// </summary>
        protected async void OnClick_MenuButton(object sender, EventArgs args)
        {
            if (CurrentFocus != null)
            {
                InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);
                imm.HideSoftInputFromWindow(CurrentFocus.WindowToken, 0);
            }

            await System.Threading.Tasks.Task.Delay(100);

            menu.AnimatedOpened = !menu.AnimatedOpened;

            string eventName = StringConstant.Setting;
            var eventData = new Dictionary<string, string>() {
                { "email", Customer.LoggedInCustomer.Email },
                { "ClientID", AppDetail.Instance.ClientID.ToString() },
                { "AppName", AppDetail.Instance.Name }
            };
            LogUserEvent(eventName, eventData);
           

        }


        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            if (intent.GetBooleanExtra("request", false) == true)
            {
                Alertpopup("Thank you!", "Your request(s) have been submitted.", null);
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
        }

        protected override void OnResume()
        {

            base.OnResume();
            // Each time the screen resumes, the stored selected site ID is cleared and the
            // tile-click flag is reset.
            RemoveSelectedSiteId();
            tileClicked = false;
        }

        protected override void OnStart()
        {
            base.OnStart();

            Log.Debug("Home", "Onstart() called");


            // A customer with at least one project always sees the side menu closed when the
            // activity starts. Both the plain and the animated open states are cleared.
            if (Customer.LoggedInCustomer.projects.Count != 0)
            {
                menu.Opened = false;
                menu.AnimatedOpened = false;
            }

        }

        /// <summary>
        /// Picks a status bar height constant from the screen density bucket, with any unlisted
        /// density using the medium value. This happens only when a navigation bar is present or
        /// the SDK level is 19 or lower, and any exception is swallowed.
        /// </summary>
        void StatusBarHeight()
        {
            try
            {
                if (HasNavBar() || (int)Build.VERSION.SdkInt <= 19)
                {
                    int statusBarHeight = 0;
                    switch (Resources.DisplayMetrics.DensityDpi)
                    {
                        case DisplayMetricsDensity.High:
                            statusBarHeight = ImageHandler.HIGH_DPI_STATUS_BAR_HEIGHT;
                            break;
                        case DisplayMetricsDensity.Medium:
                            statusBarHeight = ImageHandler.MEDIUM_DPI_STATUS_BAR_HEIGHT;
                            break;
                        case DisplayMetricsDensity.Low:
                            statusBarHeight = ImageHandler.LOW_DPI_STATUS_BAR_HEIGHT;
                            break;
                        default:
                            statusBarHeight = ImageHandler.MEDIUM_DPI_STATUS_BAR_HEIGHT;
                            break;
                    
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Reads the framework's config_showNavigationBar boolean resource. GetIdentifier returns 0
        /// when the resource does not exist, and in that case the method returns false without
        /// reading it.
        /// </summary>
        public bool HasNavBar()
        {
            int id = Resources.GetIdentifier("config_showNavigationBar", "bool", "android");
            return id > 0 && Resources.GetBoolean(id);
        }

        void PressIntroButton()
        {
            
        }

        public override void OnBackPressed()
        {
            // FinishAffinity closes this activity and the ones below it in the task that share its
            // affinity, so Back leaves the app instead of going to an earlier screen.
            FinishAffinity();
            base.OnBackPressed();
        }
        /// <summary>
        /// Holds the content height from the last layout pass and starts at 0, so the first pass
        /// only records a height.
        /// </summary>
        int mPreviousHeight;
        /// <summary>
        /// Hides the keyboard when content_frame grows compared with the previous non-zero height.
        /// For example, going from 1200 to 1800 pixels calls HideSoftKeyboard, but going from 1800
        /// to 1200, or staying the same, does not.
        /// </summary>
        public void OnGlobalLayout()
        {

            int height = content_frame.Height;
            if (mPreviousHeight != 0 && (mPreviousHeight <= height) && mPreviousHeight < height)
            {
                HideSoftKeyboard();
            }
            this.mPreviousHeight = height;
        }

        /// <summary>
        /// Returning true marks every touch as handled, so a view using this listener passes no
        /// touch on to its own handling.
        /// </summary>
        public bool OnTouch(View v, MotionEvent e)
        {
            return true;
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only a successful return from the change-site screen refreshes the side-menu list;
            // other results leave it as it was.
            if (resultCode == Result.Ok && requestCode == AppConstant.CHANGE_SITE)
            {
                mAdapterMenu.NotifyDataSetChanged();
            }
        }


        /// <summary>
        /// Hides the checkout overlay and enables the menu when the project is on an authorized
        /// unlimited plan or an authorized DIY plan. Any other project, or a customer with no
        /// projects, gets the checkout overlay and a disabled menu. The project button becomes
        /// visible only when more than one project exists.
        /// </summary>
        void UpdateProjectInfo()
        {
            if (Customer.LoggedInCustomer.projects.Count > 0)
            {
                Project Proj = Customer.LoggedInCustomer.SelectedProject;

                if (Proj.IsPlanTypeUnlimited() && Proj.IsUnlimtedPlanTypeAuthorized())
                {
                    Checkout_overlay.Visibility = ViewStates.Gone;
                    menu.IsDisabled = false;
                }
                else if (Proj.IsDIYUser() && Proj.IsPlanAuthorized(eSubscriptionPlanType.eDIYPlan))
                {
                    Checkout_overlay.Visibility = ViewStates.Gone;
                    menu.IsDisabled = false;
                }
                else
                {
                    Checkout_overlay.Visibility = ViewStates.Visible;
                    EditBizSelection.Visibility = ViewStates.Invisible;
                    menu.IsDisabled = true;

                    if (Customer.LoggedInCustomer.projects.Count > 1)
                    {
                        EditBizSelection.Visibility = ViewStates.Visible;
                    }
                }
            }
            else
            {
                Checkout_overlay.Visibility = ViewStates.Visible;
                EditBizSelection.Visibility = ViewStates.Invisible;
                menu.IsDisabled = true;
            }
        }

        /// <summary>
        /// Not exported, so only broadcasts from inside this app, such as the alarm in
        /// CheckProjectIsV1, reach it. Each tick is forwarded as a local broadcast that only
        /// receivers in this process can see.
        /// </summary>
        [BroadcastReceiver(Enabled = true, Exported = false)]
        public class RefreshReceiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                Intent newIntent = new Intent(HomeV2.ACTION_NOTIFY);
                newIntent.PutExtra("live_refresh", true);
                LocalBroadcastManager.GetInstance(context).SendBroadcast(newIntent);
            }


        }


        /// <summary>
        /// Stores the activity and an access type, but every animation callback is empty, so
        /// attaching it changes nothing when an animation runs.
        /// </summary>
        class AnimationListener : Java.Lang.Object, Android.Views.Animations.Animation.IAnimationListener
        {
            private HomeV2 home;
            private string accessType;
            public AnimationListener(HomeV2 home, string accessType)
            {
                this.home = home;
                this.accessType = accessType;
            }

            public void Dispose()
            {
                
            }

            public void OnAnimationEnd(Android.Views.Animations.Animation animation)
            {
                
            }

            public void OnAnimationRepeat(Android.Views.Animations.Animation animation)
            {
                
            }

            public void OnAnimationStart(Android.Views.Animations.Animation animation)
            {
                
            }
        }


    }

    
    
    /// <summary>
    /// Shows one row per NavTab, using the projectrowV2 layout for every position. Each row's name,
    /// icon, brand tint and locked marker come from the NavTab at that position. A shared click
    /// handler sends the user to the locked popup or to the feature screen for that tab.
    /// </summary>
    public class TileListAdapterV2 : RecyclerView.Adapter
    {
        private static int TYPE_HEADER = 0;
        private static int TYPE_ITEM = 1;

        private HomeV2 mContext;
        private LoginV2 loginContext;
        private RecyclerView mRecyclerView;
        private List<NavTab> navTab;

        public TileListAdapterV2(HomeV2 context, RecyclerView r_view, List<NavTab> addons)
        {
            mContext = context;
            mRecyclerView = r_view;
            navTab = addons;
        }

        /// <summary>
        /// Every row is inflated from the same layout without being attached to the parent;
        /// RecyclerView attaches it itself.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup viewGroup, int viewType)
        {
            
            View view = LayoutInflater.From(viewGroup.Context).Inflate(Resource.Layout.projectrowV2, viewGroup, false);
            return new TilerViewHolder(view);
            
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            TilerViewHolder vHolder = holder as TilerViewHolder;
           
            // The icon is found by SideTileName through GetAddonImage. If no drawable has that
            // name, the ID is 0.
            vHolder.Name.Text = navTab[position].ImageName;
            vHolder.Photo.SetImageResource(mContext.GetAddonImage(navTab[position].SideTileName));
            vHolder.Photo.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));


            // Holders are recycled, so the handler is removed before it is added. Otherwise a
            // reused row would gain one more subscription at each bind and open its screen several
            // times per tap.
            vHolder.Mainview.Click -= Mainview_Click;
            vHolder.Mainview.Click += Mainview_Click;

            // Locked tiles (IsLocked == 1) swap the right arrow for a brand-tinted plus icon. All
            // other values show the arrow and hide the plus.
            if (navTab[position].IsLocked == 1)
            {
                vHolder.RightImage.Visibility = ViewStates.Gone;
                vHolder.Plus.Visibility = ViewStates.Visible;
                vHolder.Plus.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));
            }
            else
            {
                vHolder.RightImage.Visibility = ViewStates.Visible;
                vHolder.Plus.Visibility = ViewStates.Gone;
            }


        }

        void Mainview_Click(object sender, EventArgs e)
        {
            // The position comes from the clicked row view, so one shared handler serves every
            // row. It indexes navTab; tileDetails can hold tiles that navTab drops.
            int pos = mRecyclerView.GetChildAdapterPosition((View)sender);

            if (navTab[pos].IsLocked == 1)
            {
                Intent intent = new Intent(mContext, typeof(TileLockedPopup));
                // The locked-tile popup reads its title, description, background, plan and project
                // from the stored locked tile with the row's plan type, not from the NavTab row.
                TileDetail tile = mContext.tileDetails.Find(x => x.PlanTypeID == (int)navTab[pos].NavTabType && x.IsLocked == 1);
                intent.PutExtra("title", tile.TabName);
                intent.PutExtra("description", tile.TourDescription);
                intent.PutExtra("bgurl", tile.BgUrl);
                intent.PutExtra("planId", tile.PlanTypeID.ToString());
                intent.PutExtra("projectId", tile.ProjectID);
                mContext.StartActivity(intent);
            }
            else
            {
                // Five plan types open the shared web view, and social connect opens the social
                // list with a "social" access marker. Any other type opens its ExternalUrl with an
                // ACTION_VIEW intent, and does nothing when that URL is null or empty.
                switch (navTab[pos].NavTabType)
                {
                    case eSubscriptionPlanType.eTestimonialCollector:
                        NaveToCommonWebview(eSubscriptionPlanType.eTestimonialCollector);
                        return;
                    case eSubscriptionPlanType.eReputationManager:
                        NaveToCommonWebview(eSubscriptionPlanType.eReputationManager);
                        return;
                    case eSubscriptionPlanType.eCompetitionTracker:
                        NaveToCommonWebview(eSubscriptionPlanType.eCompetitionTracker);
                        return;
                    case eSubscriptionPlanType.eSocialConnect:
                        Intent intent_social = new Intent(mContext, typeof(SocialList));
                        intent_social.PutExtra("GetAccess", "social");
                        mContext.StartActivity(intent_social);
                        return;
                    case eSubscriptionPlanType.eSocial365:
                        NaveToCommonWebview(eSubscriptionPlanType.eSocial365);
                        return;
                    case eSubscriptionPlanType.elisting360:
                        NaveToCommonWebview(eSubscriptionPlanType.elisting360);
                        return;
                    case eSubscriptionPlanType.emailAddon:
                        NaveToCommonWebview(eSubscriptionPlanType.emailAddon);
                        return;
                    default:
                        if (!string.IsNullOrEmpty(navTab[pos].ExternalUrl))
                        {
                            var uri = Android.Net.Uri.Parse(navTab[pos].ExternalUrl);
                            var intent = new Intent(Intent.ActionView);
                            intent.SetData(uri);
                            mContext.StartActivity(intent);
                        }
                        return;
                }
            }

        }

        /// <summary>
        /// The plan type reaches NavTabWebviewActivity through a static field set just before the
        /// start call, not through an intent extra. The custom enter and exit animations replace
        /// the default transition.
        /// </summary>
        void NaveToCommonWebview(eSubscriptionPlanType navType)
        {
            NavTabWebviewActivity.navType = navType;
            Intent intent = new Intent(mContext, typeof(NavTabWebviewActivity));
            mContext.StartActivity(intent);
            mContext.OverridePendingTransition(Resource.Animation.enter, Resource.Animation.exit);
        }

        

        /// <summary>
        /// The row count is the NavTab list length; an empty list shows no rows.
        /// </summary>
        public override int ItemCount
        {
            get { return navTab.Count; }
        }

        /// <summary>
        /// Every position reports the item type, so OnCreateViewHolder always receives TYPE_ITEM
        /// and the header constant never reaches it.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return TYPE_ITEM;
        }

        bool isPositionHeader(int position)
        {
            return position == 0;
        }



        /// <summary>
        /// Looks up the row's subviews once, when the holder is created, so binding a recycled row
        /// skips the view lookups. Mainview is the whole row, so a tap anywhere on it triggers the
        /// click handler.
        /// </summary>
        class TilerViewHolder : RecyclerView.ViewHolder
        {
            public ImageView Photo { get; set; }
            public ImageView RightImage { get; set; }
            public TextView Name { get; set; }
            public ImageView Plus { get; set; }

            public View Mainview { get; set; }

            public TilerViewHolder(View itemView) : base(itemView)
            {

                Photo = itemView.FindViewById<ImageView>(Resource.Id.addonimg);
                Name = itemView.FindViewById<TextView>(Resource.Id.tvaddonname);
                Plus = itemView.FindViewById<ImageView>(Resource.Id.updateImg);
                RightImage = itemView.FindViewById<ImageView>(Resource.Id.right_btn);

                Name.SetTypeface(AppFont.GetText(itemView.Context), TypefaceStyle.Normal);

                



                Mainview = itemView;
            }
        }
    }

}
