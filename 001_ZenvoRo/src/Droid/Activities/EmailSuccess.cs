using Android.App;
using Android.Content.PM;
using Android.OS;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid.Activities
{
    /// <summary>
    /// Opened by Login after a login link was sent, with the extra "email": the address it was
    /// sent to.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EmailSuccess : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.EmailSuccess;
            base.OnCreate(savedInstanceState);
        }
    }
}
