// Stand-in for Java.Net: URL and its connections send through the device's network (the same
// routing as AndroidClientHandler, Net/Net.cs), blocking as Java does; HttpCookie as a value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Host;

namespace Java.Net
{
    public class MalformedURLException : Java.IO.IOException
    {
        public MalformedURLException(string message) : base(message) { }
    }

    public class UnknownHostException : Java.IO.IOException
    {
        public UnknownHostException(string message) : base(message) { }
    }

    public partial class URL : Java.Lang.Object
    {
        readonly System.Uri uri;

        public URL(string spec)
        {
            if (spec == null || !System.Uri.TryCreate(spec, UriKind.Absolute, out uri) || string.IsNullOrEmpty(uri.Scheme))
                throw new MalformedURLException(spec == null ? "null" : "no protocol: " + spec);
            // Java's URL also accepts ftp and jar; here any protocol but http, https and file
            // throws.
            if (uri.Scheme != "http" && uri.Scheme != "https" && uri.Scheme != "file")
                throw new MalformedURLException("unknown protocol: " + uri.Scheme);
        }

        public string Protocol => uri.Scheme;
        public string Host => uri.Host;
        public int Port => uri.IsDefaultPort ? -1 : uri.Port;
        public string Path => uri.AbsolutePath;
        public string Query => uri.Query.Length > 0 ? uri.Query.Substring(1) : null;
        public string File => uri.PathAndQuery;
        internal System.Uri Uri => uri;

        public virtual URLConnection OpenConnection() => uri.Scheme == "file" ? new URLConnection(this) : new HttpURLConnection(this);
        public Stream OpenStream() => OpenConnection().InputStream;
        public override string ToString() => uri.OriginalString;
    }

    /// <summary>A connection to a URL; the request is made when its response is first read.</summary>
    public partial class URLConnection : Java.Lang.Object
    {
        protected readonly Dictionary<string, string> requestProperties = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        protected internal URLConnection(URL url) { URL = url; }

        public URL URL { get; }
        public virtual int ConnectTimeout { get; set; }
        public virtual int ReadTimeout { get; set; }
        public virtual bool DoInput { get; set; } = true;
        public virtual bool DoOutput { get; set; }
        public virtual bool UseCaches { get; set; } = true;
        /// <summary>
        /// No check on the connection state, while Java throws IllegalStateException when a
        /// property is set after connecting.
        /// </summary>
        public virtual void SetRequestProperty(string key, string value) => requestProperties[key] = value;
        public virtual void AddRequestProperty(string key, string value) => requestProperties[key] = requestProperties.TryGetValue(key, out var v) ? v + "," + value : value;
        /// <summary>
        /// Fixed at null and -1 whatever the file, unlike Java's file connection, which reports the
        /// file's type and size.
        /// </summary>
        public virtual string ContentType => null;
        public virtual int ContentLength => -1;
        public virtual void Connect() { }

        public virtual Stream InputStream
        {
            get
            {
                var path = URL.Uri.LocalPath;
                if (!System.IO.File.Exists(path)) throw new Java.IO.FileNotFoundException(path + ": open failed: ENOENT (No such file or directory)");
                return System.IO.File.OpenRead(path);
            }
        }
    }

    public partial class HttpURLConnection : URLConnection
    {
        public const int HttpOk = 200, HttpNotFound = 404, HttpUnauthorized = 401, HttpInternalError = 500;
        HttpResponseMessage response;
        byte[] body;

        protected internal HttpURLConnection(URL url) : base(url) { }

        public virtual string RequestMethod { get; set; } = "GET";
        public virtual bool InstanceFollowRedirects { get; set; } = true;

        public virtual int ResponseCode { get { Send(); return (int)response.StatusCode; } }
        public virtual string ResponseMessage { get { Send(); return response.ReasonPhrase; } }
        public override string ContentType { get { Send(); return response.Content.Headers.ContentType?.ToString(); } }
        public override int ContentLength { get { Send(); return body.Length; } }
        public virtual string GetHeaderField(string name)
        {
            Send();
            if (response.Headers.TryGetValues(name, out var v) || response.Content.Headers.TryGetValues(name, out v)) return string.Join(",", v);
            return null;
        }

        public override void Connect() => Send();
        public virtual void Disconnect() { response?.Dispose(); }

        /// <summary>The body of a successful response; for 400 and above Java throws, FileNotFoundException for 404 and 410.</summary>
        public override Stream InputStream
        {
            get
            {
                Send();
                var code = (int)response.StatusCode;
                if (code == 404 || code == 410) throw new Java.IO.FileNotFoundException(URL.ToString());
                if (code >= 400) throw new Java.IO.IOException("Server returned HTTP response code: " + code + " for URL: " + URL);
                return new MemoryStream(body, false);
            }
        }

        public virtual Stream ErrorStream => response != null && (int)response.StatusCode >= 400 ? new MemoryStream(body, false) : null;

        void Send()
        {
            if (response != null) return;
            var loop = AppProcess.Current?.Loop;
            if (loop != null && loop.IsCurrent) throw new Android.OS.NetworkOnMainThreadException();
            var target = URL.Uri;
            using var client = new HttpClient(new Xamarin.Android.Net.AndroidClientHandler());
            // Java times the connect and the read apart; here their sum becomes one HttpClient
            // timeout for each request.
            if (ReadTimeout > 0 || ConnectTimeout > 0) client.Timeout = TimeSpan.FromMilliseconds(ReadTimeout + ConnectTimeout);
            for (int hops = 0; ; hops++)
            {
                var request = new HttpRequestMessage(new HttpMethod(RequestMethod), target);
                foreach (var kv in requestProperties) request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                HttpResponseMessage r;
                try { r = client.SendAsync(request).GetAwaiter().GetResult(); }
                catch (HttpRequestException e) when (AppProcess.Current == null || !AppProcess.Current.Online)
                {
                    throw new UnknownHostException("Unable to resolve host \"" + URL.Host + "\": No address associated with hostname");
                }
                catch (HttpRequestException e) { throw new Java.IO.IOException(e.Message); }
                catch (TaskCanceledException) { throw new Java.IO.IOException("java.net.SocketTimeoutException: timeout"); }
                var code = (int)r.StatusCode;
                // HttpURLConnection follows redirects within the same protocol.
                if (InstanceFollowRedirects && code >= 300 && code < 400 && r.Headers.Location != null && hops < 5)
                {
                    var next = r.Headers.Location.IsAbsoluteUri ? r.Headers.Location : new System.Uri(target, r.Headers.Location);
                    if (next.Scheme == target.Scheme) { target = next; r.Dispose(); continue; }
                }
                response = r;
                body = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                return;
            }
        }
    }

    /// <summary>java.net.HttpCookie as a value: ToString gives the Cookie header form of its version.</summary>
    public partial class HttpCookie : Java.Lang.Object
    {
        public HttpCookie(string name, string value)
        {
            name = name?.Trim();
            // Java also rejects reserved attribute names such as Path or Domain as cookie names;
            // this check does not, and it throws Java.Lang.Exception rather than an
            // IllegalArgumentException type.
            if (string.IsNullOrEmpty(name) || name.StartsWith("$") || name.IndexOfAny(new[] { ',', ';', ' ', '\t', '=' }) >= 0)
                throw new Java.Lang.Exception("java.lang.IllegalArgumentException: Illegal cookie name");
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public string Value { get; set; }
        public string Domain { get; set; }
        public string Path { get; set; }
        public int Version { get; set; } = 1;
        public long MaxAge { get; set; } = -1;
        public string Comment { get; set; }
        public string CommentURL { get; set; }
        public string Portlist { get; set; }
        public bool Secure { get; set; }
        public bool HttpOnly { get; set; }
        public bool Discard { get; set; }
        /// <summary>
        /// Only a MaxAge of zero counts as expired; Java also compares the time since creation with
        /// MaxAge.
        /// </summary>
        public bool HasExpired => MaxAge == 0;

        /// <summary>Version 0: name=value. Version 1: name="value";$Path="…";$Domain="…";$Port="…".</summary>
        public override string ToString()
        {
            if (Version <= 0) return Name + "=" + Value;
            var s = Name + "=\"" + Value + "\"";
            if (Path != null) s += ";$Path=\"" + Path + "\"";
            if (Domain != null) s += ";$Domain=\"" + Domain + "\"";
            if (Portlist != null) s += ";$Port=\"" + Portlist + "\"";
            return s;
        }
    }
}

namespace Android.OS
{
    public class NetworkOnMainThreadException : Java.Lang.RuntimeException
    {
        public NetworkOnMainThreadException() : base("android.os.NetworkOnMainThreadException") { }
    }
}
