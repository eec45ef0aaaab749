// Stand-in for the sign-in services (Facebook, Google, Twitter, Tumblr, LinkedIn): what one step issues is what the next step accepts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using static ZenvoRo.Backend.Company;

namespace ZenvoRo.Backend
{
    /// <summary>
    /// The sign-in pages (Facebook dialog, Google/Twitter/Tumblr/LinkedIn authorize) do not show a form: a GET signs in at once
    /// as the service's first user in data.json, or the one named by login_hint=&lt;email, id or name&gt;, and redirects to the
    /// app's callback with what the next step needs. cancel=1 redirects with the service's "denied" answer instead.
    /// </summary>
    sealed class SignIn
    {
        readonly BackendData d;
        public SignIn(BackendData data) { d = data; }

        static string Enc(string s) => Uri.EscapeDataString(s ?? "");
        static string Append(string url, string query) => url + (url.Contains('?') ? "&" : "?") + query;

        Partner PartnerWithKey(string key, string value) =>
            string.IsNullOrEmpty(value) ? null : d.Partners.FirstOrDefault(p => p.SocialKey(key) == value);

        JsonObject PickUser(string service, string hint)
        {
            var users = d.SignInUsers(service).OfType<JsonObject>().ToList();
            if (!string.IsNullOrEmpty(hint))
                foreach (var u in users)
                    if (u.Any(kv => kv.Value is JsonValue v && string.Equals(Str(v), hint, StringComparison.OrdinalIgnoreCase)))
                        return u;
            return users.FirstOrDefault();
        }

        Grant GrantOf(string kind, string token) => string.IsNullOrEmpty(token) ? null : d.Grants.FirstOrDefault(g => g.Kind == kind && g.Token == token);

        Grant Issue(string kind, string token, string subject, string clientId, string secret = null)
        {
            var g = new Grant { Kind = kind, Token = token, Subject = subject, ClientId = clientId, Secret = secret };
            d.Grants.Add(g);
            return g;
        }

        Reply SignedIn(string service, string location)
        {
            d.Note($"SIGNIN {service} {location}");
            return Reply.Redirect(location);
        }

        static string Bearer(Req req)
        {
            string h = req.Header("Authorization");
            return h != null && h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? h.Substring(7).Trim() : null;
        }

        // ===================== Facebook: dialog (implicit flow) and Graph =====================

        public Reply Facebook(Req req)
        {
            string path = Regex.Replace(req.Path, @"^/v\d+(\.\d+)?", "");
            if (req.Host != "graph.facebook.com")
            {
                if (req.Method != "GET" || path != "/dialog/oauth") return Reply.Text(404, "not found");
                string redirect = req.Q("redirect_uri");
                var partner = PartnerWithKey("app.fb.auth.AppID", req.Q("client_id"));
                if (partner == null || string.IsNullOrEmpty(redirect)) return Reply.Text(400, "Invalid App ID or redirect_uri", "text/html; charset=utf-8");
                if (req.Q("cancel") == "1")
                    return SignedIn("facebook", Append(redirect, "error=access_denied&error_code=200&error_description=Permissions+error&error_reason=user_denied") + "#_=_");
                var user = PickUser("facebook", req.Q("login_hint"));
                var g = Issue("facebook-token", BackendData.NewToken("EAAG"), Str(user["id"]), req.Q("client_id"));
                g.Extra["scope"] = req.Q("scope") ?? "";
                foreach (var page in (user["pages"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                    g.Extra["page:" + Str(page["id"])] = BackendData.NewToken("EAAP");
                return SignedIn("facebook", $"{redirect}#access_token={g.Token}&data_access_expiration_time={DateTimeOffset.UtcNow.AddDays(90).ToUnixTimeSeconds()}&expires_in=5183999");
            }

            // Graph
            if (req.Method != "GET") return GraphError(400, "Unsupported request", 100);
            var picture = Regex.Match(path, @"^/(\w+)/picture$");
            if (picture.Success)
            {
                string id = picture.Groups[1].Value;
                bool known = d.SignInUsers("facebook").OfType<JsonObject>().Any(u => Str(u["id"]) == id ||
                    ((u["pages"] as JsonArray)?.OfType<JsonObject>().Any(p => Str(p["id"]) == id) ?? false));
                // A known ID always gets the same PNG bytes in the answer itself, whereas Graph by
                // default answers with a redirect to the picture.
                return known ? Reply.Bytes(Company.Png, "image/png") : GraphError(404, $"Object with ID '{id}' does not exist", 100);
            }
            // A token stays valid as long as the process keeps it, because the expires_in and
            // data_access_expiration_time sent at sign-in are never checked, whereas Graph rejects
            // an expired token.
            var grant = GrantOf("facebook-token", req.Q("access_token") ?? Bearer(req));
            if (grant == null) return GraphError(400, "Invalid OAuth access token - Cannot parse access token", 190);
            var me = d.SignInUsers("facebook").OfType<JsonObject>().First(u => Str(u["id"]) == grant.Subject);
            if (path == "/me")
                return Reply.Json(new JsonObject { ["name"] = Str(me["name"]), ["id"] = Str(me["id"]) });
            if (path == "/me/accounts")
            {
                string fields = req.Q("fields");
                var wanted = string.IsNullOrEmpty(fields) ? new[] { "access_token", "category", "category_list", "name", "id", "tasks" } : fields.Split(',').Select(f => f.Trim()).ToArray();
                var pages = new JsonArray();
                foreach (var page in (me["pages"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>())
                {
                    // Every page lists the same five tasks and a category_list built from its own
                    // ID, whatever the user's role on the page, unlike Graph, which reports the
                    // user's own tasks there.
                    var all = new JsonObject
                    {
                        ["access_token"] = grant.Extra.TryGetValue("page:" + Str(page["id"]), out var pt) ? pt : null,
                        ["category"] = Str(page["category"]),
                        ["category_list"] = new JsonArray(new JsonObject { ["id"] = "cat" + Str(page["id"]), ["name"] = Str(page["category"]) }),
                        ["name"] = Str(page["name"]),
                        ["id"] = Str(page["id"]),
                        ["tasks"] = new JsonArray("ANALYZE", "ADVERTISE", "MODERATE", "CREATE_CONTENT", "MANAGE"),
                        ["instagram_business_account"] = page["instagram_business_account"] is JsonObject ig ? new JsonObject { ["id"] = Str(ig["id"]) } : null,
                    };
                    var row = new JsonObject();
                    foreach (var f in wanted)
                        if (all.TryGetPropertyValue(f, out var v) && v != null) row[f] = v.DeepClone();
                    pages.Add(row);
                }
                // The paging cursors are fixed strings and all pages come in one answer, so a
                // client that follows after gets the same list again.
                return Reply.Json(new JsonObject { ["data"] = pages, ["paging"] = new JsonObject { ["cursors"] = new JsonObject { ["before"] = "QVFI", ["after"] = "QVFJ" } } });
            }
            return GraphError(400, $"Unsupported get request. Object with ID '{path.Trim('/')}' does not exist", 100);
        }

        /// <summary>
        /// fbtrace_id is always the same fixed string, where Graph gives each failing request its
        /// own trace ID.
        /// </summary>
        static Reply GraphError(int status, string message, int code) =>
            Reply.Json(new JsonObject { ["error"] = new JsonObject { ["message"] = message, ["type"] = code == 190 ? "OAuthException" : "GraphMethodException", ["code"] = code, ["fbtrace_id"] = "StandIn" } }, status);

        // ===================== Google: authorize, token, My Business =====================

        public Reply Google(Req req)
        {
            if (req.Host == "accounts.google.com")
            {
                if (req.Method != "GET" || (req.Path != "/o/oauth2/auth" && req.Path != "/o/oauth2/v2/auth")) return Reply.Text(404, "not found");
                string redirect = req.Q("redirect_uri"), state = req.Q("state");
                var partner = PartnerWithKey("apiKey.google.consumerKey", req.Q("client_id"));
                if (partner == null || string.IsNullOrEmpty(redirect)) return Reply.Text(400, "Error 401: invalid_client", "text/html; charset=utf-8");
                string stateQ = state == null ? "" : "&state=" + Enc(state);
                if (req.Q("cancel") == "1") return SignedIn("google", Append(redirect, "error=access_denied" + stateQ));
                var user = PickUser("google", req.Q("login_hint"));
                var g = Issue("google-code", BackendData.NewToken("gc-"), Str(user["email"]), req.Q("client_id"));
                g.Extra["redirect_uri"] = redirect;
                g.Extra["scope"] = req.Q("scope") ?? "";
                return SignedIn("google", Append(redirect, $"code={g.Token}&scope={Enc(g.Extra["scope"])}{stateQ}"));
            }
            if (req.Host == "www.googleapis.com" || req.Host == "oauth2.googleapis.com")
            {
                if (req.Method != "POST" || (req.Path != "/oauth2/v4/token" && req.Path != "/token")) return Reply.Text(404, "not found");
                var f = new Dictionary<string, string>(req.Query);
                foreach (var kv in Req.Pairs(req.Body)) f[kv.Key] = kv.Value;
                string F(string k) => f.TryGetValue(k, out var v) ? v : null;
                var partner = PartnerWithKey("apiKey.google.consumerKey", F("client_id"));
                if (partner == null || partner.SocialKey("apiKey.google.consumerSecret") != F("client_secret"))
                    return Reply.Json(new JsonObject { ["error"] = "invalid_client", ["error_description"] = "The OAuth client was not found." }, 401);
                Grant from;
                if (F("grant_type") == "authorization_code")
                {
                    from = GrantOf("google-code", F("code"));
                    // The redirect_uri saved with the code is not compared with the one in this
                    // request, unlike Google, which refuses the exchange when they differ.
                    if (from == null || from.Used || from.ClientId != F("client_id"))
                        return Reply.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Malformed auth code." }, 400);
                    from.Used = true;
                }
                else if (F("grant_type") == "refresh_token")
                {
                    from = GrantOf("google-refresh", F("refresh_token"));
                    if (from == null) return Reply.Json(new JsonObject { ["error"] = "invalid_grant", ["error_description"] = "Bad Request" }, 400);
                }
                else return Reply.Json(new JsonObject { ["error"] = "unsupported_grant_type" }, 400);
                var access = Issue("google-access", BackendData.NewToken("ya29."), from.Subject, from.ClientId);
                // id_token is a random token, not a signed JWT carrying the user's claims as
                // Google returns.
                var answer = new JsonObject
                {
                    ["access_token"] = access.Token, ["expires_in"] = 3599, ["scope"] = from.Extra.TryGetValue("scope", out var sc) ? sc : "",
                    ["token_type"] = "Bearer", ["id_token"] = BackendData.NewToken("eyJ"),
                };
                access.Extra["scope"] = (string)answer["scope"];
                if (from.Kind == "google-code")
                {
                    var refresh = Issue("google-refresh", BackendData.NewToken("gr-"), from.Subject, from.ClientId);
                    refresh.Extra["scope"] = (string)answer["scope"];
                    answer["refresh_token"] = refresh.Token;
                }
                return Reply.Json(answer);
            }
            // mybusiness.googleapis.com
            var grant = GrantOf("google-access", req.Q("access_token") ?? Bearer(req));
            if (grant == null)
                return Reply.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = 401, ["message"] = "Request had invalid authentication credentials.", ["status"] = "UNAUTHENTICATED" } }, 401);
            var accounts = (PickUser("google", grant.Subject)["accounts"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
            JsonObject AccountJson(JsonObject a)
            {
                var o = (JsonObject)a.DeepClone();
                o.Remove("locations");
                return o;
            }
            string[] s = req.Path.Trim('/').Split('/');
            if (req.Method == "GET" && s.Length >= 2 && s[0] == "v4" && s[1] == "accounts")
            {
                if (s.Length == 2) return Reply.Json(new JsonObject { ["accounts"] = new JsonArray(accounts.Select(a => (JsonNode)AccountJson(a)).ToArray()) });
                var account = accounts.FirstOrDefault(a => Str(a["name"]) == "accounts/" + s[2]);
                if (account != null)
                {
                    var locations = (account["locations"] as JsonArray)?.OfType<JsonObject>().ToList() ?? new List<JsonObject>();
                    if (s.Length == 3) return Reply.Json(AccountJson(account));
                    if (s.Length == 4 && s[3] == "locations")
                        return Reply.Json(new JsonObject { ["locations"] = new JsonArray(locations.Select(l => l.DeepClone()).ToArray()), ["totalSize"] = locations.Count });
                    var one = s.Length == 5 && s[3] == "locations" ? locations.FirstOrDefault(l => Str(l["name"]) == string.Join('/', s.Skip(1))) : null;
                    if (one != null) return Reply.Json(one.DeepClone());
                }
            }
            return Reply.Json(new JsonObject { ["error"] = new JsonObject { ["code"] = 404, ["message"] = "Requested entity was not found.", ["status"] = "NOT_FOUND" } }, 404);
        }

        // ===================== LinkedIn: authorization code =====================

        public Reply LinkedIn(Req req)
        {
            if (req.Host == "api.linkedin.com")
            {
                var grant = GrantOf("linkedin-access", req.Q("oauth2_access_token") ?? Bearer(req));
                if (grant == null) return Reply.Json(new JsonObject { ["serviceErrorCode"] = 65600, ["message"] = "Invalid access token", ["status"] = 401 }, 401);
                if (req.Method != "GET" || req.Path != "/v2/me") return Reply.Json(new JsonObject { ["message"] = "Resource not found", ["status"] = 404 }, 404);
                var user = PickUser("linkedin", grant.Subject);
                return Reply.Json(new JsonObject { ["localizedFirstName"] = Str(user["localizedFirstName"]), ["localizedLastName"] = Str(user["localizedLastName"]), ["id"] = Str(user["id"]) });
            }
            if (req.Method == "GET" && req.Path == "/oauth/v2/authorization")
            {
                string redirect = req.Q("redirect_uri"), state = req.Q("state");
                var partner = PartnerWithKey("apiKey.linkedIn.consumerKey", req.Q("client_id"));
                if (partner == null || string.IsNullOrEmpty(redirect)) return Reply.Text(400, "invalid client_id or redirect_uri", "text/html; charset=utf-8");
                string stateQ = state == null ? "" : "&state=" + Enc(state);
                if (req.Q("cancel") == "1")
                    return SignedIn("linkedin", Append(redirect, "error=user_cancelled_login&error_description=The+user+cancelled+LinkedIn+login" + stateQ));
                var user = PickUser("linkedin", req.Q("login_hint"));
                var g = Issue("linkedin-code", BackendData.NewToken("li-c-"), Str(user["id"]), req.Q("client_id"));
                g.Extra["redirect_uri"] = redirect;
                return SignedIn("linkedin", Append(redirect, $"code={g.Token}{stateQ}"));
            }
            if (req.Method == "POST" && req.Path == "/oauth/v2/accessToken")
            {
                var f = new Dictionary<string, string>(req.Query);
                foreach (var kv in Req.Pairs(req.Body)) f[kv.Key] = kv.Value;
                string F(string k) => f.TryGetValue(k, out var v) ? v : null;
                var partner = PartnerWithKey("apiKey.linkedIn.consumerKey", F("client_id"));
                if (partner == null || partner.SocialKey("apiKey.linkedIn.consumerSecret") != F("client_secret"))
                    return Reply.Json(new JsonObject { ["error"] = "invalid_client", ["error_description"] = "Client authentication failed" }, 401);
                var code = GrantOf("linkedin-code", F("code"));
                // As in the Google exchange, the stored redirect_uri is not compared, though
                // LinkedIn requires the same redirect_uri as in the authorization request.
                if (F("grant_type") != "authorization_code" || code == null || code.Used || code.ClientId != F("client_id"))
                    return Reply.Json(new JsonObject { ["error"] = "invalid_request", ["error_description"] = "Unable to retrieve access token: authorization code not found" }, 400);
                code.Used = true;
                var access = Issue("linkedin-access", BackendData.NewToken("AQV"), code.Subject, code.ClientId);
                return Reply.Json(new JsonObject { ["access_token"] = access.Token, ["expires_in"] = 5183999 });
            }
            return Reply.Text(404, "not found");
        }

        // ===================== Twitter and Tumblr: OAuth 1.0a =====================

        public Reply Twitter(Req req) => OAuth1(req, "twitter", "user_id", "screen_name");

        public Reply Tumblr(Req req)
        {
            if (req.Host != "api.tumblr.com") return OAuth1(req, "tumblr", "name", "name");
            var o = OAuthParams(req);
            var access = GrantOf("tumblr-access", Get(o, "oauth_token"));
            var partner = PartnerWithKey("apiKey.tumblr.consumerKey", Get(o, "oauth_consumer_key"));
            if (access == null || partner == null)
                return Reply.Json(new JsonObject { ["meta"] = new JsonObject { ["status"] = 401, ["msg"] = "Not Authorized" }, ["response"] = new JsonArray() }, 401);
            // On a bad signature the answer carries an extra base_string member, which Tumblr's
            // own error answers do not have.
            if (!SignatureOk(req, o, partner.SocialKey("apiKey.tumblr.consumerSecret"), access.Secret, out var baseString))
                return Reply.Json(new JsonObject { ["meta"] = new JsonObject { ["status"] = 401, ["msg"] = "Not Authorized: bad oauth_signature" }, ["response"] = new JsonArray(), ["base_string"] = baseString }, 401);
            if (req.Method != "GET" || req.Path != "/v2/user/info")
                return Reply.Json(new JsonObject { ["meta"] = new JsonObject { ["status"] = 404, ["msg"] = "Not Found" }, ["response"] = new JsonArray() }, 404);
            var user = PickUser("tumblr", access.Subject);
            // likes and following are always 0 and default_post_format always html, whatever the
            // user's data holds, where Tumblr reports the account's own values.
            return Reply.Json(new JsonObject
            {
                ["meta"] = new JsonObject { ["status"] = 200, ["msg"] = "OK" },
                ["response"] = new JsonObject
                {
                    ["user"] = new JsonObject
                    {
                        ["name"] = Str(user["name"]), ["likes"] = 0, ["following"] = 0, ["default_post_format"] = "html",
                        ["blogs"] = user["blogs"]?.DeepClone() ?? new JsonArray(),
                    },
                },
            });
        }

        /// <summary>request_token (signed with the consumer secret) → authorize (redirect with verifier) → access_token.</summary>
        Reply OAuth1(Req req, string service, string idField, string nameField)
        {
            string keyName = $"apiKey.{service}.consumerKey", secretName = $"apiKey.{service}.consumerSecret";
            var o = OAuthParams(req);
            // Failures come back as plain text giving the reason, and the computed base string on
            // a bad signature, while Twitter answers with a JSON list of errors.
            Reply Unauthorized(string why) => Reply.Text(401, why);

            if (req.Method == "POST" && req.Path == "/oauth/request_token")
            {
                var partner = PartnerWithKey(keyName, Get(o, "oauth_consumer_key"));
                if (partner == null) return Unauthorized("Could not authenticate you: unknown oauth_consumer_key");
                if (!SignatureOk(req, o, partner.SocialKey(secretName), "", out var baseString))
                    return Unauthorized("Could not authenticate you: bad oauth_signature. Base string: " + baseString);
                string callback = Get(o, "oauth_callback");
                if (string.IsNullOrEmpty(callback)) return Unauthorized("oauth_callback is required");
                var g = Issue($"{service}-request", BackendData.NewToken(service.Substring(0, 2) + "-rt-"), null, Get(o, "oauth_consumer_key"), BackendData.NewToken(service.Substring(0, 2) + "-rs-"));
                g.Extra["callback"] = callback;
                return Reply.Form($"oauth_token={g.Token}&oauth_token_secret={g.Secret}&oauth_callback_confirmed=true");
            }
            if (req.Method == "GET" && (req.Path == "/oauth/authorize" || req.Path == "/oauth/authenticate"))
            {
                var g = GrantOf($"{service}-request", req.Q("oauth_token"));
                if (g == null || g.Used) return Reply.Text(401, "This request token is invalid or has expired.", "text/html; charset=utf-8");
                string callback = g.Extra["callback"];
                if (req.Q("cancel") == "1") return SignedIn(service, Append(callback, "denied=" + g.Token));
                var user = PickUser(service, req.Q("login_hint") ?? req.Q("screen_name"));
                g.Subject = Str(user[idField]);
                g.Extra["verifier"] = BackendData.NewToken("v-");
                return SignedIn(service, Append(callback, $"oauth_token={g.Token}&oauth_verifier={g.Extra["verifier"]}"));
            }
            if (req.Method == "POST" && req.Path == "/oauth/access_token")
            {
                var g = GrantOf($"{service}-request", Get(o, "oauth_token"));
                if (g == null || g.Used || g.Subject == null || !g.Extra.TryGetValue("verifier", out var verifier) || verifier != Get(o, "oauth_verifier"))
                    return Unauthorized("Invalid or expired token / verifier");
                // An access_token request without oauth_signature passes on the token and verifier
                // alone, whereas Twitter and Tumblr require every OAuth step to be signed.
                if (Get(o, "oauth_signature") != null)
                {
                    var partner = PartnerWithKey(keyName, g.ClientId);
                    if (!SignatureOk(req, o, partner.SocialKey(secretName), g.Secret, out var baseString))
                        return Unauthorized("Could not authenticate you: bad oauth_signature. Base string: " + baseString);
                }
                g.Used = true;
                var user = PickUser(service, g.Subject);
                var access = Issue($"{service}-access", $"{g.Subject}-" + BackendData.NewToken(""), g.Subject, g.ClientId, BackendData.NewToken(""));
                return Reply.Form(service == "twitter"
                    ? $"oauth_token={access.Token}&oauth_token_secret={access.Secret}&user_id={Str(user[idField])}&screen_name={Str(user[nameField])}"
                    : $"oauth_token={access.Token}&oauth_token_secret={access.Secret}");
            }
            return Reply.Text(404, "not found");
        }

        static string Get(Dictionary<string, string> d, string key) => d.TryGetValue(key, out var v) ? v : null;

        /// <summary>All request parameters: the "Authorization: OAuth ..." header, the query and a form body.</summary>
        static Dictionary<string, string> OAuthParams(Req req)
        {
            var all = new Dictionary<string, string>(req.Query);
            if ((req.Header("Content-Type") ?? "").StartsWith("application/x-www-form-urlencoded"))
                foreach (var kv in Req.Pairs(req.Body)) all[kv.Key] = kv.Value;
            string h = req.Header("Authorization");
            if (h != null && h.StartsWith("OAuth ", StringComparison.OrdinalIgnoreCase))
                foreach (var part in h.Substring(6).Split(','))
                {
                    int eq = part.IndexOf('=');
                    if (eq < 0) continue;
                    all[Uri.UnescapeDataString(part.Substring(0, eq).Trim())] = Uri.UnescapeDataString(part.Substring(eq + 1).Trim().Trim('"'));
                }
            return all;
        }

        /// <summary>HMAC-SHA1 over METHOD&amp;url&amp;sorted params, keyed by consumerSecret&amp;tokenSecret (RFC 5849).</summary>
        static bool SignatureOk(Req req, Dictionary<string, string> all, string consumerSecret, string tokenSecret, out string baseString)
        {
            // oauth_timestamp and oauth_nonce only feed the signature: neither their age nor their
            // reuse is checked, while Twitter refuses a timestamp far from its clock.
            var pairs = all.Where(kv => kv.Key != "oauth_signature" && kv.Key != "realm")
                .Select(kv => (k: Enc(kv.Key), v: Enc(kv.Value))).OrderBy(p => p.k, StringComparer.Ordinal).ThenBy(p => p.v, StringComparer.Ordinal);
            string normalized = string.Join("&", pairs.Select(p => p.k + "=" + p.v));
            baseString = req.Method + "&" + Enc("https://" + req.Host + req.Path) + "&" + Enc(normalized);
            using var h = new HMACSHA1(Encoding.ASCII.GetBytes(Enc(consumerSecret) + "&" + Enc(tokenSecret)));
            string expected = Convert.ToBase64String(h.ComputeHash(Encoding.ASCII.GetBytes(baseString)));
            return Get(all, "oauth_signature") == expected;
        }
    }
}
