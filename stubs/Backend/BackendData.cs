// Stand-in for the company's servers and the sign-in services: the data they work on (read from data.json, changed in memory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ZenvoRo.Backend
{
    public sealed class BackendData
    {
        internal static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
            AllowTrailingCommas = true,
        };

        // ---- from the data file ----
        public string ApiKey { get; set; }
        public string TokenSecret { get; set; }
        public int AccessTokenSeconds { get; set; } = 432000;
        public string LoginLinkHost { get; set; }
        public string LoginLinkHostQA { get; set; }
        public int LiveStageID { get; set; }
        public int DashboardTabLinkTypeID { get; set; }
        public int SocialAppSettingTypeID { get; set; }
        public Dictionary<string, int> SocialNetworks { get; set; } = new();
        public List<Partner> Partners { get; set; } = new();
        public List<Account> Accounts { get; set; } = new();
        public List<JsonObject> NavTabCatalog { get; set; } = new();
        public List<ProjectRecord> Projects { get; set; } = new();
        /// <summary>Saved social authentications (the preset ones from the file, then what the app saves).</summary>
        public List<SocialAuth> SocialAuths { get; set; } = new();
        /// <summary>Locale files by full URL; each has a "mobile" object.</summary>
        public Dictionary<string, JsonObject> Locales { get; set; } = new();
        /// <summary>Image paths served on every cdn.{Domain} host.</summary>
        public List<string> Images { get; set; } = new();
        /// <summary>The sign-in services' users: facebook, google, twitter, linkedin, tumblr, instagram, googleAlerts.</summary>
        public JsonObject SignIn { get; set; } = new();

        // ---- live state (what the app caused) ----
        public List<MailRecord> Mails { get; } = new();
        public List<DeviceRegistration> DeviceRegistrations { get; } = new();
        /// <summary>The latest registration per device token.</summary>
        public Dictionary<string, DeviceRegistration> DeviceTokens { get; } = new();
        public List<PasswordReset> PasswordResets { get; } = new();
        public List<LoginLink> LoginLinks { get; } = new();
        public List<SubscriptionRequest> SubscriptionRequests { get; } = new();
        /// <summary>Codes and tokens the sign-in services issued.</summary>
        public List<Grant> Grants { get; } = new();
        /// <summary>Style packages applied through the builder API.</summary>
        public List<JsonObject> StylePackagesApplied { get; } = new();

        /// <summary>Lines worth showing to a person: mails sent ("MAIL ..."), sign-in redirects ("SIGNIN ...") and device registrations ("DEVICE ...").</summary>
        public event Action<string> Output;
        public event Action<MailRecord> MailSent;

        /// <summary>Every handler runs under this lock.</summary>
        public readonly object Sync = new object();

        public static BackendData Load(string dataFile = null)
        {
            string json;
            if (dataFile != null)
                json = File.ReadAllText(dataFile);
            else
            {
                string beside = Path.Combine(Path.GetDirectoryName(typeof(BackendData).Assembly.Location) ?? AppContext.BaseDirectory, "data.json");
                if (File.Exists(beside))
                    json = File.ReadAllText(beside);
                else
                {
                    using var s = typeof(BackendData).Assembly.GetManifestResourceStream("ZenvoRo.Backend.data.json");
                    using var r = new StreamReader(s);
                    json = r.ReadToEnd();
                }
            }
            return JsonSerializer.Deserialize<BackendData>(json, JsonOptions);
        }

        // ---- look-ups ----
        public Partner PartnerById(string id) => Guid.TryParse(id, out var g) ? Partners.FirstOrDefault(p => p.PartnerID == g) : null;
        public Partner PartnerByClientId(int clientId) => Partners.FirstOrDefault(p => p.ClientID == clientId);
        public IEnumerable<Partner> PartnersByDomain(string domain) => Partners.Where(p => string.Equals(p.Domain, domain, StringComparison.OrdinalIgnoreCase));
        public ProjectRecord ProjectById(string id) => Guid.TryParse(id, out var g) ? Projects.FirstOrDefault(p => p.ProjectID == g) : null;
        public Account AccountOf(int clientId, string email) =>
            Accounts.FirstOrDefault(a => a.ClientID == clientId && string.Equals(a.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));
        public JsonArray SignInUsers(string service) => SignIn[service] as JsonArray ?? new JsonArray();

        public void SendMail(MailRecord mail)
        {
            mail.SentUtc = DateTime.UtcNow;
            Mails.Add(mail);
            string line = $"MAIL to={mail.To} subject=\"{mail.Subject}\"" + (mail.Code != null ? $" code={mail.Code}" : "") + (mail.Link != null ? $" link={mail.Link}" : "");
            MailSent?.Invoke(mail);
            Output?.Invoke(line);
        }

        public void Note(string line) => Output?.Invoke(line);

        // ---- access tokens: "{expiry unix seconds}.{HMAC of userID and expiry}", so they stay valid across restarts ----
        public string IssueAccessToken(Account a)
        {
            long exp = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + AccessTokenSeconds;
            return exp + "." + Mac(a.UserID + "." + exp);
        }

        /// <summary>The account that "Authorization: Basic base64(userID:accessToken)" names, or null.</summary>
        public Account CheckBasicAuth(string header)
        {
            if (string.IsNullOrEmpty(header) || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
            string pair;
            try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); } catch { return null; }
            int colon = pair.IndexOf(':');
            if (colon < 0 || !Guid.TryParse(pair.Substring(0, colon), out var userId)) return null;
            string token = pair.Substring(colon + 1);
            int dot = token.IndexOf('.');
            if (dot < 0 || !long.TryParse(token.Substring(0, dot), out long exp)) return null;
            if (exp < DateTimeOffset.UtcNow.ToUnixTimeSeconds() || token.Substring(dot + 1) != Mac(userId + "." + exp)) return null;
            return Accounts.FirstOrDefault(a => a.UserID == userId);
        }

        string Mac(string text)
        {
            using var h = new HMACSHA256(Encoding.UTF8.GetBytes(TokenSecret ?? ""));
            return Convert.ToHexString(h.ComputeHash(Encoding.UTF8.GetBytes(text))).ToLowerInvariant().Substring(0, 40);
        }

        internal static string NewToken(string prefix) => prefix + Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
    }

    public sealed class Partner
    {
        public Guid PartnerID { get; set; }
        public int ClientID { get; set; }
        public string Name { get; set; }
        public string Domain { get; set; }
        public int Signuptype { get; set; }
        public string Locale { get; set; }
        public string LocaleURL { get; set; }
        public string Favicon { get; set; }
        public string Logo { get; set; }
        public int Trail { get; set; }
        public JsonObject Colors { get; set; } = new();
        public JsonObject Links { get; set; } = new();
        /// <summary>The partner's social app keys, as the config endpoint serves them ("apiKey.google.consumerKey" ...).</summary>
        public Dictionary<string, string> Social { get; set; } = new();   // case-sensitive on purpose: the app reads "apiKey.Tumblr.consumerSecret"
        /// <summary>Project status fields every project of this partner starts from (support phone and email, terms, privacy...).</summary>
        public JsonObject StatusDefaults { get; set; } = new();

        public string SocialKey(string key) => Social.TryGetValue(key, out var v) ? v : null;
    }

    public sealed class Account
    {
        public Guid UserID { get; set; }
        public int ClientID { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Phone { get; set; }
        public string Company { get; set; }
        public List<Guid> Projects { get; set; } = new();
    }

    public sealed class ProjectRecord
    {
        public Guid ProjectID { get; set; }
        public int ClientID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Domain { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public int StageID { get; set; }
        public int IsPublish { get; set; }
        public Guid SaleID { get; set; }
        public Guid SiteID { get; set; }
        public string BuilderVersionTypeID { get; set; }
        public string PlanTypeList { get; set; }
        public string AuthorizedPlanTypeList { get; set; }
        public JsonObject Sale { get; set; }
        public JsonObject Cluster { get; set; }
        /// <summary>Status fields that differ from the partner's StatusDefaults.</summary>
        public JsonObject Status { get; set; } = new();
        public List<JsonObject> AppSettings { get; set; } = new();
        /// <summary>Tiles: a NavTabID of the catalog plus what differs (SeqNo, IsLocked...), or a whole tile.</summary>
        public List<JsonObject> NavTabs { get; set; } = new();
        public List<JsonObject> SitePages { get; set; } = new();
        public List<JsonObject> Competitors { get; set; } = new();
        public List<JsonObject> Surveys { get; set; } = new();
        public List<JsonObject> SocialLinks { get; set; } = new();
    }

    public sealed class SocialAuth
    {
        public Guid ID { get; set; }
        public Guid ProjectID { get; set; }
        public string AppSettingID { get; set; }
        public int SocialMediaTypeID { get; set; }
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        public string Param4 { get; set; }
        /// <summary>What the social list shows for the connection (page, user, blog or location name).</summary>
        public string Name { get; set; }
        public string ImageUrl { get; set; }
        public string ProfileUrl { get; set; }
        public DateTime SavedUtc { get; set; }
    }

    public sealed class MailRecord
    {
        public string Kind { get; set; }     // login-link, password-reset, subscription-request, instagram-code
        public string To { get; set; }
        public string Subject { get; set; }
        public string Link { get; set; }
        public string Code { get; set; }
        public DateTime SentUtc { get; set; }
    }

    public sealed class DeviceRegistration
    {
        public string ResellerAppID { get; set; }
        public string DeviceTokenID { get; set; }
        public int DeviceType { get; set; }
        public string LoggedInProjectID { get; set; }
        public string LoggedInUserID { get; set; }
        public string LastLoggedInDate { get; set; }
        public int IsDeviceActive { get; set; }
        public DateTime ReceivedUtc { get; set; }
    }

    public sealed class PasswordReset
    {
        public Guid PartnerID { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }
        public string Link { get; set; }
        public DateTime RequestedUtc { get; set; }
    }

    public sealed class LoginLink
    {
        public Guid PartnerID { get; set; }
        public string Email { get; set; }
        public string Token { get; set; }
        public string Link { get; set; }
        public DateTime IssuedUtc { get; set; }
        public DateTime? UsedUtc { get; set; }
    }

    public sealed class SubscriptionRequest
    {
        public string ProjectID { get; set; }
        public string PartnerID { get; set; }
        public string UserID { get; set; }
        public string PlanTypeID { get; set; }
        public string AddonName { get; set; }
        public string SupportEmail { get; set; }
        public string PhoneNumber { get; set; }
        public DateTime ReceivedUtc { get; set; }
    }

    /// <summary>A code or token a sign-in service issued; the next step looks it up by Kind and Token.</summary>
    public sealed class Grant
    {
        public string Kind { get; set; }      // facebook-token, google-code, google-access, google-refresh, twitter-request, twitter-access, tumblr-request, tumblr-access, linkedin-code, linkedin-access
        public string Token { get; set; }
        public string Secret { get; set; }
        public string Subject { get; set; }   // the user's key at that service (id, email, name)
        public string ClientId { get; set; }  // the app key it was issued to
        public Dictionary<string, string> Extra { get; set; } = new();
        public bool Used { get; set; }
        public DateTime IssuedUtc { get; set; } = DateTime.UtcNow;
    }
}
