using System.Linq;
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

            DisplayLoader("");
            LoadSignInPage(webView);
        }

        int SocialType => Intent.GetIntExtra("SocialType", 0);
        // The Tumblr request token's secret, which signs the access-token request.
        string requestTokenSecret;

        async void LoadSignInPage(WebView webView)
        {
            string url;
            switch (SocialType)
            {
                case (int)eSocialType.eTwitterTypeid:
                case (int)eSocialType.eTumblrTypeid:
                    // OAuth 1.0a: a signed request token first, then the network's authorize page.
                    bool twitter = SocialType == (int)eSocialType.eTwitterTypeid;
                    string reply = twitter ? await HttpUtility.GetTwitterToken(SocialClientId.twitterSecretKey, SocialClientId.twitterKey)
                        : await HttpUtility.GetTumblrToken(SocialClientId.thumblrSecretKey, SocialClientId.thumblrKey);
                    if (reply == null)
                    {
                        HideLoader();
                        Alertpopup(Language.try_again, Language.something_went_wrong, null);
                        return;
                    }
                    string[] pairs = reply.Split('&');
                    string Value(string key) => pairs.FirstOrDefault(p => p.StartsWith(key + "="))?.Substring(key.Length + 1);
                    requestTokenSecret = Value("oauth_token_secret");
                    url = (twitter ? "https://api.twitter.com" : "https://www.tumblr.com") + "/oauth/authorize?oauth_token=" + Value("oauth_token");
                    break;
                case (int)eSocialType.eLinkedinTypeid:
                    url = SocialParam.GetLinkedSignInUrl();
                    break;
                case (int)eSocialType.eGoogleReviewTypeid:
                    url = SocialParam.GetGoogleSignInUrl();
                    break;
                default:
                    // Facebook and Instagram sign in through the same Facebook dialog, with their own scopes.
                    url = SocialType == (int)eSocialType.eInstagramOfficial ? SocialParam.GetAndroidInstaUrl() : SocialParam.GetAndroidFBUrl();
                    break;
            }
            webView.LoadUrl(url);
        }

        /// <summary>
        /// The other networks come back to the dashboard's Callback.aspx: the token goes back in
        /// the form SocialList splits ("token|verifier", "token|verifier|secret", "code|redirect_uri"
        /// or the code). A denied sign-in carries none and closes the page without a result.
        /// </summary>
        void ReturnCallback(string url)
        {
            if (IsWebviewLoaded()) return;
            SetWebviewLoaded(true);
            var callback = Android.Net.Uri.Parse(url);
            string code = callback.GetQueryParameter("code"), token = callback.GetQueryParameter("oauth_token"), verifier = callback.GetQueryParameter("oauth_verifier");
            string result = SocialType == (int)eSocialType.eTwitterTypeid ? token + "|" + verifier
                : SocialType == (int)eSocialType.eTumblrTypeid ? token + "|" + verifier + "|" + requestTokenSecret
                : SocialType == (int)eSocialType.eLinkedinTypeid ? code + "|" + SocialClientId.LinkdeinCallBackUrl : code;
            if (string.IsNullOrEmpty(code) && string.IsNullOrEmpty(verifier))
            {
                SetResult(Result.Canceled);
            }
            else
            {
                Intent intent = new Intent();
                intent.PutExtra("token", result);
                SetResult(Result.Ok, intent);
            }
            Finish();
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
                if (url.StartsWith(MOApiUrls.DASHBOARDAPI + "/Callback.aspx"))
                {
                    page.ReturnCallback(url);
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
