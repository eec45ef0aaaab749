using System;
using ZenvoRo.Shared.ENM;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// Settings fixed by the build. The keys below are placeholders; the real ones are not kept in
    /// the source.
    /// </summary>
    public static class AppConfig
    {
        public const eBuildEnvironment BUILD_ENVIRONMENT = eBuildEnvironment.eDev;

        public const string AppcenterDroidAPIKey = "YOUR_APPCENTER_ANDROID_KEY";

        public const string FCMApplicationId_Droid = "YOUR_FCM_APPLICATION_ID";

        public const string FCMApiKey_Droid = "YOUR_FCM_API_KEY";

        public const string GoogleServiceFileName_Droid = "google-services";

        /// <summary>
        /// Name of the one setting that chooses the build: the value "generic" makes the generic
        /// (partner lookup) app, anything else or unset the classic app.
        /// </summary>
        private const string BUILD_VARIABLE = "ZENVORO_BUILD";

        /// <summary>
        /// Read on every call, so AppDetail's defaults follow the setting whenever they are built
        /// (first use of AppDetail.Instance and every AppDetail.ResetInstance()).
        /// </summary>
        public static bool IS_GENERIC_APP
        {
            get { return Environment.GetEnvironmentVariable(BUILD_VARIABLE) == "generic"; }
        }
    }
}
