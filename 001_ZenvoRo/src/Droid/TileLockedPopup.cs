using Android.App;
using Android.Content.PM;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Opened for a locked tile, with the string extras "title", "description", "bgurl", "planId"
    /// and "projectId".
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TileLockedPopup : MOActivity
    {
    }
}
