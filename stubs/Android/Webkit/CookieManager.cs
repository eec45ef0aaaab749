// Stand-in for Android.Webkit.CookieManager and CookieSyncManager: the WebViews' cookie store, kept
// per domain and path for real. Cookies with an expiry are kept in the device's data folder and
// outlive a restart; session cookies live as long as the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Host;

namespace Android.Webkit
{
    public partial class CookieManager : Java.Lang.Object
    {
        sealed class Cookie
        {
            public string Name, Value, Domain, Path = "/";
            public bool HostOnly, Secure, HttpOnly;
            public DateTime? Expires;   // null = a session cookie
        }

        static CookieManager instance;
        static AppProcess owner;
        readonly List<Cookie> cookies = new List<Cookie>();
        readonly string file;
        bool accept = true;
        readonly HashSet<WebView> thirdParty = new HashSet<WebView>();

        CookieManager(string file)
        {
            this.file = file;
            Load();
        }

        /// <summary>The process's one cookie store.</summary>
        public static CookieManager Instance
        {
            get
            {
                var process = AppProcess.Current;
                lock (typeof(CookieManager))
                {
                    if (instance == null || owner != process)
                    {
                        owner = process;
                        instance = new CookieManager(process == null ? null : Path.Combine(process.DataDir, "app_webview", "Cookies.json"));
                    }
                    return instance;
                }
            }
        }

        public virtual void SetAcceptCookie(bool accept) => this.accept = accept;
        public virtual bool AcceptCookie() => accept;
        public virtual void SetAcceptThirdPartyCookies(WebView webview, bool accept) { lock (thirdParty) { if (accept) thirdParty.Add(webview); else thirdParty.Remove(webview); } }
        public virtual bool AcceptThirdPartyCookies(WebView webview) { lock (thirdParty) return thirdParty.Contains(webview); }

        /// <summary>
        /// Sets one cookie for url, as a Set-Cookie header would ("name=value; Domain=…; Path=…;
        /// Max-Age=…; Expires=…; Secure; HttpOnly"). A url without a scheme is taken as http; a
        /// host with a leading dot (".example.com") makes a cookie for the domain and its subdomains.
        /// </summary>
        public virtual void SetCookie(string url, string value) => Set(url, value);

        public virtual void SetCookie(string url, string value, IValueCallback callback)
        {
            var ok = Set(url, value);
            if (callback != null) Post(() => callback.OnReceiveValue(new Java.Lang.Boolean(ok)));
        }

        /// <summary>The cookies a request to url would carry, "a=1; b=2", or null when there are none.</summary>
        public virtual string GetCookie(string url)
        {
            var matching = Matching(url)?.Select(c => c.Name + "=" + c.Value).ToList();
            return matching == null || matching.Count == 0 ? null : string.Join("; ", matching);
        }

        /// <summary>For the device's screen: the cookies a request to url would carry, with the domain each is set for.</summary>
        internal string Describe(string url)
        {
            var matching = Matching(url)?.Select(c => c.Name + "=" + c.Value + " (" + (c.HostOnly ? "" : ".") + c.Domain + ")").ToList();
            return matching == null || matching.Count == 0 ? null : string.Join("; ", matching);
        }

        List<Cookie> Matching(string url)
        {
            var target = Parse(url);
            if (target == null) return null;
            var now = DateTime.UtcNow;
            lock (cookies)
            {
                return cookies
                    .Where(c => c.Expires == null || c.Expires > now)
                    .Where(c => c.HostOnly ? target.Host.Equals(c.Domain, StringComparison.OrdinalIgnoreCase)
                                           : target.Host.Equals(c.Domain, StringComparison.OrdinalIgnoreCase) || target.Host.EndsWith("." + c.Domain, StringComparison.OrdinalIgnoreCase))
                    .Where(c => PathMatches(target.AbsolutePath, c.Path))
                    .Where(c => !c.Secure || target.Scheme == "https")
                    .OrderByDescending(c => c.Path.Length)
                    .ToList();
            }
        }

        public virtual bool HasCookies() { lock (cookies) return cookies.Any(c => c.Expires == null || c.Expires > DateTime.UtcNow); }

        public virtual void RemoveAllCookie() { lock (cookies) cookies.Clear(); Save(); }
        public virtual void RemoveAllCookies(IValueCallback callback)
        {
            bool any;
            lock (cookies) { any = cookies.Count > 0; cookies.Clear(); }
            Save();
            if (callback != null) Post(() => callback.OnReceiveValue(new Java.Lang.Boolean(any)));
        }
        public virtual void RemoveSessionCookie() { lock (cookies) cookies.RemoveAll(c => c.Expires == null); }
        public virtual void RemoveSessionCookies(IValueCallback callback)
        {
            int n;
            lock (cookies) n = cookies.RemoveAll(c => c.Expires == null);
            if (callback != null) Post(() => callback.OnReceiveValue(new Java.Lang.Boolean(n > 0)));
        }
        public virtual void RemoveExpiredCookie() { lock (cookies) cookies.RemoveAll(c => c.Expires != null && c.Expires <= DateTime.UtcNow); Save(); }

        /// <summary>Writes the cookies that have an expiry to the data folder.</summary>
        public virtual void Flush() => Save();

        static void Post(Action action)
        {
            var loop = AppProcess.Current?.Loop;
            if (loop != null) loop.Post(action); else action();
        }

        static System.Uri Parse(string url)
        {
            if (string.IsNullOrEmpty(url)) return null;
            if (!url.Contains("://")) url = "http://" + url;
            if (!System.Uri.TryCreate(url, UriKind.Absolute, out var uri)) return null;
            return uri;
        }

        static string HostOf(string url, out bool leadingDot)
        {
            var rest = url.Contains("://") ? url.Substring(url.IndexOf("://", StringComparison.Ordinal) + 3) : url;
            var end = rest.IndexOfAny(new[] { '/', '?', '#', ':' });
            var host = (end < 0 ? rest : rest.Substring(0, end)).ToLowerInvariant();
            leadingDot = host.StartsWith(".");
            return host.TrimStart('.');
        }

        static bool PathMatches(string requestPath, string cookiePath)
        {
            if (string.IsNullOrEmpty(requestPath)) requestPath = "/";
            if (requestPath == cookiePath) return true;
            if (!requestPath.StartsWith(cookiePath, StringComparison.Ordinal)) return false;
            return cookiePath.EndsWith("/") || requestPath[cookiePath.Length] == '/';
        }

        bool Set(string url, string header)
        {
            if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(header)) return false;
            var host = HostOf(url, out var leadingDot);
            if (host.Length == 0) return false;
            var uri = Parse(url);
            var parts = header.Split(';');
            var first = parts[0];
            var eq = first.IndexOf('=');
            var cookie = new Cookie
            {
                Name = (eq < 0 ? "" : first.Substring(0, eq)).Trim(),
                Value = (eq < 0 ? first : first.Substring(eq + 1)).Trim(),
                Domain = host,
                HostOnly = !leadingDot,
            };
            var defaultPath = uri?.AbsolutePath ?? "/";
            cookie.Path = defaultPath.LastIndexOf('/') <= 0 ? "/" : defaultPath.Substring(0, defaultPath.LastIndexOf('/'));
            bool maxAgeSeen = false;
            foreach (var part in parts.Skip(1))
            {
                var i = part.IndexOf('=');
                var key = (i < 0 ? part : part.Substring(0, i)).Trim().ToLowerInvariant();
                var val = i < 0 ? "" : part.Substring(i + 1).Trim();
                switch (key)
                {
                    case "domain":
                        var d = val.TrimStart('.').ToLowerInvariant();
                        // A cookie may name only the host's own domain or a parent of it.
                        if (d.Length == 0) break;
                        if (!(host == d || host.EndsWith("." + d))) return false;
                        cookie.Domain = d; cookie.HostOnly = false;
                        break;
                    case "path":
                        if (val.StartsWith("/")) cookie.Path = val;
                        break;
                    case "max-age":
                        if (long.TryParse(val, out var seconds)) { cookie.Expires = DateTime.UtcNow.AddSeconds(Math.Max(0, seconds)); maxAgeSeen = true; }
                        break;
                    case "expires":
                        if (!maxAgeSeen && DateTime.TryParse(val, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal, out var at))
                            cookie.Expires = at;
                        break;
                    case "secure": cookie.Secure = true; break;
                    case "httponly": cookie.HttpOnly = true; break;
                }
            }
            lock (cookies)
            {
                cookies.RemoveAll(c => c.Name == cookie.Name && string.Equals(c.Domain, cookie.Domain, StringComparison.OrdinalIgnoreCase) && c.Path == cookie.Path && c.HostOnly == cookie.HostOnly);
                // An expiry in the past deletes the cookie.
                if (cookie.Expires == null || cookie.Expires > DateTime.UtcNow) cookies.Add(cookie);
            }
            if (cookie.Expires != null) Save();
            return true;
        }

        void Load()
        {
            if (file == null || !File.Exists(file)) return;
            try
            {
                using var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file));
                foreach (var e in doc.RootElement.EnumerateArray())
                {
                    var c = new Cookie
                    {
                        Name = e.GetProperty("name").GetString(),
                        Value = e.GetProperty("value").GetString(),
                        Domain = e.GetProperty("domain").GetString(),
                        Path = e.GetProperty("path").GetString(),
                        HostOnly = e.GetProperty("hostOnly").GetBoolean(),
                        Secure = e.GetProperty("secure").GetBoolean(),
                        HttpOnly = e.GetProperty("httpOnly").GetBoolean(),
                        Expires = DateTime.SpecifyKind(new DateTime(e.GetProperty("expires").GetInt64()), DateTimeKind.Utc),
                    };
                    if (c.Expires > DateTime.UtcNow) cookies.Add(c);
                }
            }
            catch (System.Text.Json.JsonException) { }
        }

        void Save()
        {
            if (file == null) return;
            List<Cookie> persistent;
            lock (cookies) persistent = cookies.Where(c => c.Expires != null).ToList();
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using var stream = File.Create(file);
            using var w = new System.Text.Json.Utf8JsonWriter(stream, new System.Text.Json.JsonWriterOptions { Indented = true });
            w.WriteStartArray();
            foreach (var c in persistent)
            {
                w.WriteStartObject();
                w.WriteString("name", c.Name);
                w.WriteString("value", c.Value);
                w.WriteString("domain", c.Domain);
                w.WriteString("path", c.Path);
                w.WriteBoolean("hostOnly", c.HostOnly);
                w.WriteBoolean("secure", c.Secure);
                w.WriteBoolean("httpOnly", c.HttpOnly);
                w.WriteNumber("expires", c.Expires.Value.Ticks);
                w.WriteEndObject();
            }
            w.WriteEndArray();
        }
    }

    /// <summary>The pre-Lollipop way to persist cookies; here Sync writes the store as Flush does.</summary>
    public partial class CookieSyncManager : Java.Lang.Object
    {
        static CookieSyncManager instance;
        CookieSyncManager() { }
        /// <summary>
        /// The context is ignored, so a null one still gives the instance, whereas Android throws
        /// IllegalArgumentException for a null context.
        /// </summary>
        public static CookieSyncManager CreateInstance(Context context) => instance ??= new CookieSyncManager();
        /// <summary>
        /// Android throws IllegalStateException here; this stub throws a plain Java.Lang.Exception
        /// that carries that name only in its message, so a catch for IllegalStateException does
        /// not catch it.
        /// </summary>
        public static CookieSyncManager Instance => instance ?? throw new Java.Lang.Exception("java.lang.IllegalStateException: CookieSyncManager::createInstance() needs to be called before CookieSyncManager::getInstance()");
        public void Sync() => CookieManager.Instance.Flush();
        public void StartSync() { }
        public void StopSync() { }
        public void ResetSync() { }
    }
}
