/*
 * Shows a knowledge-base web page inside a WebView, with a back arrow and a loader. OnCreate sets
 * the WebView's settings and loads the page only when a network is available. The loader then
 * stays up until MyWebViewClinet.OnPageFinished hides it. MyWebViewClinet keeps link navigation in
 * the same view, and a parameterless link with scheme "inapp" and host "capture" closes the screen
 * through IWebClientCallBack. New windows the page opens go to MyWebChromeClient. It builds a
 * detached WebView whose RssWebViewClient hands the first address to an outside app. The lifecycle
 * overrides forward pause and resume to the WebView, destroy it with the activity, and finish the
 * screen under memory pressure.
 */
using Android.App;
using Android.Runtime;
using Android.Webkit;
using System;
using Android.Content;
using Android.OS;
using Android.Views;
using System.Threading.Tasks;
using Android.Content.PM;
using ZenvoRo.Shared;
using System.Collections.Generic;
using Android.Provider;
using Android.Widget;
using Android.Graphics;
using Android.Net;
using Flurry.Analytics;
using ZenvoRo.Droid.Activities.Discovery;

namespace ZenvoRo.Droid
{
    [Activity(Label = "Help", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Help : MOActivity, IWebClientCallBack,IValueCallback
    {
        WebView mWebview;
        MyWebViewClinet mMyWebViewClinet;
        /// <summary>
        /// Request code for the phone-contact picker. OnActivityResult only forwards results to the
        /// base class.
        /// </summary>
        const int RESULT_PICK_CONTACT = 101;
        string url;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.Testimonial;
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.Help);

            Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);


            ImageView Backbutton = FindViewById<ImageView>(Resource.Id.backArrow);
            Backbutton.Click += (o, e) =>
            {
                OnBackPressed();

            };

            InitializeViews();
            // The returned Task is not awaited. When offline, nothing loads and no loader appears,
            // leaving the page blank.
            LoadHelpPageAsync();
        }

        void InitializeViews()
        {
            mWebview = FindViewById<WebView>(Resource.Id.webview);
            SetPropertiesForWebView();
        }

        private void SetPropertiesForWebView()
        {
            mWebview.Settings.JavaScriptEnabled = true;
            enableAppCache();
            // Together with LoadWithOverviewMode and UseWideViewPort, this makes the page open
            // zoomed out to fit its width on screen.
            mWebview.SetInitialScale(1);
            mWebview.Settings.LoadWithOverviewMode = true;
            mWebview.Settings.UseWideViewPort = true;
            mWebview.Settings.SaveFormData = false;
            mWebview.Settings.MixedContentMode = MixedContentHandling.AlwaysAllow;
            mWebview.Settings.DefaultZoom = WebSettings.ZoomDensity.Medium;
            // With multiple-window support and automatic window opening enabled, a request for a
            // new window calls MyWebChromeClient.OnCreateWindow instead of loading in place.
            mWebview.Settings.SetSupportMultipleWindows(true);
            mWebview.SetBackgroundColor(Color.White);
            mWebview.Settings.JavaScriptCanOpenWindowsAutomatically = true;
            mWebview.Settings.PluginsEnabled = true;
            mWebview.Settings.AllowFileAccess = true;
            mWebview.Settings.MediaPlaybackRequiresUserGesture = false;
        }

        private void enableAppCache()
        {
            mWebview.Settings.DomStorageEnabled = true;
            mWebview.Settings.SetAppCacheMaxSize(8388608);
            // The cache path is built from PackageName under the app's data directory.
            mWebview.Settings.SetAppCachePath("/data/data/" + PackageName + "/cache");
            mWebview.Settings.AllowFileAccess = true;

            mWebview.Settings.SetAppCacheEnabled(true);

            mWebview.Settings.CacheMode = CacheModes.Default;
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Set after base.OnBackPressed so the slide-down plays as this screen closes.
            OverridePendingTransition(Resource.Animation.slide_in_up, Resource.Animation.slide_out_down);
        }

        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }


        #region Lifecycle 
        protected override void OnPause()
        {
            // Pause goes to the WebView before the base call, and resume after it, mirroring each
            // other.
            mWebview.OnPause();
            base.OnPause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            mWebview.OnResume();
        }

        protected override void OnDestroy()
        {
            // Destroyed before base.OnDestroy and the field nulled, so the WebView is not kept
            // after the activity ends.
            mWebview.Destroy();
            mWebview = null;
            base.OnDestroy();
        }

        public override void OnTrimMemory([GeneratedEnum] TrimMemory level)
        {
            // The three Running levels close the screen to free the WebView's memory. Every other
            // trim level is ignored.
            switch (level)
            {
                case TrimMemory.RunningCritical:
                case TrimMemory.RunningLow:
                case TrimMemory.RunningModerate:
                    this.Finish();
                    break;
                default:
                    break;
            }

        }

        #endregion

        #region WebClients and InterFace For Knowledge Url
        /// <summary>
        /// Contains no await, so it runs synchronously. Both clients are attached before LoadUrl so
        /// the first load already reports to OnPageFinished.
        /// </summary>
        async Task LoadHelpPageAsync()
        {
            if (IsNetworkAvailable())
            {
                DisplayLoader("Loading...", GetString(Resource.String.LoaderMessage));
				url=string.Format("https://helpdesk.example/portal/en/kb/knowledge-base");
                mMyWebViewClinet = new MyWebViewClinet(this);
                mWebview.SetWebChromeClient(new MyWebChromeClient(this, mWebview));
                mWebview.SetWebViewClient(mMyWebViewClinet);
                mWebview.LoadUrl(url);
            }
        }

        public void OnFirstPageBackClicked()
        {
            OnBackPressed();
        }

        /// <summary>
        /// Opens the system picker over phone entries. Its result arrives in OnActivityResult with
        /// RESULT_PICK_CONTACT.
        /// </summary>
        public void ContactPicker()
        {
            Intent contactPickerIntent = new Intent(Intent.ActionPick,
                                ContactsContract.CommonDataKinds.Phone.ContentUri);
            StartActivityForResult(contactPickerIntent, RESULT_PICK_CONTACT);
        }

        public void OnReceiveValue(Java.Lang.Object value)
        {

        }

        #endregion

        #region WebClients

        private class MyWebViewClinet : WebViewClient
        {
            Help mActivity;
            IWebClientCallBack mIWebClientCallBack;
            /// <summary>
            /// Counts history updates recorded while mIsPageFinished is false.
            /// </summary>
            public int mRedirectedCount { get; private set; }
            private bool mIsPageFinished = true;
            public MyWebViewClinet(Help dAct)
            {
                mIWebClientCallBack = dAct;
                mActivity = dAct;
            }

            /// <summary>
            /// For "page?id=5", the split gives two parts and url_params becomes "id=5". A URL
            /// without '?' is parsed with System.Uri: scheme inapp with host capture closes the
            /// screen and returns true. Every other URL is loaded again in the same view with false
            /// returned.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                string[] keyValueArray = url.Split('?');
                string url_params = string.Empty;
                if (keyValueArray.Length > 1)
                {
                    url_params = keyValueArray[1];
                }
                else
                {
                    System.Uri uri = new System.Uri(url);
                    if (uri.Scheme == "inapp" && uri.Host == "capture")
                    {
                        mIWebClientCallBack.OnFirstPageBackClicked();
                        return true;
                    }
                }
                view.LoadUrl(url);
                return false;
            }

            public override bool ShouldOverrideKeyEvent(WebView view, KeyEvent keyEvent)
            {
                return base.ShouldOverrideKeyEvent(view, keyEvent);
            }

            public override WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request)
            {
               
                return base.ShouldInterceptRequest(view, request);
            }

            /// <summary>
            /// The WebView is made visible and the loader hidden once a page finishes, including
            /// pages reached by link navigation.
            /// </summary>
            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                mIsPageFinished = true;
                mActivity.HideLoader();
                mActivity.mWebview.Visibility = ViewStates.Visible;
            }

            public override void DoUpdateVisitedHistory(WebView view, string url, bool isReload)
            {
                base.DoUpdateVisitedHistory(view, url, isReload);
                if (!mIsPageFinished)
                {
                    mRedirectedCount += 1;
                }
            }

            public override void OnFormResubmission(WebView view, Message dontResend, Message resend)
            {
                // Always resends, so a reload of a POSTed page repeats the submission without
                // asking the user.
                resend.SendToTarget();
                return;
            }
        }

        public class MyWebChromeClient : WebChromeClient
        {
            Help m_Activity;
            WebView mWebView;
            public static Java.IO.File FileName { get; private set; }
            public MyWebChromeClient(Help activity, WebView webView)
            {
                m_Activity = activity;
                mWebView = webView;
            }

            /// <summary>
            /// The new WebView is never added to the layout; it exists only to receive the page's
            /// new window through the transport message. Returning true tells the main WebView a
            /// window was supplied.
            /// </summary>
            public override bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg)
            {
                mWebView.RemoveAllViews();
                WebView newWebView = new WebView(m_Activity);
                newWebView.SetWebViewClient(new RssWebViewClient(m_Activity));
                WebView.WebViewTransport transport = (WebView.WebViewTransport)resultMsg.Obj;
                transport.WebView= newWebView;
                resultMsg.SendToTarget();
                return true;
            }

            public override bool OnConsoleMessage(ConsoleMessage consoleMessage)
            {
                return base.OnConsoleMessage(consoleMessage);
            }

            public override void OnReceivedTouchIconUrl(WebView view, string url, bool precomposed)
            {
                base.OnReceivedTouchIconUrl(view, url, precomposed);
            }

            public override void OnShowCustomView(View view, ICustomViewCallback callback)
            {
                base.OnShowCustomView(view, callback);
            }

            #region Methods
            /// <summary>
            /// A ZenvoRo folder in the public Pictures directory, created with any missing parents
            /// on first use.
            /// </summary>
            Java.IO.File GetDirectoryForPictures()
            {
                Java.IO.File dir = new Java.IO.File(Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryPictures),
                                     "ZenvoRo");
                if (!dir.Exists())
                {
                    dir.Mkdirs();
                }
                return dir;
            }

            /// <summary>
            /// Whether an app on this device can take pictures.
            /// </summary>
            bool IsThereAnAppToTakePictures()
            {
                Intent intent = new Intent(MediaStore.ActionImageCapture);
                IList<Android.Content.PM.ResolveInfo> availableActivities =
                    m_Activity.PackageManager.QueryIntentActivities(intent,Android.Content.PM.PackageInfoFlags.MatchDefaultOnly);
                return availableActivities != null && availableActivities.Count > 0;
            }
            #endregion

        }

       

        private class RssWebViewClient : WebViewClient
        {
            Help mActivity;
            public RssWebViewClient(Help activity)
            {
                this.mActivity = activity;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // Returning false lets the detached WebView load the address itself, which
                // triggers OnPageStarted below.
                return false;
            }

            /// <summary>
            /// The first page start in the new window opens that address with ACTION_VIEW, outside
            /// the app, and the window stops loading.
            /// </summary>
            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                var uri = Android.Net.Uri.Parse(url);
                Intent intent = new Intent(Intent.ActionView);
                intent.SetData(uri);
                // Loading is stopped before the hand-off, so the page never renders in the
                // detached view. When no app can handle the address, the exception is swallowed
                // and nothing opens.
                view.StopLoading();
                try
                {
                    mActivity.StartActivity(intent);
                }
                catch (ActivityNotFoundException)
                {
                }
            }
        }
        #endregion
    }
}
