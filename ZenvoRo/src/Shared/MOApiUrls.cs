/*
 * Builds the service URLs the app calls. Most properties are recomputed on every read from
 * AppDetail.Instance.Domain, so they follow the current domain. RESELLER_API is different: SetURLs
 * fixes it once per build environment, and the static constructor calls SetURLs with
 * AppConfig.BUILD_ENVIRONMENT before any member is first used.
 */
using ZenvoRo.Shared.ENM;
namespace ZenvoRo.Shared
{
    public class MOApiUrls
    {
        public static string WEBSITE_OUTPUT_API
        {
            get { return string.Format("https://websiteoutputapi.{0}/WebsiteOutput.svc", AppDetail.Instance.Domain); }
        }

        public static string RESELLER_API { get; private set; }

        public static string BUILDER_API
        {
            get { return string.Format("https://builderapi.{0}/Builder.svc", AppDetail.Instance.Domain); }
        }

        public static string BUILDER_HOST
        {
            get { return string.Format("https://create.{0}", AppDetail.Instance.Domain); }
        }

        public static string CONTENT_DELIVERY_API
        {
            get { return string.Format("https://contentdelieveryapi.{0}/ContentDelivery.svc", AppDetail.Instance.Domain); }
        }

        /// <summary>
        /// An instance method that returns the partner table's Domain, or an empty string when that
        /// Domain is null.
        /// </summary>
        string GetDomain()
        {
            var projectDetail = SQLiteDB.PartnerDetailTableAllData();
            return projectDetail.Domain ?? "";
        }

        public static string MELRINEX_DOMAIN
        {
            // Adds a leading dot, so the domain "example.com" gives ".example.com".
            get { return string.Format(".{0}", AppDetail.Instance.Domain); }
        }

        public static string DASHBOARDAPI
        {
            get { return string.Format("https://dashboard.{0}", AppDetail.Instance.Domain); }
        }

        public static string MELRINEX_API
        {
            get { return string.Format("https://api.{0}", AppDetail.Instance.Domain); }
        }
        /// <summary>
        /// Gives the same URL as MELRINEX_API.
        /// </summary>
        public static string MOPRO_API { get { return string.Format("https://api.{0}", AppDetail.Instance.Domain); } }
        public enum ePLItemValue { ePublished = 381415, ePlanCancel = 381416, ePlanExpired = 381417 }

        public static string APPSETTINGS_API
        {
            get { return string.Format("https://appsettingapi.{0}/AppSetting.svc", AppDetail.Instance.Domain); }
        }

        public static string ADMINISTRATION_API
        {
            get { return string.Format("https://administrationapi.{0}/Administration.svc", AppDetail.Instance.Domain); }
        }

        static MOApiUrls()
        {
            SetURLs(AppConfig.BUILD_ENVIRONMENT);
        }

        /// <summary>
        /// Being internal, this can reset RESELLER_API after the static constructor has run.
        /// </summary>
        internal static void SetURLs(eBuildEnvironment env)
        { 
            switch (env)
            {
                // The default label shares the dev branch, so any environment value not listed
                // gets the dev reseller URL.
                case eBuildEnvironment.eDev:
                default:
                    RESELLER_API = "https://api.dev.reseller.example";
                    break;

                case eBuildEnvironment.eProd:
                    RESELLER_API = "https://api.reseller.example";
                    break;

                case eBuildEnvironment.eStaging:
                    RESELLER_API = "https://api.stage.reseller.example";
                    break;

                case eBuildEnvironment.eQA:
                    RESELLER_API = "https://api.qa.reseller.example";
                    break;
            }
        }
    }
}
