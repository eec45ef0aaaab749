// Stand-in for Plugin.Permissions (3.x, with Plugin.Permissions.Abstractions): runtime permissions by group, asked through the current activity.
// A request puts up the device's permission prompt (request code 25) and completes when the activity
// forwards its OnRequestPermissionsResult to PermissionsImplementation.Current, as the plugin requires.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.Host;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Plugin.CurrentActivity;
using Plugin.Permissions.Abstractions;
using AndroidPermission = Android.Content.PM.Permission;

namespace Plugin.Permissions.Abstractions
{
    /// <summary>
    /// Only Unknown and Location are defined in this stub; the plugin's Permission enum has many
    /// more groups, such as Camera, Contacts and Storage.
    /// </summary>
    public enum Permission { Unknown = 0, Location = 4 }
    public enum PermissionStatus { Denied = 0, Disabled = 1, Granted = 2, Restricted = 3, Unknown = 4 }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission);
        Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions);
    }
}

namespace Plugin.Permissions
{
    public static class CrossPermissions
    {
        public static IPermissions Current => PermissionsImplementation.Current;
    }

    public class PermissionsImplementation : IPermissions
    {
        const int PermissionCode = 25;
        static readonly ConditionalWeakTable<AppProcess, PermissionsImplementation> instances = new ConditionalWeakTable<AppProcess, PermissionsImplementation>();
        public static PermissionsImplementation Current => instances.GetValue(AppProcess.Current, _ => new PermissionsImplementation());

        readonly object locker = new object();
        TaskCompletionSource<Dictionary<Permission, PermissionStatus>> tcs;
        Dictionary<Permission, PermissionStatus> results;

        /// <summary>The Android permissions of a group, in the order the plugin asks for them.</summary>
        static IList<string> ManifestNames(Permission permission) => permission switch
        {
            Permission.Location => new[] { "android.permission.ACCESS_COARSE_LOCATION", "android.permission.ACCESS_FINE_LOCATION" },
            _ => null,
        };

        static Permission PermissionFor(string name) => name switch
        {
            "android.permission.ACCESS_COARSE_LOCATION" or "android.permission.ACCESS_FINE_LOCATION" => Permission.Location,
            _ => Permission.Unknown,
        };

        /// <summary>Granted when every permission of the group is granted.</summary>
        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission)
        {
            var names = ManifestNames(permission);
            if (names == null || names.Count == 0) return Task.FromResult(PermissionStatus.Unknown);
            var context = CrossCurrentActivity.Current.Activity ?? (Android.Content.Context)AppProcess.Current.Application;
            // The app manifest is not consulted here; the plugin returns Unknown for a group when
            // the manifest declares none of its permissions, before it asks the system.
            foreach (var name in names)
                if (ContextCompat.CheckSelfPermission(context, name) != AndroidPermission.Granted) return Task.FromResult(PermissionStatus.Denied);
            return Task.FromResult(PermissionStatus.Granted);
        }

        public async Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            if (tcs != null && !tcs.Task.IsCompleted)
            {
                tcs.SetCanceled();
                tcs = null;
            }
            lock (locker) results = new Dictionary<Permission, PermissionStatus>();
            var activity = CrossCurrentActivity.Current.Activity;
            if (activity == null)
            {
                Android.Util.Log.Warn("Plugin.Permissions", "Unable to detect current Activity. Please ensure Plugin.CurrentActivity is installed in your Android project and your Application class is registering with Application.IActivityLifecycleCallbacks.");
                foreach (var p in permissions)
                    lock (locker) if (!results.ContainsKey(p)) results.Add(p, PermissionStatus.Unknown);
                return results;
            }

            var toRequest = new List<string>();
            foreach (var permission in permissions)
            {
                var status = await CheckPermissionStatusAsync(permission).ConfigureAwait(false);
                if (status == PermissionStatus.Granted)
                {
                    lock (locker) if (!results.ContainsKey(permission)) results.Add(permission, PermissionStatus.Granted);
                    continue;
                }
                var names = ManifestNames(permission);
                if (names == null || names.Count == 0)
                {
                    lock (locker) if (!results.ContainsKey(permission)) results.Add(permission, PermissionStatus.Unknown);
                    continue;
                }
                toRequest.AddRange(names);
            }
            if (toRequest.Count == 0) return results;

            tcs = new TaskCompletionSource<Dictionary<Permission, PermissionStatus>>();
            ActivityCompat.RequestPermissions(activity, toRequest.ToArray(), PermissionCode);
            var answered = await tcs.Task.ConfigureAwait(false);
            tcs = null;
            return answered;
        }

        /// <summary>The activity forwards the prompt's answer here; it completes the pending request.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
        {
            if (requestCode != PermissionCode || tcs == null) return;
            for (int i = 0; i < permissions.Length; i++)
            {
                if (tcs.Task.IsCanceled) return;
                var permission = PermissionFor(permissions[i]);
                if (permission == Permission.Unknown) continue;
                lock (locker)
                    if (!results.ContainsKey(permission))
                        results.Add(permission, grantResults[i] == AndroidPermission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied);
            }
            tcs.TrySetResult(results);
        }
    }
}
