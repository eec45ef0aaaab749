/*
 * Static helpers for an Android app: typed read and write wrappers over the default shared
 * preferences, builders for image views sized from the screen width, a status label lookup, and
 * WebView cookie setup and removal. Every save opens an editor and commits with Apply, and every
 * getter falls back to an empty string, 0 or false when the key is absent. Small tile images are
 * sized by scaling a drawable's intrinsic size by the ratio of screen width to one landing
 * drawable's width. Cookie methods branch on API level because older Android needs a
 * CookieSyncManager to persist changes.
 */
using System;
using System.Text;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Preferences;
using Android.Support.V4.Content;
using Android.Util;
using Android.Webkit;
using Android.Widget;
using Com.Bumptech.Glide;
using Java.Net;
using static Android.Widget.ImageView;
using static Android.Widget.LinearLayout;
namespace ZenvoRo.Droid
{
    public class Utility
    {
        /// <summary>
        /// Default key used by the one-argument SaveUserInfo and GetUserInfo overloads, so both
        /// read and write the same entry.
        /// </summary>
        public const string KEY_FOR_USER_INFO = "key_for_user_info";

        public static void SaveUserInfo(Context context, string key, string userInfo)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            var editor = preferences.Edit();
            editor.PutString(key, userInfo);
            // Apply updates the in-memory preferences at once and writes to disk in the
            // background, so a following Get sees the new value without waiting.
            editor.Apply();
        }
        public static void SaveBoolInfo(Context context, string key, bool value)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            var editor = preferences.Edit();
            editor.PutBoolean(key, value);
            editor.Apply();
        }
        public static void SaveUserDetails(Context context, string key, string userInfo)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            var editor = preferences.Edit();
            editor.PutString(key, userInfo);
            editor.Apply();
        }

        public static void SaveSocialListCount(Context context, string key, int listcount)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            var editor = preferences.Edit();
            editor.PutInt(key, listcount);
            editor.Apply();
        }

        public static void SaveDeviceToken(Context context, string key, string token)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            var editor = preferences.Edit();
            editor.PutString(key, token);
            editor.Apply();
        }

        public static string GetDeviceToken(Context context, string key)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            return preferences.GetString(key, string.Empty);
        }

        public static int GetSocialListCount(Context context, string key)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            // Returns 0 when the key was never saved, so callers cannot tell an unset count from a
            // stored zero.
            return preferences.GetInt(key, 0);
        }

        public static void SaveLoginType(Context context, string key, int loginType)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            var editor = preferences.Edit();
            editor.PutInt(key, loginType);
            editor.Apply();
        }

        public static int GetLoginType(Context context, string key)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            return preferences.GetInt(key, 0);
        }

        public static string GetUserInfo(Context context, string key)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            return preferences.GetString(key, string.Empty);
        }

        public static bool GetBoolInfo(Context context, string key)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            return preferences.GetBoolean(key, false);
        }
        public static string GetUserDetails(Context context, string key)
        {
            var preferences = PreferenceManager.GetDefaultSharedPreferences(context);
            return preferences.GetString(key, string.Empty);
        }

        public static ImageView GetLargeTileImage(Context context, string url, DisplayMetrics metrics)
        {
            ImageView imageView = new ImageView(context);
            // Width fills the parent; the height is a fixed 400 pixels regardless of the image.
            var param = new LayoutParams(LayoutParams.MatchParent, 400);
           
            // Glide loads the URL asynchronously, so the view is returned before the image appears
            // in it.
            Glide.With(context).Load(url).Into(imageView);
            imageView.LayoutParameters = param;
            return imageView;
        }

        public static ImageView GetSmallTileImage(Context context, int ResId, DisplayMetrics metrics, int margin)
        {
            ImageView imgView = new ImageView(context);

            // The view id is set to the drawable resource id, so callers can find the tile by that
            // same id.
            imgView.Id = ResId;
            // Each size call loads the drawable again and scales its intrinsic size; for example a
            // 100 by 50 drawable at scale 2.0 gives a 200 by 100 layout.
            var parms = new LayoutParams(GetViewWidth(context, ResId, metrics), GetViewHeight(context, ResId, metrics));
            imgView.SetImageResource(ResId);
            parms.MarginStart = margin;
            imgView.LayoutParameters = parms;
            imgView.SetScaleType(ScaleType.CenterCrop);

            return imgView;
        }

        public static int GetViewHeight(Context context, int ResId, DisplayMetrics metrics)
        {
            var drawable = ContextCompat.GetDrawable(context, ResId);
            return (int)(drawable.IntrinsicHeight * getImageScale(context, metrics));
        }

        public static int GetViewWidth(Context context, int ResId, DisplayMetrics metrics)
        {
            var drawable = ContextCompat.GetDrawable(context, ResId);
            return (int)(drawable.IntrinsicWidth * getImageScale(context, metrics));
        }

        public static float getImageScale(Context context, DisplayMetrics metrics)
        {
            var drawable = ContextCompat.GetDrawable(context, Resource.Drawable.landingupper);
            // Ratio of screen width in pixels to the landing drawable's intrinsic width; a 1080
            // pixel screen and a 540 pixel drawable give 2.0, so every tile grows by the same
            // factor that stretches that drawable to full width.
            return ((float)metrics.WidthPixels / (float)drawable.IntrinsicWidth);
        }
        public static void SaveUserInfo(Context context, string userInfo)
        {
            SaveUserInfo(context, KEY_FOR_USER_INFO, userInfo);
        }

        public static string GetUserInfo(Context context)
        {
            return GetUserInfo(context, KEY_FOR_USER_INFO);
        }

        /// <summary>
        /// Only the two listed ids give Completed or Need Info; any other id, including unknown
        /// ones, yields In Progress.
        /// </summary>
        public static string GetRevisionStatus(int id)
        {
            if (id == 26476)
                return "Completed";
            else if (id == 26745)
                return "Need Info";
            else
                return "In Progress";
        }

        public static void SetBrowserCookies(string key, string value, WebView webView)
        {
            var cookie = new HttpCookie(key, value);
            cookie.Domain = Shared.MOApiUrls.MELRINEX_DOMAIN;
            cookie.Path = "/";
            cookie.Version = 0;
            // MaxAge is in seconds: 432000 divided by 86400 is five days.
            cookie.MaxAge = 432000;
            cookie.CommentURL = Shared.MOApiUrls.MELRINEX_DOMAIN;
            // Before Lollipop, cookie writes go through a CookieSyncManager that must be created
            // first and synced afterwards; this branch returns so the newer API below is not also
            // called.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                CookieSyncManager.CreateInstance(webView.Context);
                var cookieManager = CookieManager.Instance;
                cookieManager.SetAcceptCookie(true);
                cookieManager.SetCookie(Shared.MOApiUrls.MELRINEX_DOMAIN, cookie.ToString());
                CookieSyncManager.Instance.Sync();
                return;
            }
            var manager = CookieManager.Instance;
            // Third-party cookies are enabled per WebView, and only on Lollipop and later, where
            // this call exists.
            manager.SetAcceptThirdPartyCookies(webView, true);
            manager.SetCookie(Shared.MOApiUrls.MELRINEX_DOMAIN, cookie.ToString());
        }
        public static void ClearCookies(Context context)
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.LollipopMr1)
            {
                // A null callback means the result of the asynchronous removal is not reported;
                // Flush then writes the cookie store to disk.
                CookieManager.Instance.RemoveAllCookies((IValueCallback)null);
                CookieManager.Instance.Flush();
            }
            else
            {
                // Older platforms clear both persistent and session cookies between StartSync and
                // StopSync, then Sync pushes the change to storage.
                CookieSyncManager cookieSyncMngr = CookieSyncManager.CreateInstance(context);
                cookieSyncMngr.StartSync();
                CookieManager cookieManager = CookieManager.Instance;
                cookieManager.RemoveAllCookie();
                cookieManager.RemoveSessionCookie();
                cookieSyncMngr.StopSync();
                cookieSyncMngr.Sync();
            }
        }

    }


}
