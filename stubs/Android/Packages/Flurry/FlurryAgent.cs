// Stand-in for the Flurry analytics binding (Flurry.Analytics): calls only write to the device log (tag "FlurryAgent").
using Android.Util;

namespace Flurry.Analytics
{
    public partial class FlurryAgent : Java.Lang.Object
    {
        FlurryAgent() { }
        public static void SetUserId(string userId) => Log.Info("FlurryAgent", "SetUserId " + userId);
    }
}
