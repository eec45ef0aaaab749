/*
 * Opens a web page for one add-on tool, chosen by the static navType. OnCreate works out the title
 * and URL in one of two ways. The notifications center builds its URL from BUILDER_HOST and the
 * selected project's ID. Every other plan type looks up the tile list saved in user details under
 * KEY_DYNAMIC_TILES_COPY. It then sets session cookies, turns on JavaScript and DOM storage, shows
 * a loader and loads the page. NavTabWebViewClient hides the loader and shows the view once
 * loading finishes.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Newtonsoft.Json;
using ZenvoRo.Shared;
using static ZenvoRo.Shared.Customer;
using ZenvoRo.Droid.Utilities;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Shows the web tool of one add-on. Callers pick the tool by setting navType before they
    /// start this screen: the stored tile of that plan type gives the title and the page.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait, HardwareAccelerated = true)]
    public class NavTabWebviewActivity : MOActivity
    {
        /// <summary>
        /// Being static rather than an Intent extra, it is shared by all instances. Any OnCreate,
        /// including one after the screen is recreated, uses whatever value was assigned last.
        /// </summary>
        public static eSubscriptionPlanType navType;

        WebView mWebview;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.setGetAccessCompView);
            mWebview = FindViewById<WebView>(Resource.Id.webView);
            TextView webTitle = FindViewById<TextView>(Resource.Id.webTitle);
            webTitle.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Normal);
            FindViewById<ImageView>(Resource.Id.queAnsBack).Click += (o, e) => OnBackPressed();
            // Reload repeats the page currently shown, which may differ from the first url if the
            // user has navigated inside the tool.
            FindViewById<ImageView>(Resource.Id.viewRefresh).Click += (o, e) => mWebview.Reload();

            string url;
            // This plan type never reads the stored tiles, so it works even when no tile matches
            // it.
            if (navType == eSubscriptionPlanType.eNotificationsCenter)
            {
                webTitle.Text = Language.notifications_center;
                url = string.Format("{0}/dcc/mobile/project/{1}/notifications", MOApiUrls.BUILDER_HOST, LoggedInCustomer.SelectedProject.ProjectID);
            }
            else
            {
                var tiles = JsonConvert.DeserializeObject<List<TileDetail>>(Utility.GetUserDetails(this, AppConstant.KEY_DYNAMIC_TILES_COPY));
                // First throws InvalidOperationException when no tile matches; for example, a
                // navType whose integer value is 5 needs a stored tile whose PlanTypeID is 5.
                var tile = tiles.First(t => t.PlanTypeID == (int)navType);
                webTitle.Text = tile.TabName;
                url = tile.Url;
            }

            // The tool pages read the signed-in session from these cookies.
            Utility.SetBrowserCookies("_token", LoggedInCustomer.accessToken, mWebview);
            Utility.SetBrowserCookies("_user", LoggedInCustomer.userID, mWebview);
            mWebview.Settings.JavaScriptEnabled = true;
            mWebview.Settings.DomStorageEnabled = true;
            mWebview.SetWebViewClient(new NavTabWebViewClient(this));
            // The loader stays up until NavTabWebViewClient.OnPageFinished hides it.
            DisplayLoader(StringConstant.PROCESSING_TEXT);
            // The cookies and settings are applied before this call so that the first request
            // already carries the session.
            mWebview.LoadUrl(url);
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // Called after base.OnBackPressed so the slide animation applies to the screen that is
            // closing.
            OverridePendingTransition(Resource.Animation.slide_in_left, Resource.Animation.slide_out_right);
        }

        /// <summary>
        /// Keeps a reference to its activity so that page events can reach the activity's loader
        /// and loaded state.
        /// </summary>
        class NavTabWebViewClient : WebViewClient
        {
            NavTabWebviewActivity activity;

            public NavTabWebViewClient(NavTabWebviewActivity activity)
            {
                this.activity = activity;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // This runs after every finished load, including reloads, so HideLoader and
                // SetWebviewLoaded(true) may be called many times.
                activity.HideLoader();
                activity.SetWebviewLoaded(true);
                view.Visibility = ViewStates.Visible;
            }
        }
    }
}
