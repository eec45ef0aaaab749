/*
 * Activity opened from the login screen's create-account button; all it does is show the login
 * layout.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZenvoRo.Droid.Activities;
using Android.Graphics;
using Android.Provider;
using Android.Database;
using ZenvoRo.Droid.Utilities;
using Android.Graphics.Drawables;
using Android.Support.Design.Widget;
using Android.Content.Res;
using ZenvoRo.Shared;
using Android.Hardware.Camera2;
using Android.Content.PM;
using ZenvoRo.Shared.Models;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using ZenvoRo.Droid.CustomControls;

namespace ZenvoRo.Droid
{
	[Activity ( ScreenOrientation = ScreenOrientation.Portrait)]		
	public class SignUp : MOActivity
	{
		protected override void OnCreate (Bundle savedInstanceState)
		{
			base.OnCreate (savedInstanceState);

			// Reuses Login's layout without Login's wiring, so its fields and buttons have no
			// handlers here.
			SetContentView (Resource.Layout.loginactivity);

		}
	}
}
