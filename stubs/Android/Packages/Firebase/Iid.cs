// Stand-in for Xamarin.Firebase.Iid (Firebase.Iid): the instance token, kept in the app's data as Firebase keeps it; the device sets it and calls the app's service.
using Android.App;
using Android.Host;

namespace Firebase.Iid
{
    public partial class FirebaseInstanceIdService : Service
    {
        public FirebaseInstanceIdService() { }
        /// <summary>The token changed; the device calls it after SetToken.</summary>
        public virtual void OnTokenRefresh() { }
    }

    public sealed partial class FirebaseInstanceId : Java.Lang.Object
    {
        const string Store = "com.google.android.gms.appid", TokenKey = "|T|token";
        FirebaseInstanceId() { }

        public static FirebaseInstanceId Instance => new FirebaseInstanceId();

        /// <summary>The current token; null until the device has issued one.</summary>
        public string Token => AppProcess.Current.Preferences(Store).GetString(TokenKey, null);

        /// <summary>The device issues a new token.</summary>
        public void SetToken(string token) => AppProcess.Current.Preferences(Store).Edit().PutString(TokenKey, token).Commit();
    }
}
