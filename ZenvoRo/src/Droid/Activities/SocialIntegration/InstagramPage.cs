/*
 * Runs the Instagram sign-in screen as a small state machine behind one button. Each tap sends the
 * username and password, and challengeType and challengeSent decide the call: a plain login, a
 * request for a security code, or a check of the code typed into the third field. Only the first
 * item of the response's data is read. Success returns Ok to the caller and closes the screen. A
 * challenge moves the screen one step on and changes which fields are shown, and any other outcome
 * shows an alert with the screen left as it was.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid.Activities.SocialIntegration
{
    /// <summary>
    /// The Instagram (publisher) sign-in, started for a result with request code 31577. SocialList
    /// reads the result's "token" extra, so an Ok result must carry an intent.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class InstagramPage : MOActivity
    {
        EditText username, password, code;
        TextView message;
        Button button;
        // The step the button runs next: null logs in, otherwise the challenge is taken and then
        // validated with this challenge type.
        string challengeType;
        /// <summary>
        /// Set once the code has been requested; from then on every tap validates the typed code.
        /// </summary>
        bool challengeSent;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.InstagramPage);

            FindViewById<TextView>(Resource.Id.ig_title).Text = StringConstant.Instagram;
            username = FindViewById<EditText>(Resource.Id.ig_username);
            password = FindViewById<EditText>(Resource.Id.ig_password);
            code = FindViewById<EditText>(Resource.Id.ig_code);
            message = FindViewById<TextView>(Resource.Id.ig_message);
            button = FindViewById<Button>(Resource.Id.ig_button);
            button.Text = Language.log_in;
            FindViewById<ImageView>(Resource.Id.ig_back).Click += (o, e) => OnBackPressed();
            button.Click += (o, e) => NextStep();
        }

        async void NextStep()
        {
            // Only the username is trimmed; the password is sent exactly as typed.
            string user = username.Text.Trim(), pass = password.Text;
            // A tap with either field empty does nothing, so no step runs without both
            // credentials.
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(pass)) return;
            HideSoftKeyboard();
            DisplayLoader("");
            InstagramResponse response;
            if (challengeType == null)
                response = await Instagram.Login(user, pass);
            else if (!challengeSent)
                response = await Instagram.TakeChallenge(user, pass, challengeType);
            else
                response = await Instagram.ValidateChallenge(user, pass, code.Text.Trim(), challengeType);
            // The loader is hidden before the response is checked, so it also goes away when the
            // response is null.
            HideLoader();

            // A null response, null Data or an empty list all give null data, which takes the
            // generic error path.
            var data = response?.Data?.Count > 0 ? response.Data[0] : null;
            if (data == null)
            {
                Alertpopup(Language.try_again, Language.something_went_wrong, null);
            }
            else if (data.IsSuccess)
            {
                SetResult(Result.Ok, new Intent());
                Finish();
            }
            else if (data.IsHandleChallenge)
            {
                // A suspicious login: a security code is sent once the person agrees.
                challengeType = data.ChallengeType ?? "";
                // Locking the fields keeps later steps on the same credentials that raised the
                // challenge. The ?? above leaves challengeType non-null even when the server sends
                // no type, so the next tap takes the challenge instead of logging in again.
                username.Enabled = password.Enabled = false;
                message.Text = StringConstant.OTP_TEXT;
                message.Visibility = ViewStates.Visible;
            }
            else if (data.IsSendChallenge)
            {
                // There is no way back to earlier steps; the button stays on verify for the rest
                // of the screen's life.
                challengeSent = true;
                // The server's own message is preferred, with a built-in prompt when it sends
                // none.
                message.Text = string.IsNullOrEmpty(data.ChallengeMessage) ? StringConstant.VERIFY_OTP_TEXT : data.ChallengeMessage;
                code.Visibility = ViewStates.Visible;
                button.Text = Language.verify;
            }
            else
            {
                // Any other state shows the server's challenge message as the alert text.
                Alertpopup(Language.try_again, data.ChallengeMessage, null);
            }
        }
    }
}
