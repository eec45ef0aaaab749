using Android.App;
using Android.Content.PM;
using Android.OS;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// The terms and conditions page, opened from the side menu.
    /// </summary>
    [Activity(Label = "Termsandconditions", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Termsandconditions : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.TermsCondition;
            base.OnCreate(savedInstanceState);
        }
    }
}
