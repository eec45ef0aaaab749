// Stand-in for Microsoft.AppCenter, .Analytics and .Crashes: starting the services and tracking events only write to the device log (tag "AppCenter").
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Host;
using Android.Util;

namespace Microsoft.AppCenter
{
    public partial class AppCenter
    {
        static readonly ConditionalWeakTable<AppProcess, HashSet<Type>> started = new ConditionalWeakTable<AppProcess, HashSet<Type>>();
        internal static HashSet<Type> Started => started.GetValue(AppProcess.Current, _ => new HashSet<Type>());

        /// <summary>
        /// The app secret is ignored in this stub, and nothing is sent anywhere; the App Center SDK
        /// uses the secret to tie the app to its App Center project.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            lock (Started)
            {
                if (Started.Count == 0) Log.Info("AppCenter", "App Center SDK configured successfully.");
                foreach (var service in services)
                {
                    if (Started.Add(service)) Log.Info("AppCenter", service.Name + " service started from application.");
                    else Log.Warn("AppCenter", "App Center has already started the service with class name: " + service.Name);
                }
            }
        }
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public partial class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            bool on;
            lock (AppCenter.Started) on = AppCenter.Started.Contains(typeof(Analytics));
            if (!on) { Log.Error("AppCenter", "Analytics service hasn't been started from App Center."); return; }
            var props = properties == null || properties.Count == 0 ? "" : " {" + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value)) + "}";
            Log.Info("AppCenter", "TrackEvent " + name + props);
        }
    }
}

namespace Microsoft.AppCenter.Crashes
{
    /// <summary>Crash reporting: started through AppCenter.Start; the app calls nothing on it.</summary>
    public partial class Crashes
    {
    }
}
