// Stand-in for Android.Net and the device's network. With the device's network setting unset the
// device is offline; otherwise every request goes to that address with its host in the Host header.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Host;

namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly string text;
        readonly System.Uri uri;
        Uri(string text)
        {
            this.text = text;
            System.Uri.TryCreate(text, UriKind.Absolute, out uri);
        }
        public static Uri Parse(string uriString) => new Uri(uriString ?? "");
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public static string Encode(string s) => System.Uri.EscapeDataString(s ?? "");
        public static string Decode(string s) => System.Uri.UnescapeDataString(s ?? "");
        public string Scheme => uri?.Scheme ?? (text.Contains(':') ? text.Substring(0, text.IndexOf(':')) : null);
        public string Host => uri != null && uri.HostNameType != UriHostNameType.Unknown && uri.Host.Length > 0 ? uri.Host : null;
        public int Port => uri?.IsDefaultPort == false ? uri.Port : -1;
        public string Path => uri?.AbsolutePath;
        public string EncodedPath => uri?.AbsolutePath;
        public string Query => uri == null || uri.Query.Length == 0 ? null : System.Uri.UnescapeDataString(uri.Query.Substring(1));
        public string EncodedQuery => uri == null || uri.Query.Length == 0 ? null : uri.Query.Substring(1);
        public string Fragment => uri == null || uri.Fragment.Length == 0 ? null : System.Uri.UnescapeDataString(uri.Fragment.Substring(1));
        public string EncodedFragment => uri == null || uri.Fragment.Length == 0 ? null : uri.Fragment.Substring(1);
        public IList<string> PathSegments => (Path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries).ToList();
        public string LastPathSegment => PathSegments.LastOrDefault();
        public string GetQueryParameter(string key)
        {
            var q = EncodedQuery;
            if (q == null) return null;
            foreach (var pair in q.Split('&'))
            {
                var i = pair.IndexOf('=');
                var name = System.Uri.UnescapeDataString(i < 0 ? pair : pair.Substring(0, i));
                if (name == key) return i < 0 ? "" : System.Uri.UnescapeDataString(pair.Substring(i + 1).Replace('+', ' '));
            }
            return null;
        }
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }

    public enum ConnectivityType { Mobile = 0, Wifi = 1 }

    public partial class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo => AppProcess.Current.Online ? new NetworkInfo() : null;
    }

    public partial class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected => true;
        public bool IsConnectedOrConnecting => true;
        public bool IsAvailable => true;
        public ConnectivityType Type => ConnectivityType.Wifi;
    }

    /// <summary>Where the device's requests go: the network setting, with the original host kept in the Host header.</summary>
    public static class DeviceNetwork
    {
        public static HttpRequestMessage Route(HttpRequestMessage request)
        {
            var process = AppProcess.Current;
            if (process == null || !process.Online)
                throw new HttpRequestException("java.net.UnknownHostException: Unable to resolve host \"" + request.RequestUri?.Host + "\": No address associated with hostname");
            var original = request.RequestUri;
            var target = new System.Uri(new System.Uri(process.NetworkBase), original.PathAndQuery);
            request.RequestUri = target;
            request.Headers.Host = original.IsDefaultPort ? original.Host : original.Authority;
            request.Headers.TryAddWithoutValidation("X-Original-Scheme", original.Scheme);
            return request;
        }

        public static System.Net.Http.HttpClient Client() => new System.Net.Http.HttpClient(new Xamarin.Android.Net.AndroidClientHandler());

        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<global::Android.Widget.ImageView, string> latestImage = new();

        /// <summary>
        /// The image loaders' stand-ins (Glide, FFImageLoading): a web address is fetched through the
        /// device's network off the UI thread, and the view shows it only when an image comes back and
        /// no later load was started on the view; otherwise the view stays as it was. Another source
        /// (a file, a resource) shows at once.
        /// </summary>
        internal static void LoadImage(global::Android.Widget.ImageView view, string url)
        {
            if (string.IsNullOrEmpty(url)) return;
            latestImage.AddOrUpdate(view, url);
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                view.Source = url;
                return;
            }
            var loop = AppProcess.Current.Loop;
            loop.OperationStarted();
            Task.Run(async () =>
            {
                try
                {
                    using var client = Client();
                    var data = await client.GetByteArrayAsync(url);
                    if (global::Android.Graphics.BitmapFactory.DecodeByteArray(data, 0, data.Length) != null)
                        loop.Post(() => { if (latestImage.TryGetValue(view, out var latest) && latest == url) view.Source = url; });
                }
                catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException) { }
                finally { loop.OperationCompleted(); }
            });
        }
    }
}

namespace Xamarin.Android.Net
{
    /// <summary>Xamarin's native HTTP handler: here it sends through the device's network setting.</summary>
    public class AndroidClientHandler : HttpClientHandler
    {
        public AndroidClientHandler()
        {
            AllowAutoRedirect = false;
            UseCookies = false;
        }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            var loop = AppProcess.Current?.Loop;
            loop?.OperationStarted();
            try
            {
                global::Android.Net.DeviceNetwork.Route(request);
                var response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
                // The body is read while the request still counts as the app's work, so `wait` waits for it.
                await response.Content.LoadIntoBufferAsync().ConfigureAwait(false);
                return response;
            }
            finally { loop?.OperationCompleted(); }
        }
    }
}
