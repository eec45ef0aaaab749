/*
 * Lets a user request a password reset link by email. OnCreate binds the views, tints them with
 * the app's primary hex color and wires Cancel, Login, Reset and the keyboard's done action to two
 * handlers. PressResetButton validates the trimmed address and calls Customer.ForgotPassword while
 * a loader is shown. On success it swaps the form layout for the success layout, fills the
 * confirmation text and logs a user event. UpdateLanguage replaces labels with localized text only
 * when the incoming string is non-empty, so the defaults set here remain otherwise.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using ZenvoRo.Droid.Utilities;
using ZenvoRo.Shared;

namespace ZenvoRo.Droid
{
    [Activity(Label = "ZenvoRo", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class Forgetpassword : MOActivity
    {
        private EditText EditEmailid;
		private TextView Forgetcontent;
        private TextView Sucesscontent;
        private TextView Senttext;

        private RelativeLayout Forgetscreen;
        private RelativeLayout ForgetSucess;
        TextInputLayout text_input_layout;

        ImageButton emailIcon;

		Button ButtonReset;
		Button ButtonCancel;
		Button ButtonLogin;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.ForgotPassword;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.resetpassword);
            // When the screen is not opened from the forgot-password button, the default prompt
            // is swapped for the resource string further down.
            bool isFromForgotPassword = Intent.GetBooleanExtra(AppConstant.INTENT_DATA_KEY, false);
            // AdjustPan pans the window instead of resizing the layout when the keyboard opens,
            // and StateHidden keeps the keyboard closed when the screen first appears, even though
            // the email field requests focus below.
            Window.SetSoftInputMode(SoftInput.AdjustPan | SoftInput.StateHidden);

            ButtonCancel = FindViewById<Button>(Resource.Id.btn_cancel);
			ButtonLogin = FindViewById<Button>(Resource.Id.btn_login);
			ButtonReset = FindViewById<Button>(Resource.Id.btn_reset);
			ButtonReset.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
			ButtonLogin.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            text_input_layout =  FindViewById<TextInputLayout>(Resource.Id.text_input_layout);
            EditEmailid = FindViewById<EditText>(Resource.Id.emailedit);
            Forgetcontent = FindViewById<TextView>(Resource.Id.txtcontent);
            Forgetscreen = FindViewById<RelativeLayout>(Resource.Id.fogetscreen);
            ForgetSucess = FindViewById<RelativeLayout>(Resource.Id.forgetsucess);
            EditEmailid.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            Forgetcontent.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            Sucesscontent = FindViewById<TextView>(Resource.Id.successcontent);
            Sucesscontent.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            // This text may be replaced twice later: by the resource string when not from the
            // forgot button, and by the localized template in UpdateLanguage.
            Forgetcontent.Text = StringConstant.RESET_RESET_PASSOWRD_ERROR_LABEL1;

			emailIcon = FindViewById<ImageButton>(Resource.Id.emailIcon);
			// SrcAtop tints only the icon's drawn pixels and keeps its transparent areas, while
			// the buttons use SrcOver, which lays the color over their whole background.
			emailIcon.Background.SetColorFilter(new Android.Graphics.PorterDuffColorFilter(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcAtop));
			ButtonCancel.SetTextColor(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));
			ButtonReset.Background.SetColorFilter(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
			ButtonLogin.Background.SetColorFilter(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);

            if (!isFromForgotPassword)
            {
             Forgetcontent.Text = GetString(Resource.String.reset_pass__error_label1);
            }

            ButtonCancel.Click += PressCancelButton;
            // The Login button sits on the success layout; it closes the screen exactly as Cancel
            // does, returning to whatever screen opened this one.
            ButtonLogin.Click += PressCancelButton;
            ButtonReset.Click += PressResetButton;

            Senttext = FindViewById<TextView>(Resource.Id.btnReset);
            Senttext.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Normal);

            // One ColorStateList is shared by the edit field and its TextInputLayout so the
            // underline and the layout use the same tint.
            Android.Content.Res.ColorStateList csl =   Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));
			EditEmailid.BackgroundTintList = csl;
			EditEmailid.SetHighlightColor(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));
			EditEmailid.SetHintTextColor(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));
			EditEmailid.SetLinkTextColor(Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));
			text_input_layout.BackgroundTintList =  csl;       
            SetUpperHintColor(text_input_layout,(int)Android.Graphics.Color.ParseColor(AppDetail.Instance.HexColor1));

            EditEmailid.RequestFocus();

			// The keyboard action reuses the reset handler, so pressing done on the keyboard
			// submits the form. A hardware Enter reports both key down and key up; only the down submits.
			EditEmailid.EditorAction += (sender, e) => { if (e.Event?.Action != KeyEventActions.Up) PressResetButton(sender, e); };
        }

        protected override void UpdateLanguage(LocalizationData lang)
        {
            // Each guard keeps the text already set by the layout or OnCreate when the localized
            // string is missing or empty.
            if(!string.IsNullOrEmpty(lang.email))
            {
                text_input_layout.Hint = Language.email;
            }
            if (!string.IsNullOrEmpty(lang.send_reset_link))
            {
                ButtonReset.Text = Language.send_reset_link;
            }
            if (!string.IsNullOrEmpty(lang.cancel))
            {
                ButtonCancel.Text = Language.cancel;
            }
            if (!string.IsNullOrEmpty(lang.log_in))
            {
                ButtonLogin.Text = Language.log_in;
            }
            if (!string.IsNullOrEmpty(lang.enter_email_address_you_provided))
            {
                // The template's first placeholder receives the app name, so "{0}" in the
                // localized text is replaced by AppDetail.Instance.Name.
                Forgetcontent.Text = string.Format(lang.enter_email_address_you_provided, AppDetail.Instance.Name);
            }
            if (!string.IsNullOrEmpty(lang.thanks))
            {
                Senttext.Text = Language.thanks;
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Activity.OnTouchEvent only sees touches that no child view consumed, so tapping
            // empty screen space closes the keyboard.
            HideSoftKeyboard();
            return base.OnTouchEvent(e);
        }

        protected void PressCancelButton(object sender, EventArgs args)
        {
            Finish();
            // Applied after Finish: the screen underneath stays still while this one slides out to
            // the right.
            OverridePendingTransition(Resource.Animation.anim_no_change, Resource.Animation.anim_slide_out_right);
        }

        /// <summary>
        /// Checks run in order: empty address, invalid format, then network; only when all pass is
        /// the request made. If IsNetworkAvailable returns false, no request is sent and nothing
        /// further happens in this method. The loader covers the awaited call and is hidden before
        /// the result is examined.
        /// </summary>
        protected async void PressResetButton(object sender, EventArgs args)
        {
            bool callSucess = false;
            String emailAddress = EditEmailid.Text.Trim();
            HideSoftKeyboard();

            if (String.IsNullOrEmpty(emailAddress))
            {
                Alertpopup(Language.try_again,Language.enter_email_address, null);
            }
            else if (!MOUtility.IsEmailValid(emailAddress))
            {
                Alertpopup(Language.try_again,Language.please_enter_a_valid_email_address, null);
            }
            else if (IsNetworkAvailable())
            {
                DisplayLoader(string.Empty);
                callSucess = await Customer.ForgotPassword(emailAddress);
                HideLoader();
                if (callSucess)
                {
                    // The form and success views are sibling layouts; hiding one and showing the
                    // other replaces the whole screen without starting a new activity.
                    Forgetscreen.Visibility = ViewStates.Gone;
                    ForgetSucess.Visibility = ViewStates.Visible;
					// The built-in English sentence stays only if the template is empty; the
					// template takes the entered address as its first argument.
					Sucesscontent.Text = "We've sent a reset link to " + EditEmailid.Text;
                    if(!string.IsNullOrEmpty(Language.sent_reset_link_to_mail))
                    {
                        Sucesscontent.Text = string.Format(Language.sent_reset_link_to_mail, EditEmailid.Text);
                    }

					// The event is logged only after a successful request and carries the trimmed
					// address, the client id and the app name.
					string EventName = StringConstant.ForgotPassword;
					Dictionary<string, string> EventData = new Dictionary<string, string>();
					EventData.Add("email", emailAddress);
					EventData.Add("ClientID", AppDetail.Instance.ClientID.ToString());
					EventData.Add("AppName", AppDetail.Instance.Name);
					LogUserEvent(EventName, EventData);
                }
                else
                {
					// The failure template also takes the app name as its first argument.
					Alertpopup(Language.try_again, string.Format(Language.reset_please_check_your_email_address_you_must_have_account, AppDetail.Instance.Name), null);
                }
            }
        }
        public override void OnBackPressed()
        {
            // The base call finishes the activity; PressCancelButton then calls Finish again and
            // applies the same slide-out animation used by Cancel.
            base.OnBackPressed();
            PressCancelButton(null, null);
        }
    }
}
