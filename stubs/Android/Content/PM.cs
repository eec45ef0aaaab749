// Stand-in for Android.Content.PM: permissions and the installed package's details.
using System.Collections.Generic;
using Android.Host;

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, FullSensor = 10, Locked = 14 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
    [System.Flags] public enum ConfigChanges { Orientation = 128, ScreenSize = 1024, KeyboardHidden = 32, Keyboard = 16, Locale = 4 }
    [System.Flags] public enum PackageInfoFlags { Activities = 1, MetaData = 128, Signatures = 64, MatchDefaultOnly = 65536 }

    public partial class PackageManager : Java.Lang.Object
    {
        readonly Android.Host.Manifest manifest;
        internal PackageManager(Android.Host.Manifest manifest) { this.manifest = manifest; }
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != manifest.Package) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = manifest.Package, VersionName = manifest.VersionName, VersionCode = manifest.VersionCode };
        }
        public PackageInfo GetPackageInfo(string packageName, int flags) => GetPackageInfo(packageName, (PackageInfoFlags)flags);
        /// <summary>
        /// Always empty, whatever the intent, unlike Android, which lists the activities that match
        /// it.
        /// </summary>
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo>();
        public Intent GetLaunchIntentForPackage(string packageName) => packageName == manifest.Package ? new Intent(AppProcess.Current.Application, manifest.Launcher) : null;
        /// <summary>
        /// Always false, unlike Android, which reports the device's features.
        /// </summary>
        public bool HasSystemFeature(string name) => false;
        public const string FeatureCamera = "android.hardware.camera";

        public class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
        public long LongVersionCode => VersionCode;
    }

    public partial class ResolveInfo : Java.Lang.Object { }
}
