using Android.App;
using Android.Content.PM;

namespace ZenvoRo.Droid.Activities.SocialIntegration
{
    /// <summary>
    /// The Instagram (publisher) sign-in, started for a result with request code 31577. SocialList
    /// reads the result's "token" extra, so an Ok result must carry an intent.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InstagramPage : MOActivity
    {
    }
}
