/*
 * Activity registered, through the intent filter below, to open browsable http view links whose
 * path starts with the sign-in prefix, with Android asked to auto-verify the link's domain. Its
 * OnCreate only defers to MOActivity, so creation just records and logs the activity in the shared
 * list. Nothing in this class reads the incoming link data.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using ZenvoRo.Droid.Portable;
using ZenvoRo.Shared;
using ZenvoRo.Droid.Adapter;
using ZenvoRo.Droid.Helper;
using WebServicesClient.Core;
using WebServicesClient;
using Android.Support.V4.Content;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Support.V7.Widget;
using System.Timers;
using Android.Support.V4.Widget;
using Android.Support.Design.Widget;
using ZenvoRo.Droid.Utilities;
using Android.Text;
using Android.Telephony;

namespace ZenvoRo.Droid
{
    [Activity(Label = "ZenvoRo", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    [IntentFilter(new[] { Android.Content.Intent.ActionView }, AutoVerify = true, DataScheme = "http",
    DataHost = "links.example",
    DataPathPrefix = "/signin/",
    Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable })]

    public class AuthenticateIDToken : MOActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
        }

 
    }
}
