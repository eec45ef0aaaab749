// Stand-in for Xamarin.Firebase.Common (Firebase): FirebaseApp and FirebaseOptions, the apps initialized in this process.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Host;

namespace Firebase
{
    public partial class FirebaseApp : Java.Lang.Object
    {
        const string DefaultAppName = "[DEFAULT]";
        static readonly ConditionalWeakTable<AppProcess, List<FirebaseApp>> apps = new ConditionalWeakTable<AppProcess, List<FirebaseApp>>();

        readonly string name;
        readonly FirebaseOptions options;
        FirebaseApp(string name, FirebaseOptions options) { this.name = name; this.options = options; }

        static List<FirebaseApp> Apps => apps.GetValue(AppProcess.Current, _ => new List<FirebaseApp>());

        public static IList<FirebaseApp> GetApps(Context context)
        {
            lock (Apps) return Apps.ToList();
        }

        /// <summary>Initializes the default app; a second default app in one process throws, as Firebase does.</summary>
        public static FirebaseApp InitializeApp(Context context, FirebaseOptions options)
        {
            // The context is not used in this stub, whereas Firebase keeps the application context
            // with the new app.
            lock (Apps)
            {
                if (Apps.Any(a => a.name == DefaultAppName))
                    throw new Java.Lang.Exception("java.lang.IllegalStateException: FirebaseApp name " + DefaultAppName + " already exists!");
                var app = new FirebaseApp(DefaultAppName, options);
                Apps.Add(app);
                return app;
            }
        }
    }

    public sealed partial class FirebaseOptions : Java.Lang.Object
    {
        FirebaseOptions(string applicationId, string apiKey, string databaseUrl)
        {
            ApplicationId = applicationId;
            ApiKey = apiKey;
            DatabaseUrl = databaseUrl;
        }

        public string ApplicationId { get; }
        public string ApiKey { get; }
        public string DatabaseUrl { get; }

        public sealed partial class Builder : Java.Lang.Object
        {
            string applicationId, apiKey, databaseUrl;
            public Builder() { }

            public Builder SetApplicationId(string applicationId) { this.applicationId = NotEmpty(applicationId, "ApplicationId must be set."); return this; }
            public Builder SetApiKey(string apiKey) { this.apiKey = NotEmpty(apiKey, "ApiKey must be set."); return this; }
            public Builder SetDatabaseUrl(string databaseUrl) { this.databaseUrl = databaseUrl; return this; }
            /// <summary>
            /// Build checks nothing here, so options without an application id can be made; in
            /// Firebase the options constructor throws when the application id is empty.
            /// </summary>
            public FirebaseOptions Build() => new FirebaseOptions(applicationId, apiKey, databaseUrl);

            static string NotEmpty(string value, string message)
                => string.IsNullOrEmpty(value) ? throw new Java.Lang.Exception("java.lang.IllegalArgumentException: " + message) : value;
        }
    }
}
