// Stand-in for Android.Webkit.WebView: a renderer that is not rebuilt. It records what it is asked
// to load (its address, history, data, scripts, headers) and reports the page events of each load
// to its WebViewClient and WebChromeClient on the UI loop; the device's screen shows its address.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Webkit
{
    public partial class WebView : AbsoluteLayout
    {
        readonly List<string> history = new List<string>();
        int index = -1;
        long generation;       // pending loads of an older generation are dropped by StopLoading and Destroy
        bool destroyed;

        public WebView(Context context) : base(context) { }
        public WebView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public WebView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public WebView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public WebSettings Settings { get; } = new WebSettings();
        public WebViewClient WebViewClient { get; private set; }
        public WebChromeClient WebChromeClient { get; private set; }
        /// <summary>The address of the page shown now; null before the first load commits.</summary>
        public string Url { get; private set; }
        public string OriginalUrl { get; private set; }
        public int Progress { get; private set; }
        public bool IsPaused { get; private set; }
        public bool IsDestroyed => destroyed;
        public int InitialScale { get; private set; }

        // What the page was given, for the device and tests to read.
        /// <summary>Every load the page made, in order: the address, and for data the data itself.</summary>
        public readonly List<string> Loads = new List<string>();
        public string Data { get; private set; }
        public IDictionary<string, string> Headers { get; private set; }
        public readonly List<string> Scripts = new List<string>();
        public readonly Dictionary<string, Java.Lang.Object> JavascriptInterfaces = new Dictionary<string, Java.Lang.Object>();
        /// <summary>Why the current page did not load (no network, unknown scheme); null when it did.</summary>
        public string Error { get; private set; }
        public static bool WebContentsDebuggingEnabled { get; private set; }

        public virtual void SetWebViewClient(WebViewClient client) { CheckThread(); WebViewClient = client; }
        public virtual void SetWebChromeClient(WebChromeClient client) { CheckThread(); WebChromeClient = client; }
        public static void SetWebContentsDebuggingEnabled(bool enabled) => WebContentsDebuggingEnabled = enabled;
        public virtual void SetInitialScale(int scaleInPercent) => InitialScale = scaleInPercent;

        public virtual void LoadUrl(string url) => LoadUrl(url, null);

        public virtual void LoadUrl(string url, IDictionary<string, string> additionalHttpHeaders)
        {
            CheckThread();
            if (url == null) return;
            if (url.StartsWith("javascript:", StringComparison.OrdinalIgnoreCase))
            {
                Scripts.Add(url.Substring("javascript:".Length));
                return;
            }
            Start(url, null, additionalHttpHeaders, reload: false, push: true);
        }

        public virtual void LoadData(string data, string mimeType, string encoding)
        {
            CheckThread();
            var url = "data:" + (mimeType ?? "text/html") + (string.Equals(encoding, "base64", StringComparison.OrdinalIgnoreCase) ? ";base64" : "") + "," + data;
            Start(url, data ?? "", null, reload: false, push: true);
        }

        public virtual void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            CheckThread();
            Start(baseUrl ?? "about:blank", data ?? "", null, reload: false, push: true);
        }

        public virtual void Reload()
        {
            CheckThread();
            if (Url != null) Start(Url, Data, Headers, reload: true, push: false);
        }

        public virtual void StopLoading() { CheckThread(); generation++; }

        public virtual bool CanGoBack() => index > 0;
        public virtual bool CanGoForward() => index >= 0 && index < history.Count - 1;
        public virtual void GoBack() { CheckThread(); if (CanGoBack()) { index--; Start(history[index], null, null, reload: false, push: false); } }
        public virtual void GoForward() { CheckThread(); if (CanGoForward()) { index++; Start(history[index], null, null, reload: false, push: false); } }
        public virtual void ClearHistory()
        {
            CheckThread();
            if (index < 0) return;
            var current = history[index];
            history.Clear();
            history.Add(current);
            index = 0;
        }
        public virtual void ClearCache(bool includeDiskFiles) { }
        public virtual void ClearFormData() { }

        /// <summary>The script is kept, not run: the callback gets "null", as for a script that returns nothing.</summary>
        public virtual void EvaluateJavascript(string script, IValueCallback resultCallback)
        {
            CheckThread();
            Scripts.Add(script);
            if (resultCallback != null) AppProcess.Current.Loop.Post(() => resultCallback.OnReceiveValue(new Java.Lang.String("null")));
        }

        public virtual void AddJavascriptInterface(Java.Lang.Object @object, string name) { CheckThread(); JavascriptInterfaces[name] = @object; }
        public virtual void RemoveJavascriptInterface(string name) { CheckThread(); JavascriptInterfaces.Remove(name); }

        public virtual void OnPause() => IsPaused = true;
        public virtual void OnResume() => IsPaused = false;
        public virtual void Destroy() { destroyed = true; generation++; }

        /// <summary>
        /// The page goes to url by itself, as after a person taps a link or a provider redirects:
        /// the client's ShouldOverrideUrlLoading decides first; true keeps the page where it is.
        /// Without a client the link is handed to the system, as Android does.
        /// </summary>
        public void Navigate(string url)
        {
            var loop = AppProcess.Current.Loop;
            loop.Post(() =>
            {
                if (destroyed) return;
                var client = WebViewClient;
                if (client == null)
                {
                    var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url)).AddCategory(Intent.CategoryBrowsable);
                    try { Context.StartActivity(intent); } catch (ActivityNotFoundException) { }
                    return;
                }
                if (client.ShouldOverrideUrlLoading(this, new WebResourceRequest(url, isForMainFrame: true, hasGesture: true))) return;
                Commit(url, null, null, reload: false, push: true, generation);
            });
        }

        /// <summary>
        /// The page opens url in a new window (target=_blank, window.open). Without multiple-window
        /// support it loads here; with it, the chrome client's OnCreateWindow hands back the new
        /// window's WebView through the message's transport, and that WebView loads url.
        /// </summary>
        public void OpenWindow(string url)
        {
            AppProcess.Current.Loop.Post(() =>
            {
                if (destroyed) return;
                if (!Settings.SupportMultipleWindows) { LoadUrl(url); return; }
                var transport = new WebViewTransport();
                WebChromeClient?.OnCreateWindow(this, false, true, Android.OS.Message.Obtain(new Android.OS.Handler(m => transport.WebView?.LoadUrl(url)), 0, transport));
            });
        }

        public override string DeviceDescription()
        {
            var cookies = Url != null && Url.StartsWith("http", StringComparison.OrdinalIgnoreCase) ? CookieManager.Instance.Describe(Url) : null;
            return "page=" + (Url ?? "(blank)") + (Error != null ? " (" + Error + ")" : "") + (Loads.Count > 1 ? " loads=" + Loads.Count : "") + (cookies != null ? " cookies: " + cookies : "");
        }

        void Start(string url, string data, IDictionary<string, string> headers, bool reload, bool push)
        {
            var token = generation;
            AppProcess.Current.Loop.Post(() => Commit(url, data, headers, reload, push, token));
        }

        /// <summary>One load: the request, the page start, and (on a later turn of the loop) its end.</summary>
        void Commit(string url, string data, IDictionary<string, string> headers, bool reload, bool push, long token)
        {
            if (destroyed || token != generation) return;
            var client = WebViewClient;
            var request = new WebResourceRequest(url, isForMainFrame: true, hasGesture: false) { Headers = headers };
            client?.ShouldInterceptRequest(this, request);
            if (push && (index < 0 || history[index] != url))
            {
                if (index < history.Count - 1) history.RemoveRange(index + 1, history.Count - index - 1);
                history.Add(url);
                index = history.Count - 1;
            }
            if (OriginalUrl == null || !reload) OriginalUrl = url;
            Url = url;
            Data = data;
            Headers = headers;
            Error = Failure(url);
            Loads.Add(data == null ? url : url + " data=" + data);
            Progress = 10;
            client?.OnPageStarted(this, url, null);
            client?.DoUpdateVisitedHistory(this, url, reload);
            WebChromeClient?.OnProgressChanged(this, 10);
            AppProcess.Current.Loop.Post(() =>
            {
                if (destroyed) return;
                if (Error != null && Url == url)
                    WebViewClient?.OnReceivedError(this, request, new WebResourceError(Error == "offline" ? ClientError.HostLookup : ClientError.UnsupportedScheme,
                        Error == "offline" ? "net::ERR_INTERNET_DISCONNECTED" : "net::ERR_UNKNOWN_URL_SCHEME"));
                Progress = 100;
                WebChromeClient?.OnProgressChanged(this, 100);
                WebViewClient?.OnPageFinished(this, url);
            });
        }

        static string Failure(string url)
        {
            var scheme = Android.Net.Uri.Parse(url).Scheme?.ToLowerInvariant();
            switch (scheme)
            {
                case "http":
                case "https":
                    return AppProcess.Current.Online ? null : "offline";
                case "data":
                case "about":
                case "file":
                    return null;
                default:
                    return "unknown scheme";
            }
        }

        static void CheckThread()
        {
            var loop = AppProcess.Current?.Loop;
            if (loop != null && !loop.IsCurrent)
                throw new Java.Lang.RuntimeException("java.lang.RuntimeException: java.lang.Throwable: A WebView method was called on thread '" + System.Threading.Thread.CurrentThread.Name + "'. All WebView methods must be called on the same thread. (Expected Looper Looper (main) called on main)");
        }

        /// <summary>Hands a new window's WebView back to the page that opened it (WebChromeClient.OnCreateWindow).</summary>
        public partial class WebViewTransport : Java.Lang.Object
        {
            public WebViewTransport() { }
            public WebView WebView { get; set; }
        }
    }
}

namespace Android.Widget
{
    public partial class AbsoluteLayout : Android.Views.ViewGroup
    {
        public AbsoluteLayout(Context context) : base(context) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public AbsoluteLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { }
        public AbsoluteLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
