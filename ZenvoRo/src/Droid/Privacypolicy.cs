/*
 * Shows a remote page inside a WebView in a portrait-only activity. A loader is shown on create
 * and hidden by the nested client when a page finishes. The client keeps a reference to the
 * activity so it can hide that loader and start an email intent for one specific mailto link.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using System;

namespace ZenvoRo.Droid
{
    [Activity(Label = "Privacypolicy", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Privacypolicy : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // TAG is assigned before base.OnCreate so it already holds this screen's value while
            // the base activity runs.
            this.TAG = Shared.StringConstant.PrivacyPolicy;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Privacy_policy);
            this.Window.SetSoftInputMode(SoftInput.AdjustResize);
            ImageView iv_back = FindViewById<ImageView>(Resource.Id.iv_back);
            iv_back.Click += delegate { OnBackPressed(); };
            DisplayLoader("");

            WebView webview = FindViewById<WebView>(Resource.Id.webview);
            webview.SetWebViewClient(new Webviewclient(this));   
            webview.Settings.JavaScriptEnabled = true;
            // Scale 1 together with overview mode and a wide viewport makes the page start zoomed
            // out to fit the screen width.
            webview.SetInitialScale(1);
            webview.Settings.LoadWithOverviewMode = true;
            webview.Settings.UseWideViewPort = true;
            webview.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
            webview.LoadUrl(Shared.StringConstant.PRIVACYPOLICY);
            webview.SetBackgroundColor(Color.Transparent);

        }
        private class Webviewclient : WebViewClient
        {
            Privacypolicy privacypolicy;
            public Webviewclient(Privacypolicy privacypolicy)
            {
                this.privacypolicy = privacypolicy;
            }

            public  override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
            }
            /// <summary>
            /// Always returns true, so the WebView never navigates on its own: the one matching
            /// mailto link opens an email app with a preset subject, and every other URL is loaded
            /// into this same view.
            /// </summary>
            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                if (url.ToLower().Contains("mailto:legal@sample-review.example"))
                {
                    var email = new Intent(Intent.ActionView);
                    email.SetData(Android.Net.Uri.Parse("mailto:legal@sample-vendor.example?subject=PrivacyPolicy"));
                    privacypolicy.StartActivity(email);
                }
                else
                {
                    view.LoadUrl(url);
                }
                return true;
            }

            /// <summary>
            /// Runs after each page load, including followed links, so every navigation ends by
            /// hiding the loader.
            /// </summary>
            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                privacypolicy.HideLoader();
            }

        }
    }
}
