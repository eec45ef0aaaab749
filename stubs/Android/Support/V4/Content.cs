// Stand-in for Xamarin.Android.Support.Compat / Core.Utils (Android.Support.V4.Content): ContextCompat and LocalBroadcastManager.
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Host;

namespace Android.Support.V4.Content
{
    public partial class ContextCompat : Java.Lang.Object
    {
        /// <summary>Asks the process's permission service, as Context.checkSelfPermission does.</summary>
        public static Permission CheckSelfPermission(Context context, string permission)
        {
            if (permission == null) throw new Java.Lang.Exception("java.lang.IllegalArgumentException: permission is null");
            return AppProcess.Current.Permissions.Check(permission);
        }

        public static Drawable GetDrawable(Context context, int id) => context.Resources.GetDrawable(id);
    }

    /// <summary>In-process broadcasts to receivers registered with this manager; the app registers none.</summary>
    public partial class LocalBroadcastManager : Java.Lang.Object
    {
        static readonly ConditionalWeakTable<AppProcess, LocalBroadcastManager> instances = new ConditionalWeakTable<AppProcess, LocalBroadcastManager>();
        LocalBroadcastManager() { }

        public static LocalBroadcastManager GetInstance(Context context) => instances.GetValue(AppProcess.Current, _ => new LocalBroadcastManager());

        /// <summary>True when a registered receiver matched; no receiver is ever registered, so none does.</summary>
        public bool SendBroadcast(Intent intent) => false;
    }
}
