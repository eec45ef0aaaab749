using Android.App;
using Android.Content.PM;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Shows the web tool of one add-on. Callers pick the tool by setting navType before they
    /// start this screen.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class NavTabWebviewActivity : MOActivity
    {
        public static eSubscriptionPlanType navType;
    }
}
