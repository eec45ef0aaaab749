// Stand-in for Xamarin.GooglePlayServices.Base (Android.Gms.Common): the device has Google Play services, up to date.
using Android.Content;

namespace Android.Gms.Common
{
    public partial class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1, ServiceVersionUpdateRequired = 2, ServiceDisabled = 3, ServiceInvalid = 9, ServiceUpdating = 18;
    }

    public partial class GoogleApiAvailability : Java.Lang.Object
    {
        GoogleApiAvailability() { }
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        public virtual int IsGooglePlayServicesAvailable(Context context) => ConnectionResult.Success;

        /// <summary>The errors a person can fix from a dialog (install, update, enable).</summary>
        public virtual bool IsUserResolvableError(int errorCode) => errorCode switch
        {
            ConnectionResult.ServiceMissing or ConnectionResult.ServiceVersionUpdateRequired or ConnectionResult.ServiceDisabled
                or ConnectionResult.ServiceInvalid or ConnectionResult.ServiceUpdating => true,
            _ => false,
        };
    }
}
