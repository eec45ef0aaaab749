using Android.App;
using Android.Content.PM;
using Android.OS;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// The onboarding screen opened after every sign-in, with the extra "IsSocialConnected": the
    /// number of linked social accounts, as a string.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Getstarted : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.GetStarted;
            base.OnCreate(savedInstanceState);
        }
    }
}
