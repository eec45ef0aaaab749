/*
 * Fills a popup for a locked tile from the intent extras and tints the close and add buttons with
 * HexColor1. The add button sends a request through Project.SendEmail with the plan ID, project ID
 * and tile title. On failure it shows an alert and leaves the popup open. On success it shows a
 * toast, returns to the home screen with the "request" extra and closes itself.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Com.Bumptech.Glide;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Opened for a locked tile, with the string extras "title", "description", "bgurl", "planId"
    /// and "projectId". It offers to add the tool to the subscription; once the request is sent,
    /// home opens again with the extra "request" and thanks the user.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TileLockedPopup : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.TileLockedPopup);

            string title = Intent.GetStringExtra("title");
            FindViewById<TextView>(Resource.Id.lockedTitle).Text = title;
            FindViewById<TextView>(Resource.Id.lockedTitle).SetTypeface(AppFont.GetTitle(this), TypefaceStyle.Bold);
            FindViewById<TextView>(Resource.Id.lockedDescription).Text = Intent.GetStringExtra("description");
            Glide.With(this).Load(Intent.GetStringExtra("bgurl")).Into(FindViewById<ImageView>(Resource.Id.lockedTileImage));

            var message = FindViewById<TextView>(Resource.Id.lockedMessage);
            // The support-email text is the fallback, used only when the localized format string
            // is null or empty. The format gets PHONE as {0} and EMAIL as {1}.
            message.Text = StringConstant.TilePopupSupportEmail;
            if (!string.IsNullOrEmpty(Language.this_tool_not_subscription))
                message.Text = string.Format(Language.this_tool_not_subscription, StringConstant.PHONE, StringConstant.EMAIL);

            var close = FindViewById<ImageView>(Resource.Id.lockedClose);
            close.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));
            close.Click += (o, e) => OnBackPressed();

            var add = FindViewById<Button>(Resource.Id.addToSubscription);
            add.Text = Language.add_to_subscription;
            add.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            add.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            add.Click += async (o, e) =>
            {
                // The loader covers the wait for the request and is hidden before either outcome
                // is handled.
                DisplayLoader(StringConstant.PROCESSING_TEXT);
                // The title read at the top of OnCreate is sent as the tool's name.
                bool sent = await Project.SendEmail(Intent.GetStringExtra("planId"), Intent.GetStringExtra("projectId"), title);
                HideLoader();
                if (!sent)
                {
                    Alertpopup(Language.try_again, Language.something_went_wrong);
                    return;
                }
                Toast.MakeText(this, StringConstant.LOCKED_POPUP_MSG, ToastLength.Short).Show();
                var home = VersionProvider.GetHomeIntent(this);
                // ClearTop with SingleTop removes any screens above an existing home screen and
                // passes this intent to that instance, instead of starting another one.
                home.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                home.PutExtra("request", true);
                StartActivity(home);
                // Finish closes the popup even when no home screen sits below it for ClearTop to
                // clear back to.
                Finish();
            };
        }
    }
}
