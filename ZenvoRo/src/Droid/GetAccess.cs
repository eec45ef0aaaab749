/*
 * Shows one of two screens chosen by the "GetAccess" intent extra. For "competition", or for
 * "reputation" when the project's social settings check returns true, it loads a project page in a
 * WebView. The page gets the customer's token and user cookies, a usage event is logged, and the
 * page can talk back through "inapp:" links that the nested WebViewClient catches. Any other case
 * shows a native layout with one of three sections visible and buttons that go back or open the
 * social account list. The WebChromeClient answers geolocation prompts, storing origin and
 * callback on the activity so OnRequestPermissionsResult can complete them, and sends popup
 * windows to an outside app.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Plugin.CurrentActivity;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using ZenvoRo.Shared;
using static ZenvoRo.Shared.Customer;
using Plugin.Permissions;
using Newtonsoft.Json;
using Android.Net;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Portrait-only screen. It implements IWebClientCallBack so MyWebViewClient can call
    /// OnFirstPageBackClicked, and IValueCallback so it is the receiver passed to
    /// EvaluateJavascript.
    /// </summary>
    [Activity(Label = "GetAccess", ScreenOrientation = ScreenOrientation.Portrait, HardwareAccelerated = true)]
    public class GetAccess : MOActivity, ZenvoRo.Droid.Activities.Discovery.IWebClientCallBack, IValueCallback
    {

        private WebView mWebview;
        MyWebViewClient mMyWebViewClient;
        bool IsCompetitionAccess = false;
        bool IsSocialAccess = false;
        /// <summary>
        /// Request code for the phone contact picker started by ContactPicker and matched in
        /// OnActivityResult; the social list opened from the page uses request code 2 instead.
        /// </summary>
        private const int RESULT_PICK_CONTACT = 101;
        private ImageView back;
        private ImageView refresh;
        RelativeLayout buttomLayout;
        LinearLayout reputationLayout;
        LinearLayout testmonialLayout, compatitionLayout;
        /// <summary>
        /// Written by MyWebChromeClient only when the location permission must be requested at
        /// runtime, and read back in OnRequestPermissionsResult to answer the pending WebView
        /// prompt.
        /// </summary>
        public string mGeolocationOrigin;
        public GeolocationPermissions.ICallback mGeolocationCallback;

        /// <summary>
        /// The method is async so it can await the social settings check. No content view is set
        /// until that await returns, so for "reputation" only the loader is shown meanwhile.
        /// </summary>
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            CrossCurrentActivity.Current.Init(this,savedInstanceState);
			// The extra decides both screen and URL: "competition" always gets the web view,
			// "reputation" gets it only when SocialSettings returns true, and any other value,
			// including null, falls to the native layout.
			var accessType = Intent.GetStringExtra("GetAccess");

			if (accessType == "competition")
			{
				DisplayLoader("Loading...", GetString(Resource.String.ComLoaderMsg));
				IsCompetitionAccess = true;
			}
			else if (accessType == "reputation")
			{
				DisplayLoader("Loading...", GetString(Resource.String.ComLoaderMsg));
				IsSocialAccess = await Shared.Project.SocialSettings();
			}
            // Example: "reputation" with SocialSettings returning false skips this branch and
            // shows the native layout with its reputation section.
            if (IsSocialAccess || IsCompetitionAccess)
            {
                SetContentView(Resource.Layout.setGetAccessCompView);
				mWebview = FindViewById<WebView>(Resource.Id.webView);
                back = FindViewById<ImageView>(Resource.Id.queAnsBack);
				refresh = FindViewById<ImageView>(Resource.Id.viewRefresh);
				TextView webTitle = FindViewById<TextView>(Resource.Id.webTitle);
                webTitle.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Normal);

                back.Click += (o,e) => { 
					OnBackPressed(); };




				// Cookies are set before any LoadUrl so the first request for the page already
				// carries the customer's access token and user ID.
				Utility.SetBrowserCookies("_token", LoggedInCustomer.accessToken, mWebview);
				Utility.SetBrowserCookies("_user", LoggedInCustomer.userID, mWebview);

                SetPropertiesForWebView();

                // The view client hides the loader when a page finishes and intercepts inapp:
                // links; the chrome client handles popup windows and geolocation prompts.
                mWebview.SetWebViewClient(new MyWebViewClient(this));
				mWebview.SetWebChromeClient(new MyWebChromeClient(this, mWebview));

				if (accessType == "competition")
				{
					var name = StringConstant.Competition;
					Dictionary<string, string> param = new Dictionary<string, string>();
					param.Add("email", LoggedInCustomer.Email);
					param.Add("ClientID", AppDetail.Instance.ClientID.ToString());
					param.Add("AppName", AppDetail.Instance.Name);
					base.LogUserEvent(name, param);
					webTitle.Text = "Competition Tracker";
					// Example: a BUILDER_HOST of "H" and a ProjectID of 7 give
					// "H/dcc/mobile/project/7/radar/competitiontracker".
					string url = string.Format("{0}/dcc/mobile/project/{1}/radar/competitiontracker", MOApiUrls.BUILDER_HOST, LoggedInCustomer.SelectedProject.ProjectID);
					mWebview.LoadUrl(url);
				}
				else if (accessType == "reputation")
				{
					var name = StringConstant.Reputation;
					Dictionary<string, string> param = new Dictionary<string, string>();
					param.Add("email", LoggedInCustomer.Email);
					base.LogUserEvent(name, param);
					webTitle.Text = "Reputation Manager";
					string url = string.Format("{0}/dcc/mobile/project/{1}/radar/reputationmanager", MOApiUrls.BUILDER_HOST, LoggedInCustomer.SelectedProject.ProjectID);
					mWebview.LoadUrl(url);
				}

				// Reloads whatever page is current, which may be a page reached from the first one
				// by links loaded in this view.
				refresh.Click += (o, e) =>
				{
					mWebview.Reload();
				};

            }
            else
            {
                // Native layout, reached when neither access flag is set; it explains the tools
                // and offers navigation instead of loading a page.
                this.SetContentView(Resource.Layout.setGetAccessView);

                Button getAccessSoc = FindViewById<Button>(Resource.Id.getAccessSoc);
                // Buttons and indicators are tinted with the app's first hex color;
                // Color.ParseColor throws if that string is not a valid color.
                getAccessSoc.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);

                back = FindViewById<ImageView>(Resource.Id.queAnsBack);
                Button goSocial = FindViewById<Button>(Resource.Id.getAccessSocial);
                goSocial.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);
                goSocial.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);

                getAccessSoc.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);
                testmonialLayout = FindViewById<LinearLayout>(Resource.Id.testimonialLayout);
                reputationLayout = FindViewById<LinearLayout>(Resource.Id.reputationPoints);
                compatitionLayout = FindViewById<LinearLayout>(Resource.Id.competitionLayout);

                TextView headerText = FindViewById<TextView>(Resource.Id.headerText);
                headerText.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);

                TextView repPointHeader = FindViewById<TextView>(Resource.Id.repPointHeader);
                repPointHeader.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);

                TextView compHeader = FindViewById<TextView>(Resource.Id.compHeader);
                compHeader.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);

                TextView fbPoint = FindViewById<TextView>(Resource.Id.fbPoint);
                fbPoint.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);

                TextView twitPoint = FindViewById<TextView>(Resource.Id.twitPoint);
                twitPoint.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

                TextView gpPoint = FindViewById<TextView>(Resource.Id.gpPoint);
                gpPoint.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

                TextView facebookCount = FindViewById<TextView>(Resource.Id.facebookCount);
                facebookCount.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

                TextView AccessSocText = FindViewById<TextView>(Resource.Id.AccessSocText);
                AccessSocText.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

                TextView twitterCount = FindViewById<TextView>(Resource.Id.twitterCount);
                twitterCount.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

                TextView googleCount = FindViewById<TextView>(Resource.Id.googleCount);
                googleCount.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

                ImageButton fbValueIndigator = FindViewById<ImageButton>(Resource.Id.fbValueIndigator);
                ImageButton twitValueIndigator = FindViewById<ImageButton>(Resource.Id.twitValueIndigator);
                ImageButton gpValueIndigator = FindViewById<ImageButton>(Resource.Id.gpValueIndigator);



                fbValueIndigator.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));
                twitValueIndigator.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));
                gpValueIndigator.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));


                AccessSocText.Text = StringConstant.COMP_SUBHEADERMESSAGE;

                // Both the get-access button and the back image only leave the screen, through
                // OnBackPressed and its slide animation.
                getAccessSoc.Click += delegate{
					PressStartedButton();
				};

				back.Click += delegate {
					PressStartedButton();
				};

				goSocial.Click += delegate { NavtoSociallist(); };

				// Exactly one section is made visible; any type other than "testimonial" or
				// "reputation", including null, shows the competition section.
				if (accessType == "testimonial")
				{
					testmonialLayout.Visibility = ViewStates.Visible;
					reputationLayout.Visibility = ViewStates.Gone;
					compatitionLayout.Visibility = ViewStates.Gone;
				}
				else if (accessType == "reputation")
				{
					testmonialLayout.Visibility = ViewStates.Gone;
					reputationLayout.Visibility = ViewStates.Visible;
					compatitionLayout.Visibility = ViewStates.Gone;
					goSocial.Visibility = ViewStates.Visible;
					// For reputation the social button becomes the visible call to action, while
					// the get-access button loses its tinted background and shows brand-colored
					// text instead.
					getAccessSoc.SetBackgroundResource(Android.Graphics.Color.Transparent);
					getAccessSoc.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
					AccessSocText.Text = "You must connect your social accounts before using this tool.";
				}
				else
				{
					testmonialLayout.Visibility = ViewStates.Gone;
					reputationLayout.Visibility = ViewStates.Gone;
					compatitionLayout.Visibility = ViewStates.Visible;
				}

				// Closes the loader opened for a "reputation" request whose social check returned
				// false; for other types no loader was opened in this method.
				HideLoader();
			}
        }

        /// <summary>
        /// Opens the social list without waiting for a result, unlike the page's socialconnect
        /// link, which uses request code 2 so the page reloads on return.
        /// </summary>
        void NavtoSociallist()
        {
			var viewIntent = new Intent(this, typeof(SocialList));
			StartActivity(viewIntent);
        }

        /// <summary>
        /// Must run before LoadUrl. Multiple windows route window.open through
        /// MyWebChromeClient.OnCreateWindow, and enabled geolocation lets pages reach
        /// OnGeolocationPermissionsShowPrompt. Media may autoplay without a tap.
        /// </summary>
        void SetPropertiesForWebView()
		{
            mWebview.Settings.JavaScriptEnabled = true;
            // A tiny initial scale with overview mode and a wide viewport makes the page open
            // zoomed out to fit the screen width.
            mWebview.SetInitialScale(1);
            mWebview.Settings.LoadWithOverviewMode = true;
            mWebview.Settings.UseWideViewPort = true;
            mWebview.Settings.SaveFormData = false;
            mWebview.Settings.MixedContentMode = Android.Webkit.MixedContentHandling.CompatibilityMode;
            mWebview.Settings.DefaultZoom = WebSettings.ZoomDensity.Medium;
            mWebview.Settings.SetSupportMultipleWindows(true);
            mWebview.SetBackgroundColor(Color.White);
            mWebview.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            mWebview.Settings.SetPluginState(WebSettings.PluginState.On);
            mWebview.Settings.AllowFileAccess = true;
            mWebview.Settings.MediaPlaybackRequiresUserGesture = false;
            mWebview.Settings.SetGeolocationEnabled(true);
		}


        /// <summary>
        /// Results go to the Permissions plugin first so its awaited RequestPermissionsAsync can
        /// complete. A pending WebView geolocation prompt is then answered from the first grant
        /// result, with false so the WebView does not remember the decision.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            if (permissions.Contains(Android.Manifest.Permission.AccessFineLocation))
            {
                bool geoAllow = false;
                if (grantResults[0] == Android.Content.PM.Permission.Granted)
                {
                    geoAllow = true;
                }
                if (mGeolocationCallback != null)
                    mGeolocationCallback.Invoke(mGeolocationOrigin, geoAllow, false);
            }
        }

        void PressStartedButton()
		{
			OnBackPressed();
		}

		public override void OnBackPressed()
		{
			base.OnBackPressed();
            OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
		}



		/// <summary>
		/// Only Ok results are handled, keyed by request code; the base call runs for every result.
		/// </summary>
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			if (resultCode == Result.Ok)
			{
				if (requestCode == RESULT_PICK_CONTACT)
				{
					ICursor cursor = null;
					try
					{
						string displayNumber = null;
						string displayName = null;
						Android.Net.Uri uri = data.Data;
						// Queries the picked phone entry and reads its first row for number and
						// display name.
						cursor = ContentResolver.Query(uri, null, null, null, null);
						cursor.MoveToFirst();

						int numberIndex = cursor.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.Number);
						int nameIndex = cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.DisplayName);
						displayNumber = cursor.GetString(numberIndex);
						displayName = cursor.GetString(nameIndex);

						// Example: number "123" and name "Name" give
						// DisplayContactNumber("123|Name"). JSON serialization quotes and escapes
						// the joined string so it forms a valid JavaScript string argument.
						string js = string.Format("DisplayContactNumber({0})", JsonConvert.SerializeObject(displayNumber + "|" + displayName));
						mWebview.EvaluateJavascript(js, this);
					}
					catch (Exception)
					{

					}
					finally
					{
						// Runs whether or not reading succeeded, so the cursor is released even
						// when the catch swallowed an error and nothing was sent to the page.
						cursor?.Close();
					}
				}
				else if (requestCode == 2)
				{
					// Request code 2 comes from the socialconnect link, so the page is reloaded
					// once the social list returns Ok.
					mWebview.Reload();
				}
			}

			base.OnActivityResult(requestCode, resultCode, data);
		}

		public void OnFirstPageBackClicked()
		{
			OnBackPressed();
		}

		/// <summary>
		/// Opens the system picker over phone numbers; the choice returns to OnActivityResult under
		/// RESULT_PICK_CONTACT and is passed to the page.
		/// </summary>
		public void ContactPicker()
		{
			Intent contactPickerIntent = new Intent(Intent.ActionPick, ContactsContract.CommonDataKinds.Phone.ContentUri);
			StartActivityForResult(contactPickerIntent, RESULT_PICK_CONTACT);
		}

        /// <summary>
        /// Receives the result of the DisplayContactNumber call; the value is not used.
        /// </summary>
        public void OnReceiveValue(Java.Lang.Object value)
        {
            
        }

        /// <summary>
        /// Navigation handler for the main web view, holding the activity both as GetAccess and as
        /// its callback interface.
        /// </summary>
        private class MyWebViewClient : WebViewClient
        {
            GetAccess getAccess;

            ZenvoRo.Droid.Activities.Discovery.IWebClientCallBack mIWebClientCallBack;
            public MyWebViewClient(GetAccess getAccess)
            {
                this.getAccess = getAccess;
                this.mIWebClientCallBack = getAccess;
            }
            /// <summary>
            /// "inapp:" URLs act as commands: host "capture" leaves the screen, and host
            /// "socialconnect" opens the social list with the "SocialWebPage" extra for result code
            /// 2. Any other URL, including other inapp hosts, loads in this same view and true is
            /// returned, so links stay in the app.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                System.Uri uri = new System.Uri(url);
                if (uri.Scheme == "inapp")
                {
                    if (uri.Host == "capture")
                    {
                        mIWebClientCallBack.OnFirstPageBackClicked();
                        return true;
                    }
                    else if (uri.Host == "socialconnect")
                    {
						
						var intent = new Intent(getAccess, typeof(SocialList));
						intent.PutExtra("GetAccess", "SocialWebPage");
						getAccess.StartActivityForResult(intent, 2);
						return true;
                    }
                }
                view.LoadUrl(url);
                return true;
            }

            public override void OnPageStarted(WebView view, string url, Android.Graphics.Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
            }

            /// <summary>
            /// Runs on every page finish, not only the first. It hides the loader shown in OnCreate
            /// and makes the web view visible.
            /// </summary>
            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
				getAccess.HideLoader();
                getAccess.mWebview.Visibility = ViewStates.Visible;

            }
        }

        /// <summary>
        /// Chrome client for the main web view; it needs the activity for permissions and new
        /// views, and the main view for popup handling.
        /// </summary>
        public class MyWebChromeClient : WebChromeClient
        {
            GetAccess getAccess;
            WebView mWebview;
            public MyWebChromeClient(GetAccess getAccess, WebView mWebview)
            {
                this.getAccess = getAccess;
                this.mWebview = mWebview;
            }

            /// <summary>
            /// Called for window.open because multiple windows are enabled. A fresh WebView with
            /// RssWebViewClient is handed to the requester through the transport message, and true
            /// reports the window as created. The new view is never added to the layout; its client
            /// only forwards the popup URL.
            /// </summary>
            public override bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Android.OS.Message resultMsg)
            {
                mWebview.RemoveAllViews();
                WebView newWebView = new WebView(getAccess);

                newWebView.SetWebViewClient(new RssWebViewClient(getAccess));

                WebView.WebViewTransport transport = (WebView.WebViewTransport)resultMsg.Obj;
                transport.WebView = newWebView;
                resultMsg.SendToTarget();
                return true;

            }

            /// <summary>
            /// Before Android M (API 23) permissions are granted at install, so the prompt is
            /// allowed right away, as it is when location is already granted. Otherwise the runtime
            /// request's outcome reaches the page through OnRequestPermissionsResult.
            /// </summary>
            public override async void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback)
            {
                var status = await CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Location);

                if (Android.OS.Build.VERSION.SdkInt < BuildVersionCodes.M || status == Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                {
                    callback.Invoke(origin, true, false);
                }
                else
                {
                    // Origin and callback are kept on the activity for OnRequestPermissionsResult
                    // to answer. They are stored first: that answer comes while the request is
                    // awaited.
                    getAccess.mGeolocationOrigin = origin;
                    getAccess.mGeolocationCallback = callback;

                    var results = await CrossPermissions.Current.RequestPermissionsAsync(new[] { Plugin.Permissions.Abstractions.Permission.Location });
                    if (results.ContainsKey(Plugin.Permissions.Abstractions.Permission.Location))
                        status = results[Plugin.Permissions.Abstractions.Permission.Location];
                }
            }

            public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
            {
                return base.OnConsoleMessage(consoleMessage);
            }

            public override void OnReceivedTouchIconUrl(WebView view, string url, bool precomposed)
            {
                base.OnReceivedTouchIconUrl(view, url, precomposed);
            }

            public override void OnShowCustomView(Android.Views.View view, ICustomViewCallback callback)
            {
                base.OnShowCustomView(view, callback);
            }

            /// <summary>
            /// Returns a "ZenvoRo" folder under the public Pictures directory, creating it and any
            /// missing parents first.
            /// </summary>
            private Java.IO.File GetDirectoryForPictures()
            {
                var directoryPics = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures), "ZenvoRo");
                if (!directoryPics.Exists())
                    directoryPics.Mkdirs();

                return directoryPics;
            }

            /// <summary>
            /// True when at least one installed activity can handle an image capture intent.
            /// </summary>
            private bool IsThereAnAppToTakePictures()
            {
                var intent = new Intent(MediaStore.ActionImageCapture);
                var availableActivities = getAccess.PackageManager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
                return availableActivities != null && availableActivities.Count > 0;
            }

            /// <summary>
            /// Serves only popup windows: the first page start is handed to an outside app through
            /// ACTION_VIEW instead of being shown here, and the popup stops loading.
            /// </summary>
            class RssWebViewClient : WebViewClient
            {
                GetAccess getAccess;
                public RssWebViewClient(GetAccess getAccess)
                {
                    this.getAccess = getAccess;
                }

                public override bool ShouldOverrideUrlLoading(WebView view, string url)
                {
                    return false;
                }

                /// <summary>
                /// Every page start in the popup stops that load and opens the URL through
                /// ACTION_VIEW instead. If no app handles it, ActivityNotFoundException is caught
                /// and nothing opens.
                /// </summary>
                public override void OnPageStarted(WebView view, string url, Bitmap favicon)
                {
                    var uri = Android.Net.Uri.Parse(url);
                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetData(uri);
                    view.StopLoading();
                    try
                    {
                        getAccess.StartActivity(intent);
                    }
                    catch (ActivityNotFoundException)
                    {
                    }
                }
            }
        }
    }
}
