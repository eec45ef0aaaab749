// Stand-in for Android.OS.Environment: the device's shared storage is a folder beside the app's
// data folder ("sdcard").
namespace Android.OS
{
    public static partial class Environment
    {
        public const string DirectoryPictures = "Pictures";
        public const string DirectoryDownloads = "Download";
        public const string DirectoryDcim = "DCIM";

        public static Java.IO.File ExternalStorageDirectory
            => new Java.IO.File(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(Host.AppProcess.Current.DataDir).TrimEnd('/', '\\')) ?? ".", "sdcard"));

        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(ExternalStorageDirectory, type);
    }
}
