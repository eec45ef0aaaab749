// Stand-in for the company's servers and the sign-in services: the web server, which answers every host by its Host header and path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace ZenvoRo.Backend
{
    public sealed class BackendServer : IAsyncDisposable
    {
        readonly WebApplication app;
        readonly Company company;
        readonly SignIn signIn;

        public string Url { get; private set; }
        public BackendData Data { get; }
        /// <summary>One line per request: "GET host/path -> 200".</summary>
        public event Action<string> RequestHandled;

        BackendServer(WebApplication app, BackendData data)
        {
            this.app = app;
            Data = data;
            company = new Company(data);
            signIn = new SignIn(data);
        }

        public static async Task<BackendServer> StartAsync(string url = "http://127.0.0.1:0", string dataFile = null)
        {
            var data = BackendData.Load(dataFile);
            var builder = WebApplication.CreateSlimBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls(url);
            var app = builder.Build();
            var server = new BackendServer(app, data);
            app.Run(server.HandleAsync);
            await app.StartAsync();
            server.Url = app.Urls.First().TrimEnd('/');
            return server;
        }

        public Task StopAsync() => app.StopAsync();

        /// <summary>Completes when the server stops (StopAsync, or Ctrl+C / SIGTERM when run as a program).</summary>
        public Task WaitForShutdownAsync() => app.WaitForShutdownAsync();

        public async ValueTask DisposeAsync()
        {
            await app.StopAsync();
            await app.DisposeAsync();
        }

        async Task HandleAsync(HttpContext ctx)
        {
            string body;
            using (var reader = new StreamReader(ctx.Request.Body, Encoding.UTF8))
                body = await reader.ReadToEndAsync();
            var req = new Req
            {
                Method = ctx.Request.Method.ToUpperInvariant(),
                Host = (ctx.Request.Host.Host ?? "").ToLowerInvariant(),
                Path = ctx.Request.Path.Value ?? "/",
                RawQuery = ctx.Request.QueryString.Value ?? "",
                Body = body,
                Headers = ctx.Request.Headers.ToDictionary(h => h.Key, h => h.Value.ToString(), StringComparer.OrdinalIgnoreCase),
            };
            Reply reply;
            try
            {
                lock (Data.Sync)
                    reply = Route(req);
            }
            catch (Exception e)
            {
                reply = Reply.Text(500, "stand-in error: " + e);
            }
            RequestHandled?.Invoke($"{req.Method} {req.Host}{req.Path}{req.RawQuery} -> {reply.Status}");
            ctx.Response.StatusCode = reply.Status;
            if (reply.Location != null) ctx.Response.Headers["Location"] = reply.Location;
            ctx.Response.ContentType = reply.ContentType;
            await ctx.Response.Body.WriteAsync(reply.Body);
        }

        Reply Route(Req req)
        {
            string host = req.Host;
            switch (host)
            {
                case "api.dev.reseller.example":
                case "api.reseller.example":
                case "api.stage.reseller.example":
                case "api.qa.reseller.example":
                    return company.Reseller(req);
                case "m.facebook.com":
                case "www.facebook.com":
                case "graph.facebook.com":
                    return signIn.Facebook(req);
                case "accounts.google.com":
                case "www.googleapis.com":
                case "oauth2.googleapis.com":
                case "mybusiness.googleapis.com":
                    return signIn.Google(req);
                case "api.twitter.com":
                    return signIn.Twitter(req);
                case "www.tumblr.com":
                case "api.tumblr.com":
                    return signIn.Tumblr(req);
                case "www.linkedin.com":
                case "api.linkedin.com":
                    return signIn.LinkedIn(req);
            }
            int dot = host.IndexOf('.');
            if (dot > 0)
            {
                string label = host.Substring(0, dot), domain = host.Substring(dot + 1);
                if (Data.PartnersByDomain(domain).Any())
                {
                    switch (label)
                    {
                        case "websiteoutputapi":
                        case "administrationapi":
                        case "appsettingapi":
                        case "contentdelieveryapi":
                        case "builderapi":
                            return company.Envelope(req, label, domain);
                        case "api":
                            return company.ProjectApi(req, domain);
                        case "cdn":
                            return company.Cdn(req);
                        case "create":
                        case "dashboard":
                        case "www":
                            // Every GET to these hosts gets the same placeholder page, whose
                            // heading is only the host and path, instead of the real site's
                            // content; any other method gets 405.
                            return req.Method == "GET"
                                ? Reply.Html($"<html><head><title>{host}</title></head><body><h1>{host}{req.Path}</h1></body></html>")
                                : Reply.Text(405, "method not allowed");
                    }
                }
            }
            return Reply.Text(404, $"the stand-in does not serve {host}{req.Path}");
        }
    }

    /// <summary>One request as the handlers see it.</summary>
    public sealed class Req
    {
        public string Method, Host, Path, RawQuery, Body;
        public Dictionary<string, string> Headers;
        Dictionary<string, string> query;

        /// <summary>The query: split on '&' and the first '=', percent-decoded ('+' kept), since the app does not escape its values.</summary>
        public Dictionary<string, string> Query => query ??= Pairs(RawQuery.TrimStart('?'));
        public string Q(string key) => Query.TryGetValue(key, out var v) ? v : null;
        public string Header(string key) => Headers.TryGetValue(key, out var v) ? v : null;

        public static Dictionary<string, string> Pairs(string text, bool unescape = true)
        {
            var d = new Dictionary<string, string>(StringComparer.Ordinal);
            foreach (var part in (text ?? "").Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string k = eq < 0 ? part : part.Substring(0, eq), v = eq < 0 ? "" : part.Substring(eq + 1);
                d[unescape ? Unescape(k) : k] = unescape ? Unescape(v) : v;
            }
            return d;
        }

        static string Unescape(string s)
        {
            try { return Uri.UnescapeDataString(s); } catch { return s; }
        }
    }

    public sealed class Reply
    {
        public int Status = 200;
        public string ContentType = "application/json; charset=utf-8";
        public byte[] Body = Array.Empty<byte>();
        public string Location;

        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        public static Reply Json(JsonNode node, int status = 200) => new Reply { Status = status, Body = Encoding.UTF8.GetBytes(node?.ToJsonString(Plain) ?? "null") };
        public static Reply Text(int status, string text, string type = "text/plain; charset=utf-8") => new Reply { Status = status, ContentType = type, Body = Encoding.UTF8.GetBytes(text) };
        public static Reply Html(string html) => Text(200, html, "text/html; charset=utf-8");
        public static Reply Form(string body, int status = 200) => Text(status, body, "application/x-www-form-urlencoded");
        public static Reply Redirect(string location) => new Reply { Status = 302, ContentType = "text/html; charset=utf-8", Location = location, Body = Encoding.UTF8.GetBytes($"<a href=\"{location}\">{location}</a>") };
        public static Reply Bytes(byte[] bytes, string type) => new Reply { ContentType = type, Body = bytes };
    }
}
