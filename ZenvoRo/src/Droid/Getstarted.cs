using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using ZenvoRo.Shared;
using ZenvoRo.Droid.Utilities;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// The onboarding screen opened after every sign-in, with the extra "IsSocialConnected": the
    /// number of linked social accounts, as a string; or "idtoken", a login link to confirm.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class Getstarted : MOActivity
    {
        TextView title, message;
        Button getStarted;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.GetStarted;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Getstarted);
            // Stays set until the button is tapped, so a restart reopens this step.
            SetGetStartedPageLoaded(true);

            title = FindViewById<TextView>(Resource.Id.getstarted_title);
            title.SetTypeface(AppFont.GetText(this), TypefaceStyle.Bold);
            message = FindViewById<TextView>(Resource.Id.getstarted_msg);
            message.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            getStarted = FindViewById<Button>(Resource.Id.getstarted_button);
            getStarted.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            getStarted.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            getStarted.Click += (o, e) => NextStep();

            // A login link that arrived while someone is signed in asks first, as on Home.
            var idtoken = Intent.GetStringExtra("idtoken");
            if (!string.IsNullOrEmpty(idtoken))
            {
                DeeplinkConfirmationPopup(idtoken);
            }
        }

        protected override void UpdateLanguage(LocalizationData lang)
        {
            title.Text = string.Format(lang.getstarted_welcome_title, AppDetail.Instance.Name);
            message.Text = lang.getstarted_msg;
            getStarted.Text = lang.getstarted;
        }

        /// <summary>
        /// The next onboarding step, in the order MainActivity resumes them: the business choice
        /// when there is more than one, then social accounts when none is linked, then home.
        /// </summary>
        void NextStep()
        {
            SetGetStartedPageLoaded(false);
            Intent intent;
            if (Customer.LoggedInCustomer.projects.Count > 1)
            {
                intent = new Intent(this, typeof(Bizoption));
                intent.PutExtra("GetStarted", true);
            }
            // Reopened after a restart, without the extra: the count saved at sign-in.
            else if ((Intent.GetStringExtra("IsSocialConnected") ?? Utility.GetSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT).ToString()) == "0")
            {
                intent = new Intent(this, typeof(SocialList));
                intent.PutExtra("GetAccess", "fromGetstarted");
            }
            else
            {
                intent = VersionProvider.GetHomeIntent(this);
            }
            StartActivity(intent);
            Finish();
            OverridePendingTransition(Resource.Animation.push_left_in, Resource.Animation.push_left_out);
        }
    }
}
