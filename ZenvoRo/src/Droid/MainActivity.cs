/*
 * Acts as the launcher splash screen and router: it decides which screen opens next and then
 * finishes itself. OnCreate sets up local storage, crash reporting, Firebase and the notification
 * channel. When an app link arrives while the static isBackground flag is set, OnCreate routes it
 * at once; otherwise it builds the splash views and asks for permissions. Each finished permission
 * request, or AccessPermissions itself when nothing needs asking, runs StartMethod, which animates
 * the splash, picks login or home, adds link and push-notification targets, and starts the chosen
 * activity. The shared intent field carries the choice between these steps, and the last
 * assignment wins.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Content;
using Plugin.Permissions;
using System;
using Android.Content.PM;
using Android.Gms.Common;
using Android.Support.V4.App;
using Android.Net;
using System.Threading.Tasks;
using ZenvoRo.Shared;
using ZenvoRo.Droid.Utilities;
using Flurry.Analytics;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Analytics;
using System.Linq;
using Newtonsoft.Json;
using System.Collections.Generic;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Views.Animations;
using FFImageLoading;
using Android.Content.Res;
using FFImageLoading.Transformations;
using Plugin.CurrentActivity;
using Com.Bumptech.Glide;
using static Android.Support.V4.View.ViewPager;
using Java.Lang;
using Android.Webkit;
using ModernHttpClient;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Launcher activity that also receives auto-verified http and https app links on two hosts,
    /// for paths starting with /idtoken or /incompatible-device; the link arrives as Intent.Data in
    /// OnCreate.
    /// </summary>
    [Activity(MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
   AutoVerify = true,
   Categories = new[]
       {
                Android.Content.Intent.CategoryDefault,
                Android.Content.Intent.CategoryBrowsable
            },
   DataHosts = new[] { "my.qa.sample-host.example", "my.app-host.example" },
   DataSchemes = new[] { "http", "https" },
   DataPathPrefixes = new[] { "/idtoken", "/incompatible-device" })]
    public class MainActivity : MOActivity
    {
        // Chooses the splash style: true slides animLayout up and then shows logoTwo, false hides
        // logo in OnCreate and fades it in from StartMethod.
        bool slideoutAnimation = true;
        RelativeLayout animLayout;
        ImageView logo;
        ImageView logoTwo;
        // The next activity to open. OnCreate, StartMethod and NavigateToCommonWebview each
        // overwrite it; StartMethod starts whatever it holds at the end and leaves the splash on
        // screen while it is still null.
        Intent intent;
        Animation animation;

        TextView fetchText;
        // Set in OnCreate from whether the launching intent has a PushNotification extra;
        // StartMethod reads the NavType extra only when this is true.
        public static bool IsPushNotification = false;
        internal static readonly string CHANNEL_ID = "my_notification_channel";
        internal static readonly int NOTIFICATION_ID = 100;
        // The incoming link, kept in a field so StartMethod can forward it after the permission
        // step.
        Android.Net.Uri idTokenUriLink;
        // Static, so it outlives the instance: OnPause sets it and OnResume clears it. An instance
        // that navigates away finishes without resuming, so the flag stays true for the rest of
        // the process; a later link in that process takes the quick route in OnCreate, while a
        // fresh process starts at false and shows the splash.
        public static bool isBackground;
        // Keeps StartMethod from running once per permission answer.
        bool startMethodCalled;
        protected override void OnCreate(Bundle bundle)
        {
            SQLiteDB.SetupLocalDB();
            // AppCenter starts with the Analytics and Crashes services before the base call, so
            // the rest of start-up already runs with crash reporting on.
            AppCenter.Start(AppConfig.AppcenterDroidAPIKey, typeof(Analytics), typeof(Crashes));
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.activity_main);
            var options = new Firebase.FirebaseOptions.Builder()
            .SetApplicationId(AppConfig.FCMApplicationId_Droid)
            .SetApiKey(AppConfig.FCMApiKey_Droid)
            .SetDatabaseUrl("Firebase/" + AppConfig.GoogleServiceFileName_Droid + ".json").Build();

            // Initializing Firebase only when no app exists yet avoids creating the default app
            // twice when this activity is launched again in the same process, which Firebase
            // rejects.
            if (Firebase.FirebaseApp.GetApps(this).Count == 0)
            {
                Firebase.FirebaseApp.InitializeApp(this, options);
            }

            CreateNotificationChannel();
            // The result is not used. When the Play Services error isn't user-resolvable the
            // activity is finished, yet the rest of OnCreate still runs, because Finish only
            // schedules the close.
            IsPlayServicesAvailable();
            IsPushNotification = Intent.HasExtra("PushNotification");
            var action = Intent?.Action;
            idTokenUriLink = Intent?.Data;
            // The link is converted to its full text, so idToken holds the whole URI rather than a
            // parsed token.
            if (!string.IsNullOrEmpty((string)idTokenUriLink))
            {
                var idToken = (string)idTokenUriLink;
                var userContext = Utility.GetUserInfo(this);
                // An incompatible-device link still gets an idtoken extra, but an empty one.
                if (idToken.Contains("incompatible-device"))
                    idToken = "";
                // Quick route for a link arriving while the flag is set: no splash views,
                // animations or permission requests.
                if (isBackground)
                {
                    if (string.IsNullOrEmpty(userContext))
                    {
                        intent = VersionProvider.GetLoginIntent(this);
                        intent.PutExtra("idtoken", idToken);
                        StartActivity(intent);
                        Finish();
                    }
                    else
                    {
                        intent = VersionProvider.GetHomeIntent(this);
                        // Onboarding checks run in order and the first match replaces the home
                        // intent: Getstarted, then Bizoption, then SocialList with a GetAccess
                        // marker. StartMethod repeats the same order.
                        if (IsGetStartedPageLoaded())
                        {
                            intent = new Intent(this, typeof(Getstarted));
                        }
                        else if (IsSetBiZSelectionPageLoaded())
                        {
                            intent = new Intent(this, typeof(Bizoption));
                        }
                        else if (IsSocialPageLoaded())
                        {
                            intent = new Intent(this, typeof(SocialList));
                            intent.PutExtra("GetAccess", "fromGetstarted");
                        }
                        if (!string.IsNullOrEmpty((string)idTokenUriLink))
                        {
                            intent.PutExtra("idtoken", idToken);
                        }
                        if (intent != null)
                        {
                            StartActivity(intent);
                            OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.activityCloseRotate);
                            Finish();
                        }
                    }
                    // The link is routed; StartMethod must not route it a second time.
                    return;
                }

            }
            // Reached on a normal launch, or for a link while isBackground is false; these views
            // are found here and animated later by StartMethod.
            animLayout = FindViewById<RelativeLayout>(Resource.Id.animlayout);
            animLayout.SetBackgroundColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            fetchText = FindViewById<TextView>(Resource.Id.fetchtext);
            fetchText.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);
            logoTwo = FindViewById<ImageView>(Resource.Id.logo2);
            logo = FindViewById<ImageView>(Resource.Id.logo);

            if (!slideoutAnimation)
            {
                logo.Visibility = ViewStates.Gone;
            }

            // SetStatusBarColor exists from Lollipop on, so older versions keep the default status
            // bar.
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Window.SetStatusBarColor(Resources.GetColor(Resource.Color.black));
            }
            // Permissions come last because StartMethod, run from here or from
            // OnRequestPermissionsResult, uses the views found above.
            AccessPermissions();
        }
        // Points intent at the in-app web view for a plan type when a user is stored and the home
        // page was loaded before. Only the first stored tile with that plan id decides: an
        // IsLocked of 1, or no match, leaves intent unchanged. The plan type is handed over
        // through the static navType field rather than an extra.
        private void NavigateToCommonWebview(eSubscriptionPlanType navType)
        {
            var userContext = Utility.GetUserInfo(this);
            if (!string.IsNullOrEmpty(userContext) && IsHomePageLoaded())
            {
                var myJsonString = Utility.GetUserDetails(this, AppConstant.KEY_DYNAMIC_TILES_COPY);
                List<TileDetail> TilesCopyList = JsonConvert.DeserializeObject<List<TileDetail>>(myJsonString);

                var matchingTiles = TilesCopyList.Where(tile => tile.PlanTypeID == (int)navType).ToList();
                if (matchingTiles.Count > 0 && matchingTiles[0].IsLocked != 1)
                {
                    SetIstileClicked(true);
                    SetWebviewLoaded(false);
                    NavTabWebviewActivity.navType = navType;
                    intent = new Intent(this, typeof(NavTabWebviewActivity));
                }
            }
        }
        // Returns true only for Success; any other code returns false, and finishes the activity
        // when the error can't be resolved by the user.
        public bool IsPlayServicesAvailable()
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != ConnectionResult.Success)
            {
                if (!GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    Finish();
                }
                return false;
            }
            else
            {
                return true;
            }
        }
        private void CreateNotificationChannel()
        {
            if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.O)
            {
                // Notification channels are new in API 26 (and not a part of the
                // support library). There is no need to create a notification
                // channel on older versions of Android.
                return;
            }
            // Creating a channel again with the same CHANNEL_ID on later launches does not add a
            // second channel.
            var channel = new NotificationChannel(CHANNEL_ID,
                                                  "FCM Notifications",
                                                  NotificationImportance.Default)
            {
                Description = "Firebase Cloud Messages appear in this channel"
            };
            var notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
            notificationManager.CreateNotificationChannel(channel);
        }
        // Called once for each permission request that finishes. When AccessPermissions makes
        // several separate requests, only the first answer runs StartMethod.
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            if (!startMethodCalled)
            {
                startMethodCalled = true;
                StartMethod();
            }
        }
        protected override void OnPause()
        {
            isBackground = true;
            base.OnPause();
        }
        protected override void OnResume()
        {
            isBackground = false;
            base.OnResume();
        }
        // Async void: exceptions can't reach the caller, so every exception, managed ones from the
        // network or JSON calls included, is caught here.
        private async void StartMethod()
        {
            // userInfo is read once, before the delays, and both the login decision and the home
            // check below use this same value.
            var userInfo = Utility.GetUserInfo(this);
            try
            {
                // Timing: 1000 ms before the splash animation, 250 ms more before logoTwo appears
                // in the slide style, and 500 ms before routing, so about 1.75 s plus any network
                // wait before the next screen.
                await Task.Delay(1000);
                if (slideoutAnimation)
                {
                    Animation animation1 = AnimationUtils.LoadAnimation(this, Resource.Animation.slide_in_up);
                    animLayout.StartAnimation(animation1);
                    animLayout.Visibility = ViewStates.Visible;
                    await Task.Delay(250);
                    logoTwo.Visibility = ViewStates.Visible;
                }
                else
                {
                    Animation animation = AnimationUtils.LoadAnimation(this, Resource.Animation.fadein);
                    logo.StartAnimation(animation);
                    logo.Visibility = ViewStates.Visible;

                }

                // With no stored user the server decides the login screen. If the network is down,
                // intent stays null unless a push link sets it below, and the splash remains.
                if (string.IsNullOrEmpty(userInfo))
                {
                    if (IsNetworkAvailable())
                    {
                        fetchText.Visibility = ViewStates.Visible;
                        // The login type is saved whatever its value; 0 counts as a failure and
                        // shows the retry dialog, leaving intent unset here.
                        var loginType = await Customer.CheckLoginView();
                        Utility.SaveLoginType(this, AppConstant.LOGINTYPE, loginType);
                        if (loginType != 0)
                        {
                            intent = VersionProvider.GetLoginIntent(this);
                        }
                        else
                        {
                            AlertRefreshpopup();
                        }
                        fetchText.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    // A stored user defaults to the login screen; the check below upgrades this to
                    // home only when the session is still valid.
                    intent = VersionProvider.GetLoginIntent(this);
                }
                await Task.Delay(500);
                // The && chain stops at the first failed test, so LoggedInCustomer is read only
                // after userInfo is non-empty and Authentic returned non-null. A stored user with
                // an expired token or a project with null Status keeps the login intent.
                if ((!string.IsNullOrEmpty(userInfo)) && (Customer.Authentic(userInfo) != null) && (!(Customer.LoggedInCustomer.IsAccessTokenExpired)) && (Customer.LoggedInCustomer.SelectedProject.Status != null))
                {
                    FlurryAgent.SetUserId(Customer.LoggedInCustomer.Email);
                    UpdatePartnerTheme();
                    intent = VersionProvider.GetHomeIntent(this);
                    if (IsGetStartedPageLoaded())
                    {
                        intent = new Intent(this, typeof(Getstarted));
                    }
                    else if (IsSetBiZSelectionPageLoaded())
                    {
                        intent = new Intent(this, typeof(Bizoption));
                    }
                    else if (IsSocialPageLoaded())
                    {
                        intent = new Intent(this, typeof(SocialList));
                        intent.PutExtra("GetAccess", "fromGetstarted");
                    }
                }

                // StartMethod passes the raw deep-link URI. Like the background path in OnCreate, it
                // passes none for incompatible-device.
                if (!string.IsNullOrEmpty((string)idTokenUriLink) && !((string)idTokenUriLink).Contains("incompatible-device") && intent != null)
                {
                    intent.PutExtra("idtoken", (string)idTokenUriLink);
                }

                // Push targets are applied last, so when they set intent they replace the login or
                // home choice and drop any idtoken extra added above.
                if (IsPushNotification)
                {
                    string navUrl = Intent.GetStringExtra("NavType");
                    if (!string.IsNullOrEmpty(navUrl))
                    {
                        // Each known name maps to a plan type, but NavigateToCommonWebview changes
                        // intent only when a user is stored, the home page was loaded and the tile
                        // is unlocked; otherwise the earlier choice stands. Unknown names change
                        // nothing here.
                        switch (navUrl)
                        {
                            case "testimonialcollector":
                                NavigateToCommonWebview(eSubscriptionPlanType.eTestimonialCollector);
                                break;
                            case "competitiontracker":
                                NavigateToCommonWebview(eSubscriptionPlanType.eCompetitionTracker);
                                break;
                            case "reputationmanager":
                                NavigateToCommonWebview(eSubscriptionPlanType.eReputationManager);
                                break;
                            case "social365":
                                NavigateToCommonWebview(eSubscriptionPlanType.eSocial365);
                                break;
                            case "listing360":
                                NavigateToCommonWebview(eSubscriptionPlanType.elisting360);
                                break;
                            case "emailaddon":
                                NavigateToCommonWebview(eSubscriptionPlanType.emailAddon);
                                break;
                            case "conversations":
                                NavigateToCommonWebview(eSubscriptionPlanType.eConversations);
                                break;

                        }
                        // Checked after the switch, case-insensitively and anywhere in the value:
                        // a NavType of social365 only goes through the switch, while one starting
                        // with HTTPS becomes an ActionView intent for that address and overrides
                        // everything before it.
                        if (navUrl.ToLower().Contains("http"))
                        {
                            intent = new Intent(Intent.ActionView);
                            intent.SetData(Android.Net.Uri.Parse(navUrl));
                        }
                    }

                }
                // Start the next screen, apply the custom transition and finish, so back from that
                // screen does not return to the splash.
                if (intent != null)
                {
                    StartActivity(intent);
                    OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.activityCloseRotate);
                    Finish();
                }
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Error" + ex.ToString());
            }
        }
        // Reloads the partner branding held in AppDetail from the local partner table when that
        // table exists; with no table the current values stay. Runs only for a valid session,
        // before the home intent is built.
        private void UpdatePartnerTheme()
        {
            if (SQLiteDB.CheckTableExist())
            {
                var detail = SQLiteDB.PartnerDetailTableAllData();
                AppDetail.ResetInstance(detail.PartnerID, detail.ClientID, detail.APPName, detail.Domain, detail.PrimaryColor);
            }
        }
        // Non-cancelable dialog for a failed login-type lookup. Retry opens a new MainActivity and
        // finishes this one, so the whole start-up flow runs again; Dismiss only closes the dialog
        // and leaves the splash up.
        void AlertRefreshpopup()
        {
            var alertDialog = new AlertDialog.Builder(this);
            alertDialog.SetTitle("Try Again");
            alertDialog.SetMessage("Something went wrong");
            alertDialog.SetCancelable(false);
            alertDialog.SetPositiveButton("Retry", (s, e1) =>
            {
                alertDialog.Dispose();
                Intent i = new Intent(this, typeof(MainActivity));
                StartActivity(i);
                Finish();
            });
            alertDialog.SetNegativeButton("Dismiss", (s, e1) =>
            {
                alertDialog.Dispose();
            });
            // Showing a dialog for an activity that is already finishing can fail, so it is
            // skipped in that case.
            if (!IsFinishing)
            {
                alertDialog.Show();
            }
        }

        public override void OnBackPressed()
        {
            // FinishAffinity closes every activity in this task with the same affinity, so back
            // leaves the app instead of revealing an earlier screen.
            FinishAffinity();
            base.OnBackPressed();
        }

        // Runtime permissions exist from Marshmallow on; older versions go straight to
        // StartMethod. On newer versions only the all-granted branch starts StartMethod directly;
        // every other branch makes at least one request and relies on OnRequestPermissionsResult.
        void AccessPermissions()
        {
            if (Android.OS.Build.VERSION.SdkInt >= BuildVersionCodes.M)
            {
                // All four of camera, audio, write storage and contacts denied: all of them plus
                // read storage go in one request. Read storage is part of neither four-way test.
                if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.Camera) != Permission.Granted && ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.RecordAudio) != Permission.Granted && ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted && ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.ReadContacts) != Permission.Granted)
                {
                    ActivityCompat.RequestPermissions(this, new System.String[] { Android.Manifest.Permission.Camera, Android.Manifest.Permission.RecordAudio, Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage, Android.Manifest.Permission.ReadContacts }, 100);
                }
                else if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.Camera) == Permission.Granted && ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.RecordAudio) == Permission.Granted && ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.WriteExternalStorage) == Permission.Granted && ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.ReadContacts) == Permission.Granted)
                {
                    StartMethod();
                }
                else
                {
                    // Mixed case, such as camera granted but contacts not: each missing
                    // permission, read storage included, gets its own request.
                    // OnRequestPermissionsResult never checks the request codes, so their values
                    // don't change what runs next.
                    if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.Camera) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new System.String[] { Android.Manifest.Permission.Camera }, 103);
                    }
                    if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new System.String[] { Android.Manifest.Permission.ReadExternalStorage }, 103);
                    }
                    if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new System.String[] { Android.Manifest.Permission.WriteExternalStorage }, 102);
                    }
                    if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.RecordAudio) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new System.String[] { Android.Manifest.Permission.RecordAudio }, 102);
                    }
                    if (ContextCompat.CheckSelfPermission(this, global::Android.Manifest.Permission.ReadContacts) != Permission.Granted)
                    {
                        ActivityCompat.RequestPermissions(this, new System.String[] { Android.Manifest.Permission.ReadContacts }, 102);
                    }
                }
            }
            else
            {

                StartMethod();
            }
        }
    }
}
