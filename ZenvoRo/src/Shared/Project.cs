/*
 * Models a customer's project and wraps the remote calls that fill in or query its data. Most
 * static members read the logged-in customer's selected project through Customer.LoggedInCustomer.
 * UpdateProjectStatus writes Status and LanguageProject back onto that shared project, and
 * PlanType and CheckForFullAcess later read those same values. Remote reads go through
 * MOUtility.MakeRequest or HttpUtility.MakeRequest, whose result array is indexed by
 * MOUtility.eResult. Exceptions are mostly caught and written to the console, so callers get
 * false, null or an empty list instead of an exception.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
namespace ZenvoRo.Shared
{
    /// <summary>
    /// Filled by UpdateProjectStatus, which deserializes the data object of the status response
    /// into it, so property names must match that response's keys. Several yes/no flags are held as
    /// strings and others as ints, exactly as the JSON gives them.
    /// </summary>
    public class ProjectStatus
    {
        public int StageID { get; set; }

        public int Status { get; set; }

        public int IsPublished { get; set; }

        public int WebPlanTypeID { get; set; }

        public int TrialDays { get; set; }

        public string IsBluePrintRequired { get; set; }

        public string PartnerName { get; set; }

        public string BlueprintComplete { get; set; }

        public int IsPreDIY { get; set; }

        public string DCCWhiteLabelSourceID { get; set; }

        public string TermsUrl { get; set; }

        public string PrivacyPolicy { get; set; }

        public string Phone { get; set; }

        public string SupportEmail { get; set; }

        public string IsTemplateProject { get; set; }

        public bool IsOldTemplate { get; set; }

        public string RemoveNavTabPlanTypeID { get; set; }

        public string Domain { get; set; }

        public string CancelEmail { get; set; }

        public string CheckoutTypeID { get; set; }

        public string IsOwner { get; set; }

        /// <summary>
        /// GetLocation falls back to this City, and to State below, when the project's own values
        /// are empty.
        /// </summary>
        public string City { get; set; }

        public string State { get; set; }
    }

    [System.Serializable]
    public class Project
    {
        public System.Guid ProjectID { get; set; }

        public byte IsPublish { get; set; }

        public string Domain { get; set; }

        public System.Guid SaleID { get; set; }

        public ClusterInfo Cluster { get; set; }

        /// <summary>
        /// Cache for GetSitePages; it stays null until a successful fetch returns rows.
        /// </summary>
        private List<SitePage> m_SitePages;

        public string City { get; set; }

        public string State { get; set; }

        public string BuilderVersionTypeID { get; set; }

        public System.Guid SiteID { get; set; }

        public string Name { get; set; }

        public int StageID { get; set; }

        public string Description { get; set; }

        public Sale Sale { get; set; }

        /// <summary>
        /// Plan type IDs as text; IsPlanTypeExist searches it for the decimal form of an enum
        /// value.
        /// </summary>
        public string PlanTypeList { get; set; }

        /// <summary>
        /// Searched by IsPlanAuthorized in the same way as PlanTypeList.
        /// </summary>
        public string AuthorizedPlanTypeList { get; set; }

        public ProjectStatus Status { get; set; }

        public LocalizationData LanguageProject { get; set; }

        /// <summary>
        /// Does a substring search on the raw list text for the plan's numeric value written in
        /// decimal. A null or empty list always gives false.
        /// </summary>
        public bool IsPlanTypeExist(eSubscriptionPlanType planType)
        {
            bool isPlanTypeExist = false;

            if (!string.IsNullOrEmpty(this.PlanTypeList))
            {
                isPlanTypeExist = this.PlanTypeList.Contains(((int)planType).ToString("D"));
            }

            return isPlanTypeExist;
        }

        /// <summary>
        /// Same search as IsPlanTypeExist, but over AuthorizedPlanTypeList. A plan can exist
        /// without being authorized, and CheckForFullAcess needs both.
        /// </summary>
        public bool IsPlanAuthorized(eSubscriptionPlanType planType)
        {
            bool isPlanTypeAuthorize = false;

            if (!string.IsNullOrEmpty(this.AuthorizedPlanTypeList))
            {
                isPlanTypeAuthorize = this.AuthorizedPlanTypeList.Contains(((int)planType).ToString("D"));
            }

            return isPlanTypeAuthorize;
        }

        /// <summary>
        /// Prefers the project's own City and State and falls back to the values in Status. For
        /// example, City "Springfield" and State "IL" give "Springfield, IL". State alone gives
        /// "IL", City alone gives "Springfield", and neither gives an empty string.
        /// </summary>
        public string GetLocation()
        {
            string projectCity = !string.IsNullOrEmpty(this.City) ? this.City : this.Status != null && !string.IsNullOrEmpty(this.Status.City) ? this.Status.City : string.Empty;
            string projectState = !string.IsNullOrEmpty(this.State) ? this.State : this.Status != null && !string.IsNullOrEmpty(this.Status.State) ? this.Status.State : string.Empty;

            string address = (!string.IsNullOrEmpty(projectCity)) ? projectCity + (string.IsNullOrEmpty(projectState) ? "" : ", " + projectState) : (string.IsNullOrEmpty(projectState) ? "" : projectState) ?? "";

            return address;
        }

        /// <summary>
        /// Builds a public page address only when the site is published (isPublished == 1) and a
        /// domain is known. Otherwise the address is built on MOApiUrls.BUILDER_HOST.
        /// </summary>
        public static string GetWebURL(string seoURL, int isPublished, string domain)
        {
            string url = seoURL;

            if (isPublished == 1 && !string.IsNullOrEmpty(domain))
            {
                if (string.IsNullOrEmpty(url))
                {
                    url = string.Format("http://{0}/", domain);
                }
                else
                {
                    // Trimming the leading slash stops a doubled slash after the domain: seoURL
                    // "/about" becomes the domain, one slash, then "about".
                    url = string.Format("http://{0}/{1}", domain, url.TrimStart('/'));
                }
            }
            else
            {
                // Here seoURL is appended as given, with no trimming, and an empty seoURL leaves
                // just the host and a trailing slash.
                url = string.Format("http://{0}/{1}", MOApiUrls.BUILDER_HOST, url);
            }

            return url;
        }

        /// <summary>
        /// Fetches pages only when the cache is null or empty, so a failed or empty fetch is
        /// retried on the next call. The result can be null if no fetch has ever succeeded.
        /// </summary>
        public async Task<List<SitePage>> GetSitePages()
        {
            if (this.m_SitePages == null || this.m_SitePages.Count == 0)
            {
                string url = MOApiUrls.BUILDER_API + "/api/get";
                string filter = string.Format("ProjectID={0}", this.ProjectID);

                try
                {
                    var result = await MOUtility.MakeRequest(url, "GetSitePages", filter, "SitePageRow", "builder");

                    // The data payload is a JSON array whose second element holds the rows; a
                    // shorter array leaves the cache unchanged.
                    if (result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                    {
                        JArray resultArray = JArray.Parse(result[(int)MOUtility.eResult.eData]);

                        if (resultArray.Count > 1)
                        {
                            JArray resultObject = JArray.Parse(resultArray[1]["rows"].ToString());

                            this.m_SitePages = JsonConvert.DeserializeObject<List<SitePage>>(resultObject.ToString());

                            // Pages with this type ID are dropped from the cache and never reach
                            // callers.
                            this.m_SitePages.RemoveAll(s => s.SitePageTypeID == 1313);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                }
            }
            else
            {
                // Cached pages get fresh, empty ChildList values, so a later SitePage.GetSiteList
                // call does not append children onto lists filled by an earlier call.
                foreach (var sitePage in m_SitePages)
                {
                    sitePage.ChildList = new List<SitePage>();
                }

            }
            return this.m_SitePages;
        }

        public bool IsV1Project()
        {
            // Any BuilderVersionTypeID other than this exact string, including null, counts as a
            // V1 project.
            return (this.BuilderVersionTypeID != "26512");
        }

        /// <summary>
        /// Posts a subscription request for one add-on, with support contact details and the app's
        /// partner ID. It returns true only when the HTTP call reports OK and the response body's
        /// status is 200. Any exception, including one from a missing logged-in customer, gives
        /// false.
        /// </summary>
        public static async Task<bool> SendEmail(string plantypeid, string projectid, string tabname)
        {
            bool isUpdated = false;
            try
            {
                string url = MOApiUrls.MOPRO_API + "/api/project/" + projectid + "/subscriptionrequest";
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("SupportEmail", StringConstant.SUPPORTEMAIL);
                param.Add("PartnerID", AppDetail.Instance.PartnerID);
                param.Add("PhoneNumber", StringConstant.SUPPORTPHONE);
                param.Add("PlanTypeID", plantypeid);
                param.Add("ProjectID", projectid);
                param.Add("AddonName", tabname);
                var result = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.ePost, JsonConvert.SerializeObject(param), Customer.LoggedInCustomer.AuthHeader,"application/json");
                if (result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    RootObject requestResult = JsonConvert.DeserializeObject<RootObject>(result[(int)MOUtility.eResult.eData]);

                    if (requestResult.status == 200)
                    {
                        isUpdated = true;
                    }
                }
            }
            catch (Exception)
            {

            }
            return isUpdated;
        }

        /// <summary>
        /// Reports whether the selected project has any social network settings rows. It returns
        /// false when the request fails, when the payload has no rows element, or when it has no
        /// rows.
        /// </summary>
        public static async Task<bool> SocialSettings()
        {
            bool isUpdated = false;
            string url = MOApiUrls.APPSETTINGS_API + "/api/get";
            string filter = string.Format("ProjectID={0}", Customer.LoggedInCustomer.SelectedProject.ProjectID);
            try
            {
                var result = await MOUtility.MakeRequest(url, "GetSocialNetworkSettings", filter, "SocialNetworkSettingsRow", "appsetting");

                if (result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JArray resultArray = JArray.Parse(result[(int)MOUtility.eResult.eData]);
                    if (resultArray.Count > 1)
                    {
                        JArray resultObject = JArray.Parse(resultArray[1]["rows"].ToString());
                        isUpdated = (resultObject.Count > 0);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return isUpdated;
        }

        /// <summary>
        /// Same pattern as SocialSettings, but it asks for business competitors with empty name and
        /// ID filters, so any competitor row for the project gives true.
        /// </summary>
        public static async Task<bool> CompetitionSettings()
        {
            bool isUpdated = false;
            string url = MOApiUrls.ADMINISTRATION_API + "/api/get";
            string filter = string.Format("ProjectID={0}&SearchBusinessName=&BusinessCompetitorIDs=", Customer.LoggedInCustomer.SelectedProject.ProjectID);
            try
            {
                var result = await MOUtility.MakeRequest(url, "GetBusinessCompetitors", filter, "AdministrationBO.BusinessCompetitorRow", "administration");

                if (result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JArray resultArray = JArray.Parse(result[(int)MOUtility.eResult.eData]);
                    if (resultArray.Count > 1)
                    {
                        JArray resultObject = JArray.Parse(resultArray[1]["rows"].ToString());
                        isUpdated = (resultObject.Count > 0);
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

            return isUpdated;
        }
        /// <summary>
        /// Maps each tile to a nav tab by plan type, with a fixed image key per type. Plan types
        /// not listed here get a tab only when the tile's Host is "External". Such tabs carry the
        /// tile's Url, the default plan type and lock value 0; every other tile is skipped.
        /// </summary>
        public static List<NavTab> GetNavTabList(List<TileDetail> tileDetailList)
        {
            List<NavTab> navTabList = new List<NavTab>();

            foreach (TileDetail tileDetail in tileDetailList)
            {
                eSubscriptionPlanType tileNavTab = (eSubscriptionPlanType)tileDetail.PlanTypeID;
                // Assumes BgUrl ends in a four-character extension such as ".png". For example,
                // "bg.png" becomes "bg_l.png". A BgUrl shorter than four characters throws here.
                string tileNormalImageUrlExtension = tileDetail.BgUrl.Substring(tileDetail.BgUrl.Length - 4);
                string tileNormalImgUrl = tileDetail.BgUrl.Remove(tileDetail.BgUrl.Length - 4) + "_l" + tileNormalImageUrlExtension;
                switch (tileNavTab)
                {
                    case eSubscriptionPlanType.eTestimonialCollector:
                        NavTab reviewCollector = new NavTab(eSubscriptionPlanType.eTestimonialCollector, tileDetail.TabName, true, "reviewsimg", tileDetail.IsLocked, "");
                        navTabList.Add(reviewCollector);
                        break;
                    case eSubscriptionPlanType.eCompetitionTracker:
                        NavTab competition = new NavTab(eSubscriptionPlanType.eCompetitionTracker, tileDetail.TabName, true, "competitionimg", tileDetail.IsLocked, "");
                        navTabList.Add(competition);
                        break;
                    case eSubscriptionPlanType.eReputationManager:
                        NavTab reputation = new NavTab(eSubscriptionPlanType.eReputationManager, tileDetail.TabName, true, "reputationimg", tileDetail.IsLocked, "");
                        navTabList.Add(reputation);
                        break;
                    case eSubscriptionPlanType.eSocial365:
                        NavTab calendar = new NavTab(eSubscriptionPlanType.eSocial365, tileDetail.TabName, true, "calendarimg", tileDetail.IsLocked, "");
                        navTabList.Add(calendar);
                        break;
                    case eSubscriptionPlanType.elisting360:
                        NavTab directory = new NavTab(eSubscriptionPlanType.elisting360, tileDetail.TabName, true, "listingimg", tileDetail.IsLocked, "");
                        navTabList.Add(directory);
                        break;
                    case eSubscriptionPlanType.eSocialConnect:
                        NavTab social = new NavTab(eSubscriptionPlanType.eSocialConnect, tileDetail.TabName, true, "accountsimg", tileDetail.IsLocked, "");
                        navTabList.Add(social);
                        break;
                    // Shares the "accountsimg" image key with eSocialConnect.
                    case eSubscriptionPlanType.emailAddon:
                        NavTab email = new NavTab(eSubscriptionPlanType.emailAddon, tileDetail.TabName, true, "accountsimg", tileDetail.IsLocked, "");
                        navTabList.Add(email);
                        break;
                    default:
                        if (tileDetail.Host.Equals("External"))
                        {
                            NavTab genericTile = new NavTab(default(eSubscriptionPlanType), tileDetail.TabName, true, "generictileimg", 0, tileDetail.Url);
                            navTabList.Add(genericTile);
                        }
                        break;
                }
            }
            return navTabList;
        }

        /// <summary>
        /// Chooses status text from this project's StageID. The localized strings come from the
        /// logged-in customer's selected project, not from this instance. When that localization
        /// exists, a published project with an empty getstarted_welcome_title gets an empty string.
        /// Any stage that is not published, canceled or expired gets the canceled text in both
        /// branches.
        /// </summary>
        public string PlanType()
        {
            string planstatus = "";
            if (Customer.LoggedInCustomer.SelectedProject.LanguageProject != null)
            {
                LocalizationData localization = Customer.LoggedInCustomer.SelectedProject.LanguageProject;
                if (StageID == (int)MOApiUrls.ePLItemValue.ePublished)
                {
                    if (!string.IsNullOrEmpty(localization.getstarted_welcome_title))
                    {
                        planstatus = Customer.LoggedInCustomer.SelectedProject.LanguageProject.subscription_status_active;
                    }
                }
                else if (StageID == (int)MOApiUrls.ePLItemValue.ePlanCancel)
                {
                    planstatus = Customer.LoggedInCustomer.SelectedProject.LanguageProject.subscription_status_canceled;
                }
                else if (StageID == (int)MOApiUrls.ePLItemValue.ePlanExpired)
                {
                   planstatus = Customer.LoggedInCustomer.SelectedProject.LanguageProject.subscription_status_trial_expired;
                }
                else
                {
                    planstatus = Customer.LoggedInCustomer.SelectedProject.LanguageProject.subscription_status_canceled;
                }
            }
            else
            {
                // Fixed English fallbacks, used when no localization has been loaded.
                if (StageID == (int)MOApiUrls.ePLItemValue.ePublished)
                {
                    planstatus = "Subscription status : Active";
                }
                else if (StageID == (int)MOApiUrls.ePLItemValue.ePlanCancel)
                {
                    planstatus = "Subscription status : Canceled";
                }
                else if (StageID == (int)MOApiUrls.ePLItemValue.ePlanExpired)
                {
                    planstatus = "Subscription status : Trial Expired";
                }
                else
                {
                    planstatus = "Subscription status : Canceled";
                }
            }
            return planstatus;
        }

        /// <summary>
        /// True when the plan list contains either the enterprise or the unlimited support plan,
        /// whether or not it is authorized.
        /// </summary>
        public bool IsPlanTypeUnlimited()
        {
            return (this.IsPlanTypeExist(eSubscriptionPlanType.eEnterprise) || this.IsPlanTypeExist(eSubscriptionPlanType.eUnlimitedSupport));
        }

        public bool IsUnlimtedPlanTypeAuthorized()
        {
            return (this.IsPlanAuthorized(eSubscriptionPlanType.eEnterprise) || this.IsPlanAuthorized(eSubscriptionPlanType.eUnlimitedSupport));
        }

        public bool IsPlanTypeLegacy()
        {
            return (this.IsPlanTypeExist(eSubscriptionPlanType.eLegacyEnterprise));
        }

        public bool IsDIYUser()
        {
            return (this.IsPlanTypeExist(eSubscriptionPlanType.eDIYPlan));
        }

        /// <summary>
        /// Checks the logged-in customer's selected project, not this instance. It grants access to
        /// any V1 project, to a project where an unlimited plan is both present and authorized, or
        /// to any project with the legacy enterprise plan present.
        /// </summary>
        public bool CheckForFullAcess()
        {
            Project project = Customer.LoggedInCustomer.SelectedProject;

            if (project.IsV1Project() || (((project.IsPlanTypeExist(eSubscriptionPlanType.eEnterprise) ||
                         project.IsPlanTypeExist(eSubscriptionPlanType.eUnlimitedSupport)) && (project.IsPlanAuthorized(eSubscriptionPlanType.eEnterprise) ||
                         project.IsPlanAuthorized(eSubscriptionPlanType.eUnlimitedSupport)))))
            {
                return true;
            }
            else if (project.IsPlanTypeExist(eSubscriptionPlanType.eLegacyEnterprise)) //Legacy
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// If Name starts with "MP-" and a Description exists, the description leads. For example,
        /// Name "MP-42" with Description "Bakery" gives "Bakery (MP-42)". An empty Name gives an
        /// empty string even when a Description exists.
        /// </summary>
        public string GetProjectName()
        {
            string projectName = string.Empty;
            if (!string.IsNullOrEmpty(this.Name))
            {
                projectName = this.Name;

                if (this.Name.StartsWith("MP-") && !string.IsNullOrEmpty(this.Description))
                {
                    projectName = this.Description + " (" + this.Name + ")";
                }
            }

            return projectName;
        }

        /// <summary>
        /// Looks up partner records by email, with the address escaped into the query string. It
        /// returns null on transport failure, on any exception, or unless the body has status 200
        /// and the message "Success".
        /// </summary>
        public static async Task<List<PartnerData>> GetPartnerDetails(string user_mailId)
        {
            List<PartnerData> partnerDatas = null;
            string url = string.Format("{0}/v1/partner/email?emailId={1}", MOApiUrls.RESELLER_API, Uri.EscapeDataString(user_mailId));
            try
            {
                var result = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.eGet, "", "X-Api-Key", "application/json");

                if (result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    PartnerList partnerResult = JsonConvert.DeserializeObject<PartnerList>(result[(int)MOUtility.eResult.eData]);

                    if (partnerResult.status == 200 && partnerResult.message.Equals("Success"))
                    {
                        partnerDatas = partnerResult.data;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return partnerDatas;
        }

        /// <summary>
        /// Refreshes the selected project's Status, then loads its localization from the Locale and
        /// LocaleURL in the same response. It returns true only after both steps finish. If
        /// localization throws, Status keeps the new value but the method returns false.
        /// </summary>
        public static async Task<bool> UpdateProjectStatus()
        {
            bool isUpdated = false;
            try
            {
                if (Customer.LoggedInCustomer != null)
                {
                    string url = string.Format("{0}/api/project/{1}/status", MOApiUrls.MOPRO_API, Customer.LoggedInCustomer.SelectedProject.ProjectID);

                    var result = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.eGet, null, Customer.LoggedInCustomer.AuthHeader, "application/json");
                    if (result != null && result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                    {
                        // Checked again after the await, because the logged-in customer may have
                        // been cleared while the request was running.
                        if (Customer.LoggedInCustomer != null)
                        {
                            JObject statusResult = JObject.Parse(result[(int)MOUtility.eResult.eData]);
                            JObject statusData = JObject.Parse(statusResult["data"].ToString());

                            Customer.LoggedInCustomer.SelectedProject.Status = JsonConvert.DeserializeObject<ProjectStatus>(statusData.ToString());

                            Project project = Customer.LoggedInCustomer.SelectedProject;
                            project.LanguageProject = await LocalizationData.GetLocalization(statusData["Locale"].ToString(), statusData["LocaleURL"].ToString());
                            // An empty LocalizationData replaces null so PlanType takes its
                            // localized branch instead of the English fallbacks.
                            if (Customer.LoggedInCustomer.SelectedProject.LanguageProject == null) {
                                Customer.LoggedInCustomer.SelectedProject.LanguageProject = new LocalizationData();
                            }
                            isUpdated = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return isUpdated;
        }
    }
}
