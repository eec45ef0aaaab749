using Android.App;
using Android.Content.PM;

namespace ZenvoRo.Droid.Activities.SocialIntegration
{
    /// <summary>
    /// The sign-in page of one social network, started for a result with the extra "SocialType"
    /// (1051, 1052, 16699, 16824, 29154 or 33622; the request code is the same number). On
    /// success it returns Ok with the extra "token".
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SocialWebviewPage : MOActivity
    {
    }
}
