/*
 * Stores each refreshed Firebase instance-ID token under AppConstant.DEVICETOKEN_KEY. Bizoption
 * reads it back there and passes it to DeviceInfo.SyncDeviceToken after a business is picked.
 */
using Android.App;
using Android.Content;
using Android.Util;
using Firebase.Iid;
using ZenvoRo.Droid.Utilities;

namespace ZenvoRo.Droid
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.INSTANCE_ID_EVENT" })]
    public class MyFirebaseIIDService : FirebaseInstanceIdService
    {
        const string TAG = "MyFirebaseIIDService";
        public override void OnTokenRefresh()
        {
            var refreshedToken = FirebaseInstanceId.Instance.Token;
            Log.Debug(TAG, "Refreshed token: " + refreshedToken);

            Utility.SaveDeviceToken(Android.App.Application.Context, AppConstant.DEVICETOKEN_KEY, refreshedToken);
        }

    }
}
