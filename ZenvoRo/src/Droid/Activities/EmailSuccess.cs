using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid.Activities
{
    /// <summary>
    /// Opened by Login after a login link was sent, with the extra "email": the address it was
    /// sent to. Log In and Back return to Login, where the link is opened later.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class EmailSuccess : MOActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.EmailSuccess;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.emailsuccess);

            var thanks = FindViewById<TextView>(Resource.Id.txt_thanks);
            var sent = FindViewById<TextView>(Resource.Id.txt_sent_link);
            var login = FindViewById<Button>(Resource.Id.btn_login);
            thanks.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Normal);
            sent.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            login.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            login.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);

            thanks.Text = Language.thanks;
            sent.Text = string.Format(Language.we_send_login_link_to, Intent.GetStringExtra("email"));
            login.Text = Language.log_in;
            login.Click += delegate { OnBackPressed(); };
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            OverridePendingTransition(Resource.Animation.slide_in_from_bottom_anim, Resource.Animation.slide_out_to_bottom_anim);
        }
    }
}
