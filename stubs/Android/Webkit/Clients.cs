// Stand-in for the Android.Webkit callbacks: WebViewClient and WebChromeClient with Android's
// default behaviour, the request and error a page event carries, console messages, the
// geolocation prompt's callback and IValueCallback.
using System.Collections.Generic;
using System.IO;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Webkit
{
    public interface IValueCallback : IJavaObject
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    public enum ClientError
    {
        Unknown = -1, HostLookup = -2, UnsupportedAuthScheme = -3, Authentication = -4, ProxyAuthentication = -5,
        Connect = -6, Io = -7, Timeout = -8, RedirectLoop = -9, UnsupportedScheme = -10, FailedSslHandshake = -11,
        BadUrl = -12, File = -13, FileNotFound = -14, TooManyRequests = -15,
    }

    public enum CacheModes { Default = -1, Normal = 0, CacheElseNetwork = 1, NoCache = 2, CacheOnly = 3 }
    public enum MixedContentHandling { AlwaysAllow = 0, NeverAllow = 1, CompatibilityMode = 2 }

    public interface IWebResourceRequest : IJavaObject
    {
        Android.Net.Uri Url { get; }
        bool IsForMainFrame { get; }
        bool IsRedirect { get; }
        bool HasGesture { get; }
        string Method { get; }
        IDictionary<string, string> RequestHeaders { get; }
    }

    /// <summary>The request of one load, as the WebView hands it to its client.</summary>
    public partial class WebResourceRequest : Java.Lang.Object, IWebResourceRequest
    {
        readonly string url;
        public WebResourceRequest(string url, bool isForMainFrame, bool hasGesture)
        {
            this.url = url;
            IsForMainFrame = isForMainFrame;
            HasGesture = hasGesture;
        }
        internal IDictionary<string, string> Headers { get; set; }
        public Android.Net.Uri Url => Android.Net.Uri.Parse(url);
        public bool IsForMainFrame { get; }
        /// <summary>
        /// IsRedirect is always false and Method is always GET, whatever the load was; Android
        /// reports the real redirect state and HTTP method.
        /// </summary>
        public bool IsRedirect => false;
        public bool HasGesture { get; }
        public string Method => "GET";
        /// <summary>
        /// When no headers were set, each read returns a new empty dictionary, so additions to it
        /// are lost.
        /// </summary>
        public IDictionary<string, string> RequestHeaders => Headers ?? new Dictionary<string, string>();
    }

    public partial class WebResourceError : Java.Lang.Object
    {
        public WebResourceError(ClientError errorCode, string description) { ErrorCode = errorCode; Description = description; }
        public ClientError ErrorCode { get; }
        public string Description { get; }
        public Java.Lang.ICharSequence DescriptionFormatted => new Java.Lang.String(Description);
    }

    public partial class WebResourceResponse : Java.Lang.Object
    {
        public WebResourceResponse(string mimeType, string encoding, Stream data) { MimeType = mimeType; Encoding = encoding; Data = data; }
        public string MimeType { get; set; }
        public string Encoding { get; set; }
        public Stream Data { get; set; }
    }

    public partial class WebViewClient : Java.Lang.Object
    {
        public WebViewClient() { }

        /// <summary>Android's default: the request form asks the string form, which lets the page load.</summary>
        public virtual bool ShouldOverrideUrlLoading(WebView view, IWebResourceRequest request) => ShouldOverrideUrlLoading(view, request.Url.ToString());
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon) { }
        public virtual void OnPageFinished(WebView view, string url) { }
        public virtual void OnLoadResource(WebView view, string url) { }
        public virtual void DoUpdateVisitedHistory(WebView view, string url, bool isReload) { }
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, IWebResourceRequest request) => ShouldInterceptRequest(view, request.Url.ToString());
        public virtual WebResourceResponse ShouldInterceptRequest(WebView view, string url) => null;
        public virtual bool ShouldOverrideKeyEvent(WebView view, KeyEvent e) => false;
        public virtual void OnFormResubmission(WebView view, Message dontResend, Message resend) => dontResend?.SendToTarget();

        /// <summary>Android's default: a main-frame error goes on to the older form of the callback.</summary>
        public virtual void OnReceivedError(WebView view, IWebResourceRequest request, WebResourceError error)
        {
            if (request.IsForMainFrame) OnReceivedError(view, error.ErrorCode, error.Description, request.Url.ToString());
        }
        public virtual void OnReceivedError(WebView view, [GeneratedEnum] ClientError errorCode, string description, string failingUrl) { }
    }

    public partial class WebChromeClient : Java.Lang.Object
    {
        public WebChromeClient() { }

        public virtual void OnProgressChanged(WebView view, int newProgress) { }
        public virtual void OnReceivedTitle(WebView view, string title) { }
        public virtual void OnReceivedTouchIconUrl(WebView view, string url, bool precomposed) { }
        /// <summary>Android's default: no new window is made.</summary>
        public virtual bool OnCreateWindow(WebView view, bool isDialog, bool isUserGesture, Message resultMsg) => false;
        public virtual void OnCloseWindow(WebView window) { }
        public virtual void OnShowCustomView(View view, ICustomViewCallback callback) { }
        public virtual void OnHideCustomView() { }
        public virtual bool OnConsoleMessage(ConsoleMessage consoleMessage) => false;
        public virtual void OnGeolocationPermissionsShowPrompt(string origin, GeolocationPermissions.ICallback callback) { }
        public virtual void OnGeolocationPermissionsHidePrompt() { }

        public interface ICustomViewCallback : IJavaObject
        {
            void OnCustomViewHidden();
        }
    }

    public partial class ConsoleMessage : Java.Lang.Object
    {
        readonly string message, sourceId;
        readonly int lineNumber;
        readonly MessageLevel level;
        public ConsoleMessage(string message, string sourceId, int lineNumber, MessageLevel msgLevel)
        {
            this.message = message; this.sourceId = sourceId; this.lineNumber = lineNumber; level = msgLevel;
        }
        public string Message() => message;
        public string SourceId() => sourceId;
        public int LineNumber() => lineNumber;
        public MessageLevel InvokeMessageLevel() => level;

        public sealed partial class MessageLevel : Java.Lang.Object
        {
            readonly string name;
            MessageLevel(string name) { this.name = name; }
            public static MessageLevel Debug { get; } = new MessageLevel("DEBUG");
            public static MessageLevel Error { get; } = new MessageLevel("ERROR");
            public static MessageLevel Log { get; } = new MessageLevel("LOG");
            public static MessageLevel Tip { get; } = new MessageLevel("TIP");
            public static MessageLevel Warning { get; } = new MessageLevel("WARNING");
            public override string ToString() => name;
        }
    }

    public partial class GeolocationPermissions : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
            void Invoke(string origin, bool allow, bool retain);
        }
    }
}
