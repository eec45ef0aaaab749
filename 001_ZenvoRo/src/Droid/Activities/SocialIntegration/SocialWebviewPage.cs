using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid.Activities.SocialIntegration
{
    /// <summary>
    /// The sign-in page of one social network, started for a result with the extra "SocialType"
    /// (1051, 1052, 16699, 16824, 29154 or 33622; the request code is the same number). On
    /// success it returns Ok with the extra "token".
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SocialWebviewPage : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SocialWebviewPage);

            WebView webView = FindViewById<WebView>(Resource.Id.socialWebView);
            webView.Settings.JavaScriptEnabled = true;
            webView.SetWebViewClient(new SocialWebViewClient(this));

            // Facebook and Instagram sign in through the same Facebook dialog, with their own scopes.
            string url = Intent.GetIntExtra("SocialType", 0) == (int)eSocialType.eInstagramOfficial
                ? SocialParam.GetAndroidInstaUrl() : SocialParam.GetAndroidFBUrl();
            DisplayLoader("");
            webView.LoadUrl(url);
        }

        /// <summary>
        /// The provider sends the page to its redirect URL once the person has signed in. The
        /// token (or "access_denied") goes back to the caller; the loaded flag makes sure it goes
        /// back only once.
        /// </summary>
        void ReturnToken(string url)
        {
            if (IsWebviewLoaded()) return;
            SetWebviewLoaded(true);
            string token = "access_denied";
            int start = url.IndexOf("access_token=");
            if (start >= 0)
            {
                token = url.Substring(start + "access_token=".Length).Split('&')[0];
            }
            Intent intent = new Intent();
            intent.PutExtra("token", token);
            SetResult(Result.Ok, intent);
            Finish();
        }

        class SocialWebViewClient : WebViewClient
        {
            SocialWebviewPage page;

            public SocialWebViewClient(SocialWebviewPage page)
            {
                this.page = page;
            }

            public override bool ShouldOverrideUrlLoading(WebView view, string url)
            {
                if (url.StartsWith(MOApiUrls.BUILDER_HOST + "/Default2.aspx"))
                {
                    page.ReturnToken(url);
                    return true;
                }
                return false;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);
                page.HideLoader();
            }
        }
    }
}
