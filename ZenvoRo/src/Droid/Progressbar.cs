/*
 * Wraps a non-cancelable full-screen Dialog that shows a spinner, tinted with the app's first hex
 * color, and a message. The first constructor inflates the layout and looks up its views. The
 * second constructor then recolors the text and the overlay. Show and Dismiss copy the dialog's
 * own state into the public IsShowing flag after each call.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Graphics;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    public class Progressbar
    {
        Dialog Screen;
        public bool IsShowing = false;
        ProgressBar Progressimage;
        TextView mProgressText;

        RelativeLayout mOverLay;
        int Screenwidth;
        Activity Context;

        public Progressbar(Activity Context, string progressText)
        {
            this.Context = Context;
            Screen = new Dialog(Context, Resource.Style.FullscreenTheme);
            // Neither an outside touch nor the back key can close the dialog, so its owner must
            // call Dismiss.
            Screen.SetCanceledOnTouchOutside(false);
            Screen.SetCancelable(false);
            Screen.SetContentView(Resource.Layout.progressbar);
            Screenwidth = Context.Resources.DisplayMetrics.WidthPixels;

            Progressimage = Screen.FindViewById<ProgressBar>(Resource.Id.bar);
            mProgressText = Screen.FindViewById<TextView>(Resource.Id.progress_txt);
            mOverLay = Screen.FindViewById<RelativeLayout>(Resource.Id.image_layout);
            mProgressText.SetTypeface(AppFont.GetTitle(Context), TypefaceStyle.Normal);
            mProgressText.Text = progressText;
            // SrcIn tints the spinner drawable with the parsed app color. ParseColor throws if
            // HexColor1 is not a valid color string.
            Progressimage.IndeterminateDrawable.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcIn);
        }

        public Progressbar(Activity Context, string progressText, string textColor) : this(Context, progressText)
        {
            mProgressText.SetTextColor(Color.ParseColor(textColor));
            SetOverLayBackgroundColor(Resource.Color.overlay_color);
        }

        public void SetOverLayBackgroundColor(int backgroundColorCode)
        {
            mOverLay.SetBackgroundResource(backgroundColorCode);
        }

        public void Show()
        {
            Screen.Show();
            IsShowing = Screen.IsShowing;
            Progressimage.Progress = 0;
        }

        /// <summary>
        /// Shows the dialog without resetting Progress.
        /// </summary>
        public void Show(float positiony)
        {
            Screen.Show();
            IsShowing = Screen.IsShowing;
        }

        public void Dismiss()
        {
            Screen.Dismiss();
            IsShowing = Screen.IsShowing;
        }
    }
}
