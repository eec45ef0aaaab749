/*
 * Lets a user ask for a password-reset email. The entered address is checked, and the partner
 * accounts tied to it are fetched into the static LoginV2.mPartnerDetails list. With one match
 * that partner is used at once; with several, PartnerListPage is opened and the chosen index comes
 * back through OnActivityResult. Both paths end in SubmitForgetpasswordAsync, which points
 * AppDetail and the API URLs at the partner, sends the reset request and, on success, swaps the
 * form panel for the success panel. The shared list must still hold this lookup's partners when
 * the picker returns, because the index is read from it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using ZenvoRo.Droid.Utilities;
using ZenvoRo.Shared;
using Android.Content.PM;
using Android.Content.Res;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// LoginV2.PressForgetButton opens this screen, passing a boolean extra that selects which
    /// explanatory text is shown.
    /// </summary>
    [Activity(Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
    public class ForgetpasswordV2 : MOActivity
    {

        private EditText EditEmailid;
        private TextView Forgetcontent;
        private TextView Sucesscontent;
        private TextView Senttext;

        private RelativeLayout Forgetscreen, ForgetSucess;

        /// <summary>
        /// Request code for the partner picker, checked again in OnActivityResult; Android only
        /// delivers a result to the activity that started the request.
        /// </summary>
        private const int RESULT_FROM_PARTNER = 101;

        private TextInputLayout text_input_layout;
        private ImageButton emailIcon;

        /// <summary>
        /// Kept in a field because the several-partner path submits later, from OnActivityResult,
        /// using the address captured when Reset was pressed.
        /// </summary>
        private string emailAddress;

        private Button ButtonReset, ButtonCancel, ButtonLogin;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // TAG is assigned before base.OnCreate, so it is already set when the base
            // MOActivity.OnCreate runs.
            TAG = StringConstant.ForgotPassword;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.forgetpassword_v2);
            // The extra defaults to false when absent. LoginV2 passes true from its Forgot button
            // and false after repeated failed sign-ins.
            bool isFromForgotPassword = Intent.GetBooleanExtra(AppConstant.INTENT_DATA_KEY, false);

            // AdjustPan moves the window instead of resizing the layout when the keyboard appears,
            // and StateVisible opens the keyboard as the screen opens.
            this.Window.SetSoftInputMode(SoftInput.AdjustPan | SoftInput.StateVisible);
            ButtonCancel = FindViewById<Button>(Resource.Id.button_Cancel);
            ButtonLogin = FindViewById<Button>(Resource.Id.button_Login);
            ButtonReset = FindViewById<Button>(Resource.Id.button_Reset);
            ButtonReset.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            ButtonLogin.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            text_input_layout = FindViewById<TextInputLayout>(Resource.Id.nameemailtextinput);
            EditEmailid = FindViewById<EditText>(Resource.Id.namepassword);

            Forgetcontent = FindViewById<TextView>(Resource.Id.namereset);
            Forgetscreen = FindViewById<RelativeLayout>(Resource.Id.forget_screen);
            ForgetSucess = FindViewById<RelativeLayout>(Resource.Id.forget_success_screen);

            EditEmailid.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            Forgetcontent.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

            Sucesscontent = FindViewById<TextView>(Resource.Id.successcontent);
            Sucesscontent.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

            // This default text stays when the extra is true; the check below replaces it with the
            // resource message when the extra is false.
            Forgetcontent.Text = StringConstant.RESET_RESET_PASSOWRD_ERROR_LABEL1;

            emailIcon = FindViewById<ImageButton>(Resource.Id.imgemailicon);

            // SrcAtop paints the partner's primary colour only where the icon background is
            // opaque, so its shape is kept.
            emailIcon.Background.SetColorFilter(new PorterDuffColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));


            ButtonCancel.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));

            ButtonReset.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            ButtonLogin.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);

            if(!isFromForgotPassword)
            {
                Forgetcontent.Text = GetString(Resource.String.reset_password_message);
            }

            ButtonCancel.Click += PressCancelButton;
            // Login on the success panel and Cancel both just close this screen, using the same
            // fade transition.
            ButtonLogin.Click += PressCancelButton;
            ButtonReset.Click += PressResetButton;

            Senttext = FindViewById<TextView>(Resource.Id.button_send);
            Senttext.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Normal);

            ColorStateList csl1 = ColorStateList.ValueOf(Color.ParseColor(AppDetail.Instance.HexColor1));

            EditEmailid.BackgroundTintList = csl1;
            EditEmailid.SetHighlightColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            EditEmailid.SetHintTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            EditEmailid.SetLinkTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));
            text_input_layout.BackgroundTintList = csl1;

            SetUpperHintColor(text_input_layout, (int)Color.ParseColor(AppDetail.Instance.HexColor1));

            EditEmailid.RequestFocus();
            // The keyboard action submits directly, the same as pressing Reset. A hardware Enter
            // reports both key down and key up; only the down submits.
            EditEmailid.EditorAction += (sender, e) => { if (e.Event?.Action != KeyEventActions.Up) PressResetButton(sender, e); };
        }

        /// <summary>
        /// Touches not consumed by a child view hide the keyboard before normal handling.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e)
        {
            HideSoftKeyboard();
            return base.OnTouchEvent(e);
        }

        protected void PressCancelButton(System.Object sender, EventArgs args)
        {
            Finish();
            OverridePendingTransition(Resource.Animation.alpha_show, Resource.Animation.alpha_hide);
        }

        /// <summary>
        /// Checks run in order: empty, bad format, then network. It is async void because it is an
        /// event handler, so exceptions from the awaited calls are not returned to a caller.
        /// </summary>
        protected async void PressResetButton(System.Object sender, EventArgs args)
        {
            bool ForgotResult = false;
            emailAddress = EditEmailid.Text.Trim();
            HideSoftKeyboard();
            if (string.IsNullOrEmpty(emailAddress))
            {
                Alertpopup("Try Again", "Please enter your email address.", null);
            }
            else if (!MOUtility.IsEmailValid(emailAddress))
            {
                Alertpopup("Try Again", "Please enter a valid email address.", null);
            }
            else if (IsNetworkAvailable())
            {
                DisplayLoader("");
                // Stored in LoginV2's static field rather than a local, so
                // SubmitForgetpasswordAsync and the later picker result can index into the same
                // list.
                LoginV2.mPartnerDetails = await Project.GetPartnerDetails(emailAddress);
                if (LoginV2.mPartnerDetails !=null)
                {
                    if (LoginV2.mPartnerDetails.Count != 0)
                    {
                        // Example: Count 3 opens the picker; Count 1 submits index 0 directly.
                        if (LoginV2.mPartnerDetails.Count > 1)
                        {
                            HideLoader();
                            Intent intent = new Intent(this, typeof(PartnerListPage));
                            StartActivityForResult(intent, RESULT_FROM_PARTNER);
                            OverridePendingTransition(Resource.Animation.move_right_in, Resource.Animation.move_left_away);
                        }
                        else
                        {
                            HideLoader();
                            // The loader is hidden first because SubmitForgetpasswordAsync shows
                            // its own.
                            await SubmitForgetpasswordAsync(0);
                        }
                    }
                    else
                    {
                        Alertpopup("Try Again", StringConstant.RESET_PLEASE_CHECK_YOUR_EMAIL_ADDRESS_YOU_MUST_HAVE_ACCOUNT, null);
                    }
                }
                else
                {
                    // A null list gets the same no-account message as an empty one.
                    Alertpopup("Try Again", StringConstant.RESET_PLEASE_CHECK_YOUR_EMAIL_ADDRESS_YOU_MUST_HAVE_ACCOUNT, null);
                }
                // Reached after every branch, including after the picker has been launched.
                HideLoader();
            }
        }

        /// <summary>
        /// pos must be a valid index into LoginV2.mPartnerDetails.
        /// </summary>
        private async Task SubmitForgetpasswordAsync(int pos)
        {
            DisplayLoader("");
            // AppDetail is reset to the chosen partner and the logged-in customer is cleared
            // before the URLs are rebuilt and the request is sent.
            AppDetail.ResetInstance(LoginV2.mPartnerDetails[pos].PartnerID, LoginV2.mPartnerDetails[pos].ClientID, LoginV2.mPartnerDetails[pos].Name, LoginV2.mPartnerDetails[pos].Domain, LoginV2.mPartnerDetails[pos].colors.primary);
            Customer.LoggedInCustomer = null;

            MOApiUrls.SetURLs(AppConfig.BUILD_ENVIRONMENT);
            bool ForgotResult = false;
            ForgotResult = await Customer.ForgotPassword(emailAddress);
            HideLoader();
            if (ForgotResult)
            {
                // Both panels live in this one activity; success only toggles their visibility.
                Forgetscreen.Visibility = ViewStates.Gone;
                ForgetSucess.Visibility = ViewStates.Visible;
                Sucesscontent.Text = "We've sent a reset link to " + EditEmailid.Text;

                string eventName = StringConstant.ForgotPassword;
                Dictionary<string, string> forgotAttributes = new Dictionary<string, string>();
                forgotAttributes.Add("email", emailAddress);
                // These values are read after the reset above, so the event names the selected
                // partner.
                forgotAttributes.Add("ClientID", AppDetail.Instance.ClientID.ToString());
                forgotAttributes.Add("AppName", AppDetail.Instance.Name);
                LogUserEvent(eventName, forgotAttributes);
            }
            else
            {
                Alertpopup("Try Again", StringConstant.RESET_PLEASE_CHECK_YOUR_EMAIL_ADDRESS_YOU_MUST_HAVE_ACCOUNT, null);
            }
        }

         /// <summary>
         /// Only an OK result for the picker request acts. The "position" extra arrives as a
         /// string, so "2" becomes index 2.
         /// </summary>
         protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if (resultCode == Result.Ok)
            {
                if (requestCode == RESULT_FROM_PARTNER)
                {
                    String pos = data.GetStringExtra("position");
                    NavFromPartnerList(int.Parse(pos));
                }
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// async void wrapper, so OnActivityResult, which cannot await, can start the submit.
        /// </summary>
        private async void NavFromPartnerList(int pos)
        {
            await SubmitForgetpasswordAsync(pos);
        }

        /// <summary>
        /// base.OnBackPressed finishes the activity; PressCancelButton then calls Finish again and
        /// applies the fade transition.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            PressCancelButton(null, null);
        }
    }
}
