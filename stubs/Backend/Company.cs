// Stand-in for the company's servers: the reseller API, the /api/get envelope services, the project API and the CDN, working on BackendData.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace ZenvoRo.Backend
{
    sealed class Company
    {
        readonly BackendData d;
        public Company(BackendData data) { d = data; }

        // 1x1 PNG served for every known image.
        internal static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg==");

        // ===================== JSON shapes the app reads =====================

        internal static string Str(JsonNode n) => n == null ? null : n is JsonValue v && v.TryGetValue<string>(out var s) ? s : n.ToJsonString();
        internal static int Int(JsonNode n) => n is JsonValue v && v.TryGetValue<int>(out var i) ? i : int.TryParse(Str(n), out i) ? i : 0;

        JsonObject PartnerJson(Partner p) => new JsonObject
        {
            ["PartnerID"] = p.PartnerID.ToString(), ["ClientID"] = p.ClientID, ["Name"] = p.Name, ["Domain"] = p.Domain,
            ["Signuptype"] = p.Signuptype, ["Locale"] = p.Locale, ["LocaleURL"] = p.LocaleURL,
            ["Favicon"] = p.Favicon, ["Logo"] = p.Logo, ["Trail"] = p.Trail,
            ["colors"] = p.Colors.DeepClone(), ["links"] = p.Links.DeepClone(),
        };

        JsonObject ProjectJson(ProjectRecord p, bool includeSale = true) => new JsonObject
        {
            ["ProjectID"] = p.ProjectID.ToString(), ["IsPublish"] = p.IsPublish, ["Domain"] = p.Domain, ["SaleID"] = p.SaleID.ToString(),
            ["Cluster"] = p.Cluster?.DeepClone(), ["City"] = p.City, ["State"] = p.State, ["BuilderVersionTypeID"] = p.BuilderVersionTypeID,
            ["SiteID"] = p.SiteID.ToString(), ["Name"] = p.Name, ["StageID"] = p.StageID, ["Description"] = p.Description,
            ["Sale"] = includeSale ? p.Sale?.DeepClone() : null, ["PlanTypeList"] = p.PlanTypeList, ["AuthorizedPlanTypeList"] = p.AuthorizedPlanTypeList,
        };

        JsonObject CustomerJson(Account a) => new JsonObject
        {
            ["userID"] = a.UserID.ToString(), ["accessToken"] = d.IssueAccessToken(a), ["expiresIn"] = d.AccessTokenSeconds,
            ["FirstName"] = a.FirstName, ["LastName"] = a.LastName, ["Email"] = a.Email, ["Name"] = (a.FirstName + " " + a.LastName).Trim(),
            ["projects"] = new JsonArray(ProjectsOf(a).Select(p => (JsonNode)ProjectJson(p)).ToArray()),
        };

        IEnumerable<ProjectRecord> ProjectsOf(Account a) => a.Projects.Select(id => d.Projects.FirstOrDefault(p => p.ProjectID == id)).Where(p => p != null);

        JsonObject StatusJson(ProjectRecord p)
        {
            var partner = d.PartnerByClientId(p.ClientID);
            var s = (JsonObject)partner.StatusDefaults.DeepClone();
            foreach (var kv in p.Status) s[kv.Key] = kv.Value?.DeepClone();
            s["StageID"] = p.StageID;
            s["IsPublished"] = p.IsPublish;
            s["PartnerName"] = partner.Name;
            s["Domain"] = p.Domain;
            s["City"] = p.City;
            s["State"] = p.State;
            if (!s.ContainsKey("Locale")) s["Locale"] = partner.Locale;
            if (!s.ContainsKey("LocaleURL")) s["LocaleURL"] = partner.LocaleURL;
            return s;
        }

        static readonly string[] TileKeys = { "SaleID", "ParentNavTabID", "TabName", "TourDescription", "SeqNo", "SeoUrlParam", "IconCls", "RingCls", "Url", "Host",
            "RenderAction", "RequireAlias", "ContentTypeID", "ContentID", "KeywordContentID", "ImageContentID", "BgUrl", "Pattern", "GroupNavTabID", "LinkTypeID",
            "ContainerCls", "ContainerTypeID", "PlanTypeID", "ProjectNavTabMapID", "ProjectID", "NavTabID", "IsLocked", "LockedReason", "IsHidden", "ID", "Type", "IsNew" };

        /// <summary>A GetNavTabs row: the catalog tile, what the project sets on it, and the row's own fields.</summary>
        JsonObject TileJson(ProjectRecord p, JsonObject entry)
        {
            var merged = new JsonObject();
            var template = d.NavTabCatalog.FirstOrDefault(t => Str(t["NavTabID"]) == Str(entry["NavTabID"]));
            if (template != null) foreach (var kv in template) merged[kv.Key] = kv.Value?.DeepClone();
            foreach (var kv in entry) merged[kv.Key] = kv.Value?.DeepClone();
            string domain = d.PartnerByClientId(p.ClientID).Domain, mapId = DerivedGuid(p.ProjectID + "/" + Str(entry["NavTabID"]));
            var defaults = new Dictionary<string, JsonNode>
            {
                ["SaleID"] = p.SaleID.ToString(), ["SeqNo"] = 0, ["ContentTypeID"] = 0, ["LinkTypeID"] = d.DashboardTabLinkTypeID, ["ContainerTypeID"] = 0,
                ["PlanTypeID"] = 0, ["ProjectNavTabMapID"] = mapId, ["ProjectID"] = p.ProjectID.ToString(), ["IsLocked"] = 0, ["IsHidden"] = 0,
                ["ID"] = mapId, ["Type"] = "ProjectNavTabMapRow", ["IsNew"] = false,
            };
            var row = new JsonObject();
            foreach (var key in TileKeys)
            {
                JsonNode v = merged.ContainsKey(key) ? merged[key]?.DeepClone() : defaults.TryGetValue(key, out var dv) ? dv : null;
                if (v is JsonValue sv && sv.TryGetValue<string>(out var text))
                    v = text.Replace("{Domain}", domain).Replace("{ProjectID}", p.ProjectID.ToString());
                row[key] = v;
            }
            return row;
        }

        static string DerivedGuid(string text) => new Guid(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToString();

        // ===================== reseller API: {status, message, data} =====================

        static Reply Rest(int status, string message, JsonNode data) =>
            Reply.Json(new JsonObject { ["status"] = status, ["message"] = message, ["data"] = data }, status);

        public Reply Reseller(Req req)
        {
            if (req.Header("X-Api-Key") != d.ApiKey) return Rest(401, "Invalid API key", null);
            string[] s = req.Path.Trim('/').Split('/');
            bool get = req.Method == "GET", post = req.Method == "POST";

            if (get && s.Length == 3 && s[0] == "v1" && s[1] == "partner" && s[2] == "email")
            {
                // Every partner where an account uses this email.
                string email = req.Q("emailId") ?? "";
                var partners = d.Accounts.Where(a => string.Equals(a.Email, email.Trim(), StringComparison.OrdinalIgnoreCase))
                    .Select(a => d.PartnerByClientId(a.ClientID)).Where(p => p != null).Distinct()
                    .Select(p => (JsonNode)PartnerJson(p)).ToArray();
                return Rest(200, "Success", new JsonArray(partners));
            }
            if (s.Length >= 3 && s[1] == "partner")
            {
                var partner = d.PartnerById(s[2]);
                if (partner == null) return Rest(404, "Partner not found", null);
                if (get && s[0] == "v1" && s.Length == 3)
                    return Rest(200, "Success", PartnerJson(partner));
                if (get && s[0] == "v1" && s.Length == 4 && s[3] == "config")
                    return Rest(200, "Success", new JsonObject { ["social"] = JsonSerializer.SerializeToNode(partner.Social) });
                if (post && s[0] == "v1" && s.Length == 4 && s[3] == "account")
                    return CreateAccount(partner, req);
                if (get && s[0] == "v2" && s.Length == 6 && s[3] == "account" && s[5] == "login")
                    return SendLoginLink(partner, s[4], req);
                if (get && s[0] == "v2" && s.Length == 5 && s[3] == "token")
                    return LoginWithToken(partner, s[4]);
            }
            if (post && s.Length == 3 && s[0] == "v1" && s[1] == "notification" && s[2] == "deviceToken")
                return RegisterDevice(req);
            return Rest(404, "Not found", null);
        }

        Reply SendLoginLink(Partner partner, string email, Req req)
        {
            var account = d.AccountOf(partner.ClientID, email);
            if (account == null) return Rest(404, "No account uses this email", null);
            string token = BackendData.NewToken("lt");
            string host = req.Host == "api.qa.reseller.example" ? d.LoginLinkHostQA : d.LoginLinkHost;
            var link = new LoginLink { PartnerID = partner.PartnerID, Email = account.Email, Token = token, Link = $"https://{host}/idtoken/{token}", IssuedUtc = DateTime.UtcNow };
            d.LoginLinks.Add(link);
            d.SendMail(new MailRecord { Kind = "login-link", To = account.Email, Subject = $"Your {partner.Name} login link", Link = link.Link });
            return Rest(200, "Success", new JsonObject { ["email"] = account.Email });
        }

        Reply LoginWithToken(Partner partner, string token)
        {
            var link = d.LoginLinks.FirstOrDefault(l => l.Token == token && l.PartnerID == partner.PartnerID);
            if (link == null || link.UsedUtc != null || link.IssuedUtc < DateTime.UtcNow.AddDays(-1))
                return Rest(401, "The login link is invalid, expired or already used", null);
            var account = d.AccountOf(partner.ClientID, link.Email);
            if (account == null) return Rest(401, "The account of this login link no longer exists", null);
            link.UsedUtc = DateTime.UtcNow;
            return Rest(200, "Success", CustomerJson(account));
        }

        Reply RegisterDevice(Req req)
        {
            JsonObject b;
            try { b = JsonNode.Parse(req.Body) as JsonObject; } catch { b = null; }
            if (b == null || string.IsNullOrEmpty(Str(b["DeviceTokenID"]))) return Rest(400, "DeviceTokenID is required", null);
            var reg = new DeviceRegistration
            {
                ResellerAppID = Str(b["ResellerAppID"]), DeviceTokenID = Str(b["DeviceTokenID"]), DeviceType = Int(b["DeviceType"]),
                LoggedInProjectID = Str(b["LoggedInProjectID"]), LoggedInUserID = Str(b["LoggedInUserID"]),
                LastLoggedInDate = Str(b["LastLoggedInDate"]), IsDeviceActive = Int(b["IsDeviceActive"]), ReceivedUtc = DateTime.UtcNow,
            };
            d.DeviceRegistrations.Add(reg);
            d.DeviceTokens[reg.DeviceTokenID] = reg;
            d.Note($"DEVICE token={reg.DeviceTokenID} user={reg.LoggedInUserID} project={reg.LoggedInProjectID}");
            return Rest(200, "Success", JsonSerializer.SerializeToNode(reg));
        }

        Reply CreateAccount(Partner partner, Req req)
        {
            JsonObject b;
            try { b = JsonNode.Parse(req.Body) as JsonObject; } catch { b = null; }
            string email = Str(b?["email"]), pass = Str(b?["passwd"]), name = Str(b?["name"]);
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(pass) || string.IsNullOrEmpty(name)) return Rest(400, "name, email and passwd are required", null);
            if (d.AccountOf(partner.ClientID, email) != null) return Rest(409, "An account with this email already exists", null);
            var account = new Account
            {
                UserID = Guid.NewGuid(), ClientID = partner.ClientID, Email = email, Password = pass, FirstName = Str(b["firstName"]),
                LastName = Str(b["lastName"]), Phone = Str(b["phone"]), Company = name,
            };
            var project = new ProjectRecord
            {
                ProjectID = Guid.NewGuid(), ClientID = partner.ClientID, Name = name, Description = name, Domain = "", City = "", State = "",
                StageID = d.LiveStageID, IsPublish = 0, SaleID = Guid.NewGuid(), SiteID = Guid.NewGuid(), BuilderVersionTypeID = "26512",
                PlanTypeList = "233,250", AuthorizedPlanTypeList = "233,250",
                Status = new JsonObject { ["TrialDays"] = Int(b["trailDays"]) },
            };
            project.Sale = new JsonObject { ["SaleID"] = project.SaleID.ToString(), ["BusinessID"] = Guid.NewGuid().ToString(), ["CustomerID"] = account.UserID.ToString(), ["StageID"] = project.StageID, ["SF_OpportunityID"] = "" };
            project.AppSettings.Add(new JsonObject { ["AppSettingID"] = Guid.NewGuid().ToString(), ["AppSettingTypeID"] = d.SocialAppSettingTypeID, ["Name"] = "Social Networks" });
            project.NavTabs.Add(new JsonObject { ["NavTabID"] = "7ab00000-0000-4000-8000-000000000233", ["SeqNo"] = 1 });
            project.NavTabs.Add(new JsonObject { ["NavTabID"] = "7ab00000-0000-4000-8000-000000000250", ["SeqNo"] = 2 });
            account.Projects.Add(project.ProjectID);
            d.Projects.Add(project);
            d.Accounts.Add(account);
            return Rest(200, "Success", new JsonObject { ["userID"] = account.UserID.ToString(), ["projectID"] = project.ProjectID.ToString(), ["email"] = email });
        }

        // ===================== envelope services: POST {Service}.svc/api/get =====================

        static readonly Dictionary<string, string> Services = new()
        {
            ["websiteoutputapi"] = "WebsiteOutput", ["administrationapi"] = "Administration", ["appsettingapi"] = "AppSetting",
            ["contentdelieveryapi"] = "ContentDelivery", ["builderapi"] = "Builder",
        };

        static readonly Dictionary<string, string> MethodService = new()
        {
            ["Authenticate"] = "WebsiteOutput", ["RecoverPassword"] = "WebsiteOutput",
            ["GetSocial"] = "ContentDelivery", ["GetSurveyByProjectID"] = "ContentDelivery", ["CheckValidGACredential"] = "ContentDelivery",
            ["GetSocialUserInformation"] = "ContentDelivery", ["DeleteProjectSocialInfo"] = "ContentDelivery", ["CheckAPIURLValidation"] = "ContentDelivery",
            ["GetSitePages"] = "Builder", ["_ScrapImages"] = "Builder", ["ApplyStylePackageToSiteFromPulse"] = "Builder",
            ["GetSocialNetworkSettings"] = "AppSetting", ["GetProjectAppSetting"] = "AppSetting", ["SaveSocialAuthentication"] = "AppSetting", ["DeleteAuthentication"] = "AppSetting",
            ["GetNavTabs"] = "Administration", ["GetBusinessCompetitors"] = "Administration", ["DeleteBySocialMediaTypeID"] = "Administration",
        };

        static Reply EnvOk(JsonNode rows) =>
            Reply.Json(new JsonArray(
                new JsonObject { ["Status"] = "OK", ["Message"] = "Good Job.", ["TotalCount"] = rows is JsonArray a ? a.Count : 1 },
                new JsonObject { ["rows"] = rows }));

        static Reply EnvFail(string message, int http = 200, JsonNode rows = null) =>
            Reply.Json(new JsonArray(
                new JsonObject { ["Status"] = "Error", ["Message"] = message, ["TotalCount"] = 0 },
                new JsonObject { ["rows"] = rows ?? new JsonArray() }), http);

        static JsonArray Rows(IEnumerable<JsonNode> rows) => new JsonArray(rows.ToArray());

        public Reply Envelope(Req req, string label, string domain)
        {
            string service = Services[label];
            if (req.Method != "POST" || !string.Equals(req.Path, $"/{service}.svc/api/get", StringComparison.OrdinalIgnoreCase))
                return Reply.Text(404, $"{service} serves POST /{service}.svc/api/get only");
            JsonObject env;
            try { env = JsonNode.Parse(req.Body) as JsonObject; } catch { env = null; }
            if (env == null) return EnvFail("The request body is not an envelope", 400);
            string method = Str(env["method"]);
            var p = Req.Pairs(Str(env["parameters"]) ?? Str(env["params"]));   // percent-decoded, as a real server reads them
            string P(string key) => p.TryGetValue(key, out var v) ? v : "";
            if (method == null || !MethodService.TryGetValue(method, out var owner) || owner != service)
                return EnvFail($"{service} has no method {method}");

            if (method == "Authenticate") return Authenticate(P("Email"), P("Password"), P("ClientID"), domain);
            if (method == "RecoverPassword") return RecoverPassword(P("Email"), domain);

            var account = d.CheckBasicAuth(req.Header("Authorization"));
            if (account == null) return EnvFail("Unauthorized", 401);

            if (method == "DeleteAuthentication")
            {
                Guid.TryParse(P("appSettingItemId"), out var id);
                var auth = d.SocialAuths.FirstOrDefault(a => a.ID == id);
                if (auth == null || Own(account, auth.ProjectID.ToString(), domain) == null) return EnvFail("Authentication not found");
                d.SocialAuths.Remove(auth);
                return EnvOk(new JsonArray(new JsonObject { ["result"] = "success", ["ID"] = auth.ID.ToString() }));
            }
            if (method == "ApplyStylePackageToSiteFromPulse")
            {
                d.StylePackagesApplied.Add(new JsonObject { ["UserID"] = account.UserID.ToString(), ["StylePackageID"] = P("StylePackageID"), ["HexPrimaryColor"] = P("HexPrimaryColor"), ["HexSecondaryColor"] = P("HexSecondaryColor") });
                return EnvOk(new JsonArray(new JsonObject { ["result"] = "success" }));
            }
            if (method == "_ScrapImages")
            {
                int start = Math.Max(1, int.TryParse(P("intStartIndex"), out var si) ? si : 1), count = int.TryParse(P("intCount"), out var c) ? c : 10;
                var urls = d.Images.Where(i => i.StartsWith("/gallery/")).Skip(start - 1).Take(count).Select(i => (JsonNode)new JsonObject { ["imageUrl"] = $"https://cdn.{domain}{i}" });
                return EnvOk(Rows(urls));
            }

            var project = Own(account, P("ProjectID"), domain);
            if (project == null) return EnvFail("Project not found");
            var auths = d.SocialAuths.Where(a => a.ProjectID == project.ProjectID).ToList();
            switch (method)
            {
                case "GetNavTabs":
                    return EnvOk(Rows(project.NavTabs.Select(t => (JsonNode)TileJson(project, t))));
                case "GetBusinessCompetitors":
                    return EnvOk(Rows(project.Competitors.Select(c => c.DeepClone())));
                case "DeleteBySocialMediaTypeID":
                {
                    // Drops the network's data gathered for the business (competitor rows that came from it).
                    int type = int.TryParse(P("socialMediaTypeId"), out var t) ? t : 0;
                    int removed = project.Competitors.RemoveAll(c => Int(c["SocialMediaTypeID"]) == type && type != 0);
                    return EnvOk(new JsonArray(new JsonObject { ["result"] = "success", ["removed"] = removed }));
                }
                case "GetSocialNetworkSettings":
                    return EnvOk(Rows(auths.Select(a => (JsonNode)new JsonObject
                    {
                        ["ID"] = a.ID.ToString(), ["ProjectID"] = a.ProjectID.ToString(), ["AppSettingID"] = a.AppSettingID,
                        ["SocialMediaTypeID"] = a.SocialMediaTypeID.ToString(), ["Name"] = a.Name,
                    })));
                case "GetProjectAppSetting":
                    return EnvOk(Rows(project.AppSettings.Select(s =>
                    {
                        var row = (JsonObject)s.DeepClone();
                        row["ProjectID"] = project.ProjectID.ToString();
                        return (JsonNode)row;
                    })));
                case "SaveSocialAuthentication":
                    return SaveSocialAuthentication(project, P("appSettingID"), P("socilTypeId"), P("param1"), P("param2"), P("param3"), P("param4"));
                case "GetSocialUserInformation":
                    return EnvOk(Rows(auths.Select(a => (JsonNode)new JsonObject
                    {
                        ["name"] = a.Name, ["imageurl"] = a.ImageUrl, ["networkid"] = a.SocialMediaTypeID, ["profileurl"] = a.ProfileUrl,
                    })));
                case "DeleteProjectSocialInfo":
                {
                    int type = int.TryParse(P("SocilTypeID"), out var t) ? t : 0;
                    int removed = d.SocialAuths.RemoveAll(a => a.ProjectID == project.ProjectID && a.SocialMediaTypeID == type);
                    return EnvOk(new JsonArray(new JsonObject { ["result"] = "success", ["removed"] = removed }));
                }
                case "CheckAPIURLValidation":
                {
                    int type = int.TryParse(P("SocialTypeId"), out var t) ? t : 0;
                    string venue = P("VeneuId").Trim();
                    if (!VenueValid(type, venue)) return EnvOk(new JsonArray());
                    return EnvOk(new JsonArray(new JsonObject { ["VenueID"] = PageName(venue), ["name"] = PageName(venue), ["url"] = venue, ["SocialTypeID"] = type }));
                }
                case "CheckValidGACredential":
                {
                    string user = P("gaUsername"), pass = FromBase64(P("gaPassword"));
                    bool ok = d.SignInUsers("googleAlerts").Any(u => string.Equals(Str(u["username"]), user, StringComparison.OrdinalIgnoreCase) && Str(u["password"]) == pass);
                    return EnvOk(new JsonArray(new JsonObject { ["hasconnected"] = ok ? "True" : "False", ["username"] = user }));
                }
                case "GetSocial":
                    return EnvOk(Rows(project.SocialLinks.Select(l => l.DeepClone())));
                case "GetSurveyByProjectID":
                {
                    int page = Math.Max(1, int.TryParse(P("PageNo"), out var pn) ? pn : 1), size = int.TryParse(P("PageSize"), out var ps) && ps > 0 ? ps : 20;
                    return EnvOk(Rows(project.Surveys.Skip((page - 1) * size).Take(size).Select(s => s.DeepClone())));
                }
                case "GetSitePages":
                    return EnvOk(Rows(project.SitePages.Select(s =>
                    {
                        var row = (JsonObject)s.DeepClone();
                        row["SiteID"] = project.SiteID.ToString();
                        if (!row.ContainsKey("ParentSitePageID")) row["ParentSitePageID"] = Guid.Empty.ToString();
                        return (JsonNode)row;
                    })));
            }
            return EnvFail($"{method} is not served");
        }

        /// <summary>The account's project of this id on this domain's partner, or null.</summary>
        ProjectRecord Own(Account account, string projectId, string domain)
        {
            var project = d.ProjectById(projectId);
            if (project == null || !account.Projects.Contains(project.ProjectID)) return null;
            var partner = d.PartnerByClientId(project.ClientID);
            return partner != null && string.Equals(partner.Domain, domain, StringComparison.OrdinalIgnoreCase) ? project : null;
        }

        Reply Authenticate(string email, string password, string clientId, string domain)
        {
            var partner = int.TryParse(clientId, out var cid) ? d.PartnerByClientId(cid) : null;
            if (partner == null || !string.Equals(partner.Domain, domain, StringComparison.OrdinalIgnoreCase))
                return EnvFail("Unknown client", rows: new JsonObject());
            var account = d.AccountOf(cid, email);
            if (account == null || account.Password != password)
                return EnvFail("Invalid email or password.", rows: new JsonObject());
            return EnvOk(CustomerJson(account));
        }

        Reply RecoverPassword(string email, string domain)
        {
            var account = d.PartnersByDomain(domain).Select(p => d.AccountOf(p.ClientID, email)).FirstOrDefault(a => a != null);
            if (account == null)
                return EnvOk(new JsonArray(new JsonObject { ["status"] = "Error", ["message"] = "We couldn't find an account with that email address." }));
            var partner = d.PartnerByClientId(account.ClientID);
            string token = BackendData.NewToken("rp");
            var reset = new PasswordReset { PartnerID = partner.PartnerID, Email = account.Email, Token = token, Link = $"https://dashboard.{domain}/reset-password/{token}", RequestedUtc = DateTime.UtcNow };
            d.PasswordResets.Add(reset);
            d.SendMail(new MailRecord { Kind = "password-reset", To = account.Email, Subject = $"Reset your {partner.Name} password", Link = reset.Link });
            return EnvOk(new JsonArray(new JsonObject { ["status"] = "OK", ["message"] = $"We've sent a reset link to {account.Email}." }));
        }

        // ---------- social authentications ----------

        Reply SaveSocialAuthentication(ProjectRecord project, string appSettingId, string type, string p1, string p2, string p3, string p4)
        {
            bool settingOk = project.AppSettings.Any(s => string.Equals(Str(s["AppSettingID"]), appSettingId, StringComparison.OrdinalIgnoreCase) && Int(s["AppSettingTypeID"]) == d.SocialAppSettingTypeID);
            if (!settingOk) return EnvFail("Unknown app setting for this project");
            if (!int.TryParse(type, out var typeId) || typeId <= 0) return EnvFail("Unknown social type");
            string error = CheckSocial(typeId, p1, p2, p3, p4, out var name, out var image, out var profile);
            if (error != null) return EnvFail(error);
            var auth = new SocialAuth
            {
                ID = Guid.NewGuid(), ProjectID = project.ProjectID, AppSettingID = appSettingId, SocialMediaTypeID = typeId,
                Param1 = p1, Param2 = p2, Param3 = p3, Param4 = p4, Name = name, ImageUrl = image ?? "", ProfileUrl = profile ?? "", SavedUtc = DateTime.UtcNow,
            };
            d.SocialAuths.RemoveAll(a => a.ProjectID == project.ProjectID && a.SocialMediaTypeID == typeId);
            d.SocialAuths.Add(auth);
            return EnvOk(new JsonArray(new JsonObject { ["result"] = "success", ["ID"] = auth.ID.ToString() }));
        }

        internal void SaveInstagramPublisher(ProjectRecord project, string username)
        {
            string setting = Str(project.AppSettings.FirstOrDefault(s => Int(s["AppSettingTypeID"]) == d.SocialAppSettingTypeID)?["AppSettingID"]) ?? "";
            d.SocialAuths.RemoveAll(a => a.ProjectID == project.ProjectID && a.SocialMediaTypeID == 31577);
            d.SocialAuths.Add(new SocialAuth
            {
                ID = Guid.NewGuid(), ProjectID = project.ProjectID, AppSettingID = setting, SocialMediaTypeID = 31577, Param1 = username, Param2 = "", Param3 = "", Param4 = "",
                Name = username, ImageUrl = "", ProfileUrl = $"https://www.instagram.com/{username}/", SavedUtc = DateTime.UtcNow,
            });
        }

        Grant GrantOf(string kind, string token) => string.IsNullOrEmpty(token) ? null : d.Grants.FirstOrDefault(g => g.Kind == kind && g.Token == token);
        JsonObject UserOf(string service, string field, string value) => d.SignInUsers(service).OfType<JsonObject>().FirstOrDefault(u => Str(u[field]) == value);

        /// <summary>Checks what the app saves against what the sign-in services issued; gives the name the social list shows.</summary>
        string CheckSocial(int type, string p1, string p2, string p3, string p4, out string name, out string image, out string profile)
        {
            name = image = profile = null;
            switch (type)
            {
                case 1051: // Facebook page: user id, user token, page id, page token
                case 33622: // Instagram (official): user id, user token, Instagram business account id, page token
                {
                    var g = GrantOf("facebook-token", p2);
                    if (g == null) return "The Facebook user token is not valid";
                    if (g.Subject != p1) return "The Facebook user id does not match the token";
                    var pages = (UserOf("facebook", "id", g.Subject)?["pages"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();
                    var page = type == 1051 ? pages.FirstOrDefault(pg => Str(pg["id"]) == p3) : pages.FirstOrDefault(pg => Str(pg["instagram_business_account"]?["id"]) == p3);
                    if (page == null) return type == 1051 ? "This page is not one of the user's pages" : "This Instagram business account is not linked to the user's pages";
                    if (!g.Extra.TryGetValue("page:" + Str(page["id"]), out var pageToken) || pageToken != p4) return "The page access token is not valid";
                    if (type == 1051)
                    {
                        name = Str(page["name"]); image = $"https://graph.facebook.com/v2.11/{p3}/picture"; profile = $"https://www.facebook.com/{p3}";
                    }
                    else
                    {
                        string user = Str(page["instagram_business_account"]["username"]);
                        name = user ?? Str(page["name"]); image = ""; profile = $"https://www.instagram.com/{user}/";
                    }
                    return null;
                }
                case 1052: // Twitter: token, secret, user id, screen name
                {
                    var g = GrantOf("twitter-access", p1);
                    if (g == null || g.Secret != p2) return "The Twitter token is not valid";
                    var user = UserOf("twitter", "user_id", g.Subject);
                    if (user == null || p3 != g.Subject) return "The Twitter user does not match the token";
                    name = Str(user["screen_name"]); profile = $"https://twitter.com/{name}";
                    return null;
                }
                case 16699: // LinkedIn: token, member id
                {
                    var g = GrantOf("linkedin-access", p1);
                    if (g == null) return "The LinkedIn token is not valid";
                    if (p2 != g.Subject) return "The LinkedIn member does not match the token";
                    var user = UserOf("linkedin", "id", g.Subject);
                    name = (Str(user?["localizedFirstName"]) + " " + Str(user?["localizedLastName"])).Trim(); profile = $"https://www.linkedin.com/in/{g.Subject}";
                    return null;
                }
                case 16824: // Tumblr: token, secret, blog, blog count
                {
                    var g = GrantOf("tumblr-access", p1);
                    if (g == null || g.Secret != p2) return "The Tumblr token is not valid";
                    var blogs = (UserOf("tumblr", "name", g.Subject)?["blogs"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>();
                    string want = (p3 ?? "").Replace("https://", "").Replace("http://", "").TrimEnd('/');
                    var blog = blogs.FirstOrDefault(b => Str(b["name"]) == want || (Str(b["url"]) ?? "").Replace("https://", "").Replace("http://", "").TrimEnd('/') == want || Str(b["name"]) + ".tumblr.com" == want);
                    if (blog == null) return "This blog is not one of the user's blogs";
                    name = Str(blog["name"]); profile = Str(blog["url"]);
                    return null;
                }
                case 29154: // Google Reviews: refresh token, access token, location name, base64(review url)
                {
                    var g = GrantOf("google-access", p2) ?? GrantOf("google-refresh", p1);
                    if (g == null) return "The Google token is not valid";
                    var locations = (UserOf("google", "email", g.Subject)?["accounts"] as JsonArray)?.OfType<JsonObject>()
                        .SelectMany(a => (a["locations"] as JsonArray)?.OfType<JsonObject>() ?? Enumerable.Empty<JsonObject>()) ?? Enumerable.Empty<JsonObject>();
                    var location = locations.FirstOrDefault(l => Str(l["name"]) == p3);
                    if (location == null) return "This location is not one of the user's locations";
                    name = Str(location["locationName"]); profile = FromBase64(p4) ?? Str(location["metadata"]?["newReviewUrl"]);
                    return null;
                }
                case 1056: // Google Alerts: user name, base64 password
                {
                    string pass = FromBase64(p2);
                    bool ok = d.SignInUsers("googleAlerts").Any(u => string.Equals(Str(u["username"]), p1, StringComparison.OrdinalIgnoreCase) && Str(u["password"]) == pass);
                    if (!ok) return "The Google Alerts user name or password is wrong";
                    name = p1;
                    return null;
                }
                case 1053: // Yelp: the page is in param3 (and param4)
                {
                    string page = !string.IsNullOrEmpty(p3) ? p3 : p4;
                    if (string.IsNullOrEmpty(page)) return "No Yelp page given";
                    name = PageName(page); profile = page.Contains('/') ? page : "";
                    return null;
                }
                default: // Foursquare, Tripadvisor and others: the page is in param1 (and param2)
                {
                    string page = !string.IsNullOrEmpty(p1) ? p1 : p2;
                    if (string.IsNullOrEmpty(page)) return "No page given";
                    name = PageName(page); profile = page.Contains('/') ? page : "";
                    return null;
                }
            }
        }

        static readonly Dictionary<int, (string site, string prefix)> VenueSites = new()
        {
            [1053] = ("yelp.com", "biz/"), [1054] = ("foursquare.com", "v/"), [1055] = ("tripadvisor.com", ""),
        };

        /// <summary>A page URL of the network's own site (yelp.com/biz/..., foursquare.com/v/...), or a bare page id.</summary>
        static bool VenueValid(int type, string venue)
        {
            if (venue.Length == 0) return false;
            if (!VenueSites.TryGetValue(type, out var site)) return true;
            string s = Regex.Replace(venue, "^https?://", "", RegexOptions.IgnoreCase);
            int slash = s.IndexOf('/');
            string host = (slash < 0 ? s : s.Substring(0, slash)).ToLowerInvariant(), path = slash < 0 ? "" : s.Substring(slash + 1).Trim('/');
            if (!host.Contains('.')) return slash < 0 && Regex.IsMatch(venue, "^[A-Za-z0-9_-]{3,}$");
            return (host == site.site || host.EndsWith("." + site.site)) && path.StartsWith(site.prefix) && path.Length > site.prefix.Length;
        }

        static string PageName(string page)
        {
            var parts = page.Split('?')[0].Split('/', StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? page : parts[^1];
        }

        static string FromBase64(string s)
        {
            try { return Encoding.UTF8.GetString(Convert.FromBase64String(s ?? "")); } catch { return null; }
        }

        // ===================== project API: https://api.{Domain} =====================

        public Reply ProjectApi(Req req, string domain)
        {
            var account = d.CheckBasicAuth(req.Header("Authorization"));
            if (account == null) return Rest(401, "Unauthorized", null);
            string[] s = req.Path.Trim('/').Split('/');
            bool get = req.Method == "GET", post = req.Method == "POST";
            if (s.Length < 2 || s[0] != "api") return Rest(404, "Not found", null);

            if (get && s.Length == 2 && s[1] == "project")
            {
                int page = Math.Max(1, int.TryParse(req.Q("pageNumber"), out var pn) ? pn : 1), size = int.TryParse(req.Q("pageSize"), out var ps) && ps > 0 ? ps : 10;
                bool sale = req.Q("includeSale") == "1";
                var list = ProjectsOf(account).Where(p => Own(account, p.ProjectID.ToString(), domain) != null)
                    .Skip((page - 1) * size).Take(size).Select(p => (JsonNode)ProjectJson(p, sale));
                return Rest(200, "Success", Rows(list));
            }
            if (s.Length == 4 && s[1] == "project")
            {
                var project = Own(account, s[2], domain);
                if (project == null) return Rest(404, "Project not found", null);
                if (get && s[3] == "status") return Rest(200, "Success", StatusJson(project));
                if (post && s[3] == "subscriptionrequest") return SubscriptionRequest(account, project, req);
            }
            if (get && s.Length == 3 && s[1] == "profile")
            {
                if (!Guid.TryParse(s[2], out var uid) || uid != account.UserID) return Rest(403, "Forbidden", null);
                return Rest(200, "Success", new JsonArray(new JsonObject
                {
                    ["ProfileID"] = account.UserID.ToString(), ["UserName"] = account.Email, ["UserTypeID"] = 1, ["Email"] = account.Email,
                    ["FirstName"] = account.FirstName, ["LastName"] = account.LastName, ["Description"] = "", ["Company"] = account.Company,
                    ["UserStatusTypeID"] = 1, ["TimeZoneTypeID"] = 0, ["Phone"] = account.Phone, ["PhotoFileURL"] = "", ["LogoFileURL"] = "",
                    ["IsPreDiy"] = 0, ["Locale"] = d.PartnerByClientId(account.ClientID)?.Locale,
                }));
            }
            if (get && s.Length == 3 && s[1] == "sale")
            {
                var project = ProjectsOf(account).FirstOrDefault(p => p.SaleID.ToString() == s[2].ToLowerInvariant() && p.Sale != null);
                if (project == null) return Rest(404, "Sale not found", null);
                return Rest(200, "Success", new JsonArray(project.Sale.DeepClone()));
            }
            if (post && s.Length >= 4 && s[1] == "social" && s[2] == "ig")
                return Instagram(account, s[3], req, domain);
            return Rest(404, "Not found", null);
        }

        Reply SubscriptionRequest(Account account, ProjectRecord project, Req req)
        {
            JsonObject b;
            try { b = JsonNode.Parse(req.Body) as JsonObject; } catch { b = null; }
            if (b == null) return Rest(400, "A JSON body is required", null);
            var r = new SubscriptionRequest
            {
                ProjectID = project.ProjectID.ToString(), PartnerID = Str(b["PartnerID"]), UserID = account.UserID.ToString(), PlanTypeID = Str(b["PlanTypeID"]),
                AddonName = Str(b["AddonName"]), SupportEmail = Str(b["SupportEmail"]), PhoneNumber = Str(b["PhoneNumber"]), ReceivedUtc = DateTime.UtcNow,
            };
            d.SubscriptionRequests.Add(r);
            string support = Str(StatusJson(project)["SupportEmail"]);
            d.SendMail(new MailRecord { Kind = "subscription-request", To = support, Subject = $"Add-on request: {r.AddonName} (plan {r.PlanTypeID}) for {project.Name} from {account.Email}" });
            return Rest(200, "Success", new JsonObject { ["ProjectID"] = r.ProjectID, ["PlanTypeID"] = r.PlanTypeID });
        }

        Reply Instagram(Account account, string action, Req req, string domain)
        {
            JsonObject b;
            try { b = JsonNode.Parse(req.Body) as JsonObject; } catch { b = null; }
            var project = b == null ? null : Own(account, Str(b["ProjectID"]), domain);
            if (project == null) return Rest(404, "Project not found", null);
            string username = Str(b["username"]) ?? "", password = Str(b["Passwd"]), challengeType = Str(b["ChallengeType"]) ?? "email";
            JsonObject Answer(string result, string type, string message) => new JsonObject
            {
                ["ID"] = Guid.NewGuid().ToString(), ["status"] = 200, ["message"] = "Success",
                ["data"] = new JsonArray(new JsonObject { ["ChallengeType"] = type, ["Result"] = result, ["ChallengeMessage"] = message }),
                ["RequestDate"] = DateTime.UtcNow.ToString("o"),
            };
            var ig = d.SignInUsers("instagram").OfType<JsonObject>().FirstOrDefault(u => string.Equals(Str(u["username"]), username.Trim(), StringComparison.OrdinalIgnoreCase));
            if (ig == null || Str(ig["password"]) != password)
                return Reply.Json(Answer("InvalidCredentials", null, "The username or password you entered is incorrect."));
            string user = Str(ig["username"]);
            switch (action)
            {
                case "login":
                    if (ig["challenge"] is JsonValue cv && cv.TryGetValue<bool>(out var challenge) && challenge)
                        return Reply.Json(Answer("HandleChallenge", "email", "Instagram needs to confirm it's you. We can send a security code to your email."));
                    SaveInstagramPublisher(project, user);
                    return Reply.Json(Answer("Success", null, "Connected."));
                case "takechallenge":
                case "resendchallenge":
                {
                    string code = RandomNumberGenerator.GetInt32(100000, 1000000).ToString();
                    d.Grants.RemoveAll(g => g.Kind == "instagram-code" && g.Subject == user);
                    d.Grants.Add(new Grant { Kind = "instagram-code", Token = code, Subject = user, Extra = { ["project"] = project.ProjectID.ToString() } });
                    string email = Str(ig["email"]);
                    d.SendMail(new MailRecord { Kind = "instagram-code", To = email, Subject = $"Instagram security code for {user}", Code = code });
                    return Reply.Json(Answer("SendChallenge", challengeType, $"Enter the 6-digit code we sent to {Mask(email)}."));
                }
                case "validatechallenge":
                {
                    var g = d.Grants.FirstOrDefault(x => x.Kind == "instagram-code" && x.Subject == user && !x.Used);
                    if (g == null || g.Token != (Str(b["VerifyCode"]) ?? "").Trim())
                        return Reply.Json(Answer("InvalidCode", challengeType, "That code isn't valid. Check it and try again, or ask for a new one."));
                    g.Used = true;
                    SaveInstagramPublisher(project, user);
                    return Reply.Json(Answer("Success", challengeType, "Connected."));
                }
            }
            return Rest(404, "Not found", null);
        }

        static string Mask(string email)
        {
            int at = (email ?? "").IndexOf('@');
            return at <= 1 ? email : email[0] + new string('*', at - 1) + email.Substring(at);
        }

        // ===================== CDN: locale files and images =====================

        public Reply Cdn(Req req)
        {
            if (req.Method != "GET") return Reply.Text(405, "method not allowed");
            if (d.Locales.TryGetValue("https://" + req.Host + req.Path, out var locale)) return Reply.Json(locale.DeepClone());
            if (d.Images.Contains(req.Path)) return Reply.Bytes(Png, "image/png");
            return Reply.Text(404, "not found");
        }
    }
}
