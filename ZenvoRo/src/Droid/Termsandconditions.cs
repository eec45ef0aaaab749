/*
 * Shows the terms page from TERMSURL in a WebView zoomed to fit the screen, behind a loader that
 * hides when a page finishes. The nested client decides where each link goes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// The terms and conditions page, opened from the side menu.
    /// </summary>
    [Activity(Label = "Termsandconditions", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Termsandconditions : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.TermsCondition;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.termsandconditions);
            ImageView iv_back = FindViewById<ImageView>(Resource.Id.iv_back);
            iv_back.Click += delegate { OnBackPressed(); };
            // Hidden in OnPageFinished.
            DisplayLoader("");

            WebView webview = FindViewById<WebView>(Resource.Id.webview);
            webview.SetWebViewClient(new Webviewclient(this));
            webview.Settings.JavaScriptEnabled = true;
            // Together with LoadWithOverviewMode and UseWideViewPort, an initial scale of 1 zooms
            // the page out so its whole width fits the screen.
            webview.SetInitialScale(1);
            webview.Settings.LoadWithOverviewMode = true;
            webview.Settings.UseWideViewPort = true;
            webview.LoadUrl(StringConstant.TERMSURL);
            webview.SetBackgroundColor(Color.Transparent);
        }

        /// <summary>
        /// Mail links go to the mail app; every other link loads in this same view.
        /// </summary>
        private class Webviewclient : WebViewClient
        {
            Termsandconditions terms;
            public Webviewclient(Termsandconditions terms)
            {
                this.terms = terms;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                // ToLower also matches links written as "MAILTO:". Android's StartActivity throws
                // ActivityNotFoundException when no app can handle the mail link.
                if (url.ToLower().StartsWith("mailto:"))
                {
                    terms.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)));
                }
                else
                {
                    view.LoadUrl(url);
                }
                // Returning true means the WebView does not load the URL itself; non-mail links
                // load only through the explicit LoadUrl above.
                return true;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // This runs for each finished page, including pages opened from links, although
                // the loader is shown only once in OnCreate.
                terms.HideLoader();
            }
        }
    }
}
