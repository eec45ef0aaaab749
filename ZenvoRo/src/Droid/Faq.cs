/*
 * Shows the FAQ page in a portrait WebView with a close button. OnCreate sets the tag, runs the
 * base setup and inflates the layout. It then shows the loader and configures and loads the web
 * view. The nested client hides the loader when the page finishes, so the loader stays up until
 * then.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Webkit;
using ZenvoRo.Shared;
using Android.Views;
using Android.Content.PM;
using Android.Graphics;

namespace ZenvoRo.Droid
{
    [Activity(Label = "Faq", ScreenOrientation = ScreenOrientation.Portrait,
      HardwareAccelerated = true)]
    public class Faq : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // TAG is set before base.OnCreate so the base activity's creation already sees the FAQ
            // tag.
            TAG = StringConstant.Faq;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.faq);
            this.Window.SetSoftInputMode(SoftInput.StateHidden);
            ImageView closeBtn = FindViewById<ImageView>(Resource.Id.CloseWebView_action);

            closeBtn.Click += delegate
            {
                OnBackPressed();
            };

            WebView faq_webview = FindViewById<WebView>(Resource.Id.FaqWebView);
            // This loader is hidden only by Webviewclient.OnPageFinished, so the client must be
            // attached before LoadUrl for the callback to fire.
            DisplayLoader("");
            faq_webview.SetWebViewClient(new Webviewclient(this));
            faq_webview.Settings.JavaScriptEnabled = true;
            // Together with overview mode and the wide viewport, an initial scale of 1 lets the
            // page zoom out to fit the screen width.
            faq_webview.SetInitialScale(1);
            faq_webview.Settings.LoadWithOverviewMode = true;
            faq_webview.Settings.DefaultZoom = WebSettings.ZoomDensity.Far;
            faq_webview.Settings.SetSupportZoom(true);
            faq_webview.Settings.BuiltInZoomControls = false;
            faq_webview.Settings.SetLayoutAlgorithm(WebSettings.LayoutAlgorithm.NarrowColumns);
            faq_webview.Settings.SaveFormData = true;
            faq_webview.Settings.UseWideViewPort = true;
            // Cached content is used whenever it is available, and the network is used only when
            // it is not.
            faq_webview.Settings.CacheMode = CacheModes.CacheElseNetwork;
            faq_webview.Settings.DomStorageEnabled = true;
            faq_webview.Settings.SetAppCacheEnabled(true);
            faq_webview.Settings.SetRenderPriority(WebSettings.RenderPriority.High);
            // KitKat and later render the page on a hardware layer, while older versions fall back
            // to a software layer.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                faq_webview.SetLayerType(LayerType.Hardware, null);
            }
            else
            {
                faq_webview.SetLayerType(LayerType.Software, null);
            }

            faq_webview.LoadUrl(StringConstant.FAQURL);
            faq_webview.SetBackgroundColor(Color.Transparent);
        }

        class Webviewclient: WebViewClient
        {
            private Faq faq;

            public Webviewclient(Faq faq)
            {
                this.faq = faq;
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                // Closes the loader opened in OnCreate on the activity that was passed to the
                // constructor.
                faq.HideLoader();
            }
        }
    }
}
