/*
 * Runs the sign-in screen in one of two modes chosen by a stored login type: email and password,
 * or an email-only link request. It also signs in from a deeplink when started with an "idtoken"
 * extra. OnCreate wires the views, brand colors and handlers, runs that deeplink sign-in if the
 * extra is present, then restores a remembered email. Password and deeplink sign-ins both
 * authenticate, then fetch project status, tiles and social settings and sync the device token.
 * When project status succeeds they store the remembered email and tiles, then open Getstarted and
 * finish this activity. The Checkbox field, toggled by PressCheckBox, decides whether the email is
 * remembered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using ZenvoRo.Droid.Activities;
using Android.Graphics;
using ZenvoRo.Droid.Utilities;
using Android.Graphics.Drawables;
using Android.Support.Design.Widget;
using Android.Content.PM;
using Android.Content.Res;
using ZenvoRo.Droid;
using ZenvoRo.Shared;
using ZenvoRo.Shared.Models;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using static Android.Widget.TextView;

namespace ZenvoRo.Droid
{
    [Activity (Label = "ZenvoRo", ScreenOrientation = ScreenOrientation.Portrait)]
	public class Login :MOActivity
	{
		public const string KEY_REMEMBER_ME = "KEY_REMEMBER_ME";

		/// <summary>
		/// Counts consecutive failed password sign-ins; it goes back to 0 only on the fourth
		/// failure, when the forgot-password screen is forced open.
		/// </summary>
		int m_InvalidPasswordCount;
		TextInputLayout passord_input_layout;
		TextInputLayout username_input_layout;
        RelativeLayout parentLayout;
        LinearLayout checkBoxlayout, createAccountlayout;
		/// <summary>
		/// True in magic-link mode; it keeps UpdateLanguage from replacing the send-link button
		/// label with the log-in label.
		/// </summary>
		bool emailAuth = false;

        EditText EditUsername, EditPassword;
		TextView checkedtext, newAccountText;
		Button CheckRemember, ButtonForget, ButtonSignup;
		/// <summary>
		/// Remember-me state; it starts false and is flipped only by PressCheckBox, whose icon
		/// shows the same state.
		/// </summary>
		bool Checkbox;
		Button ButtonLogin;

		protected override void OnCreate (Bundle savedInstanceState)
		{
			TAG = StringConstant.LoginPage;

			base.OnCreate (savedInstanceState);

			SetContentView (Resource.Layout.loginactivity);
			// AdjustPan keeps the layout size and pans so the focused field stays visible;
			// StateHidden keeps the keyboard closed when the screen opens.
			this.Window.SetSoftInputMode (SoftInput.AdjustPan | SoftInput.StateHidden);
			objProgressbar=new Progressbar(this,"");
			EditUsername=(EditText)FindViewById(Resource.Id.txt_username);
			EditPassword=(EditText)FindViewById(Resource.Id.txt_password);
			checkBoxlayout = (LinearLayout)FindViewById (Resource.Id.checkbox_layout);
			parentLayout = FindViewById<RelativeLayout> (Resource.Id.mainlayout);
			createAccountlayout =(LinearLayout) FindViewById (Resource.Id.linearsignuplayout);
            ButtonLogin=(Button)this.FindViewById(Resource.Id.buttonlogin);
            ButtonLogin.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            ButtonForget = (Button)this.FindViewById(Resource.Id.buttonforget);
			ButtonSignup = (Button)this.FindViewById (Resource.Id.buttonsignup);
			CheckRemember = (Button)this.FindViewById (Resource.Id.buttonCheckboxSignUp);
			passord_input_layout = FindViewById<TextInputLayout>(Resource.Id.passwordTextLayout);
			username_input_layout = FindViewById<TextInputLayout> (Resource.Id.emailTextLayout);
			checkedtext = FindViewById<TextView>(Resource.Id.textView3);
			newAccountText = FindViewById<TextView> (Resource.Id.textView2);

			ButtonSignup.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
			ButtonForget.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
			EditUsername.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
			EditPassword.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
			checkedtext.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
			newAccountText.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
			CheckRemember.Click += delegate { PressCheckBox(); };
			checkedtext.Click += delegate { PressCheckBox();};
			ButtonForget.Click += delegate { PressForgetButton (true); };
			ButtonSignup.Click += delegate { PressCreateaccountButton (true); };

			// One tint built from the app's first hex color is shared by both text fields; the
			// login button, forgot link and floating hints get the same color.
			var brandTintList = ColorStateList.ValueOf(Color.ParseColor(Shared.AppDetail.Instance.HexColor1));

			EditUsername.BackgroundTintList = brandTintList;
			EditPassword.BackgroundTintList = brandTintList;
			ButtonLogin.Background.SetColorFilter (Color.ParseColor (Shared.AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
			ButtonForget.SetTextColor (Color.ParseColor (Shared.AppDetail.Instance.HexColor1));
			SetUpperHintColor (username_input_layout, (int)Color.ParseColor (Shared.AppDetail.Instance.HexColor1));
			SetUpperHintColor (passord_input_layout, (int)Color.ParseColor (Shared.AppDetail.Instance.HexColor1));

			EditPassword.RequestFocus ();
			EditUsername.RequestFocus ();
			// Pressing the keyboard action on the password field runs the same checks as the login
			// button. A hardware Enter reports both key down and key up; only the down counts.
			EditPassword.EditorAction += (sender, e) => { if (e.Event?.Action != KeyEventActions.Up) OnEditorAction(sender, e); };

			// deeplink flow 
			string uri = Intent.GetStringExtra("idtoken");
            // A non-empty "idtoken" extra signs out any current customer first, so the deeplink
            // token alone decides who is signed in.
            if (!string.IsNullOrEmpty(uri)){
				SetIsHomePageLoaded(false);
				SetIsSocialPageLoaded(false);
				// SignOut current user to remove current used credentials and then login with deeplink uri.
				Shared.Customer.LogOut ();
				Utility.SaveUserInfo (this, string.Empty);
				// Not awaited: OnCreate carries on setting up the screen while the token is
				// checked.
				EmailAuthAsync (uri);
            }

			string email = Utility.GetUserInfo (this, KEY_REMEMBER_ME);
			// A stored email fills the field and turns remember-me on (Checkbox starts false, so
			// one PressCheckBox sets it), then focus moves to the password field.
			if (!string.IsNullOrEmpty (email)){
				EditUsername.Text = email;
				this.PressCheckBox ();
				EditPassword.RequestFocus ();
			} else {
				EditUsername.RequestFocus ();
			}

			// get login type
			int checkLogninType = Utility.GetLoginType(this,AppConstant.LOGINTYPE);

			// Magic-link mode hides the password field, remember-me and forgot-password, and
			// labels the button to send a link. It also lets the keyboard's Go action on the email
			// field start the request.
			if (checkLogninType == (int)eSubscriptionPlanType.LOGINVIEW_MAGICLINK) {
				EditUsername.ImeOptions = Android.Views.InputMethods.ImeAction.Go;
				EditUsername.EditorAction += (sender, e) => { if (e.Event?.Action != KeyEventActions.Up) OnEditorEmailOnlyAction(sender, e); };
				EditPassword.Visibility = ViewStates.Gone;
				checkBoxlayout.Visibility = ViewStates.Gone;
				ButtonForget.Visibility = ViewStates.Invisible;
                ButtonLogin.Text = Language.send_login_link;
				emailAuth = true;

			}

			// change visibility
			parentLayout.Visibility = ViewStates.Visible;

			// The handler uses the login type read once above, so a change to the stored type
			// takes effect only when the activity is created again.
			ButtonLogin.Click+= delegate {
				if (checkLogninType == (int)eSubscriptionPlanType.LOGINVIEW_MAGICLINK){
					EmailAuthLoginClick();
				} else if (checkLogninType == 31412){
					PressLoginButton ();
				} else {
					Alertpopup(Language.try_again, Language.something_went_wrong);
				}
			};

        }


        /// <summary>
        /// Applies localized labels over the layout defaults. Each label changes only when its
        /// string is non-empty, so a partial translation leaves the others as they are, and a null
        /// lang changes nothing.
        /// </summary>
        protected override void UpdateLanguage(LocalizationData lang)
        {
            if (lang != null){
                if (!string.IsNullOrEmpty(lang.email))
                {
                    username_input_layout.Hint = lang.email;
                }
                if (!string.IsNullOrEmpty(lang.password))
                {
                    passord_input_layout.Hint = lang.password;
                }
                if (!string.IsNullOrEmpty(lang.remember_me))
                {
                    checkedtext.Text = lang.remember_me;
                }
                if (!string.IsNullOrEmpty(lang.log_in) && !emailAuth)
                {
                    ButtonLogin.Text = lang.log_in;
                }
                if (!string.IsNullOrEmpty(lang.forgot_password))
                {
                    ButtonForget.Text = lang.forgot_password;
                }
                if (!string.IsNullOrEmpty(lang.New_To_Account))
                {
                    // New_To_Account is used as a format string with the app name as argument {0};
                    // for example "New to {0}?" with the name "MyApp" gives "New to MyApp?".
                    newAccountText.Text = string.Format(lang.New_To_Account, AppDetail.Instance.Name);
                }
                if (!string.IsNullOrEmpty(lang.Create_Account))
                {
                    ButtonSignup.Text = lang.Create_Account; ;
                }
            }

        }

        /// <summary>
        /// Asks whether to sign out before a deeplink sign-in. The sign-out button clears the
        /// current customer and saved user info, and the continue button only closes the dialog.
        /// The dialog can't be cancelled, and it is not shown while the activity is finishing.
        /// </summary>
        private void DeeplinkConfirmationPopup()
		{
			var alertDialog = new Android.App.AlertDialog.Builder(this);

			alertDialog.SetTitle(StringConstant.SIGNOUT_ALERT);
			alertDialog.SetMessage(StringConstant.SIGNOUT_ALERT_MESSAGE);
			alertDialog.SetCancelable(false);

			alertDialog.SetPositiveButton(StringConstant.SIGINOUT_SIGNOUT, (s, e1) => {
				alertDialog.Dispose();
				SetIsHomePageLoaded(false);
				SetIsSocialPageLoaded(false);
				// SignOut current user to remove current used credentials and then login with deeplink uri.
				Shared.Customer.LogOut ();
				Utility.SaveUserInfo (this, string.Empty);
			});

			alertDialog.SetNegativeButton(StringConstant.SIGINOUT_CONTINUE, (s, e1) => {      
				alertDialog.Dispose();
			});

			if (!IsFinishing)
			{
				alertDialog.Show();
			}
		}

		async void EmailAuthAsync(string idTokenUri){

			string[] source = idTokenUri.Split(new Char[] { '/' });
			string token = source[4];

			if (IsNetworkAvailable()){

				DisplayLoader ("");

				var customer = await Customer.OnlyEmailAuthentic (token);

				if (customer != null) {

					// The follow-up fetches run one after another; only the project status decides
					// success, while tiles and social settings are stored or passed on as fetched.
					bool isProjectStatusUpdated = await Project.UpdateProjectStatus ();

					string tilesJson = await TileList.GetTileDetail ();
					var socialNetworklist = await SocialConnect.GetSocialNetworkSettings ();

					if (socialNetworklist != null) {
						Utility.SaveSocialListCount (this, AppConstant.SOCIAL_LISTCOUNT, socialNetworklist.Count);
					}

					var devicetoken = Utility.GetDeviceToken (Application.Context, AppConstant.DEVICETOKEN_KEY);
					DeviceInfo.SyncDeviceToken(devicetoken);

					HideLoader ();

					if (isProjectStatusUpdated) {

						// The remembered email is whatever the username field holds when sign-in
						// completes, saved only if remember-me is on; otherwise an empty string
						// replaces any earlier one.
						string email = Checkbox ? EditUsername.Text.Trim () : string.Empty;
						Utility.SaveUserInfo (this, KEY_REMEMBER_ME, email);
						Utility.SaveUserDetails (this, AppConstant.KEY_DYNAMIC_TILES_COPY, tilesJson);
						UpdateInfoToKeyChain ();

						string eventName = "user_log_in";
						var eventProperties = new Dictionary<string, string>();
						eventProperties.Add("email", Shared.Customer.LoggedInCustomer.Email);
						eventProperties.Add("ClientID", AppDetail.Instance.ClientID.ToString());
						eventProperties.Add("AppName", AppDetail.Instance.Name);
						LogUserEvent(eventName, eventProperties);

						Intent i = new Intent (this, typeof(Getstarted));
						// Getstarted receives the social network count as text, "0" when the
						// settings came back null.
						i.PutExtra ("IsSocialConnected", (socialNetworklist?.Count ?? 0).ToString ());
						StartActivity (i);
						OverridePendingTransition (Resource.Animation.push_left_in, Resource.Animation.push_left_out);
						// Finishing takes the login screen off the back stack, so back from
						// Getstarted does not return here.
						this.Finish ();

					} else {
						Alertpopup (Language.try_again, Language.something_went_wrong);
					}
				}else{
					// A null customer means the token was not accepted; the loader is hidden here
					// because this branch skips the HideLoader above.
					HideLoader();
					Alertpopup(Language.invalid_login_link, Language.invalid_login_link_message);
				}
			}
		}

		/// <summary>
		/// Requests a sign-in link for the typed email. It checks for an empty email, then the
		/// format, then the network, and opens EmailSuccess only when the server confirms the
		/// address. With no network it returns without a message.
		/// </summary>
		private async Task EmailAuthLoginClick(){
			this.HideSoftKeyboard ();

			string email = EditUsername.Text.Trim ();

			if (string.IsNullOrEmpty (email)) {
				Alertpopup(Language.try_again, Language.enter_email_address);
			} else if (!Shared.MOUtility.IsEmailValid (email)) {
				Alertpopup(Language.try_again, Language.please_enter_a_valid_email_address);
			} else if (IsNetworkAvailable ()) {

				DisplayLoader ("");

				// This local emailAuth holds the server's answer and hides the mode field of the
				// same name inside this method.
				var emailAuth = await Shared.Customer.CheckEmailAuthentication (email);

				HideLoader ();

				if (emailAuth == true) {
					EmailSuccessPage (email);
				} else {
					Alertpopup(Language.try_again, Language.email_not_found);
				}
			}
		}

		/// <summary>
		/// A touch that reaches the activity itself, not taken by a child view, closes the soft
		/// keyboard.
		/// </summary>
		public override bool OnTouchEvent (MotionEvent e)
		{
			HideSoftKeyboard ();
			return base.OnTouchEvent (e);
		}

		/// <summary>
		/// Toggles remember-me and swaps the icon; the checked icon gets the brand color drawn
		/// behind it (DstOver), while the unchecked one keeps its own colors.
		/// </summary>
		private void PressCheckBox()
		{
			if (this.Checkbox == true) {
				Checkbox = false;
				CheckRemember.SetBackgroundResource (Resource.Drawable.icon_uncheck);
			} else {
				Checkbox = true;
				CheckRemember.SetBackgroundResource (Resource.Drawable.icon_check);
				CheckRemember.Background.SetColorFilter (Color.ParseColor (Shared.AppDetail.Instance.HexColor1), PorterDuff.Mode.DstOver);
			}
		}

		/// <summary>
		/// Password sign-in validates both fields, authenticates, and on success follows the same
		/// steps as EmailAuthAsync, remembering the trimmed email.
		/// </summary>
		private async void PressLoginButton()
		{
			this.HideSoftKeyboard ();

			string email = EditUsername.Text.Trim ();
			string pass = EditPassword.Text.Trim ();

			if (string.IsNullOrEmpty (email) || string.IsNullOrEmpty (pass)) {
				Alertpopup(Language.try_again, Language.enter_email_address_and_password);
			} else if (!MOUtility.IsEmailValid (email)) {
				Alertpopup(Language.try_again, Language.please_enter_a_valid_email_address);
			} else if (IsNetworkAvailable ()) {

				DisplayLoader ("");

				var customer = await Customer.Authentic (email, pass);

				if (customer != null){

					bool isProjectStatusUpdated = await Project.UpdateProjectStatus ();

					string tilesJson = await TileList.GetTileDetail ();
					var socialNetworklist = await SocialConnect.GetSocialNetworkSettings ();

					if (socialNetworklist != null) {
						Utility.SaveSocialListCount (this, AppConstant.SOCIAL_LISTCOUNT, socialNetworklist.Count);
					}

					var devicetoken = Utility.GetDeviceToken (Application.Context, AppConstant.DEVICETOKEN_KEY);
					DeviceInfo.SyncDeviceToken(devicetoken);

					HideLoader ();

					if (isProjectStatusUpdated) {
						string email1 = Checkbox ? email : string.Empty;
						Utility.SaveUserInfo (this, KEY_REMEMBER_ME, email1);
						Utility.SaveUserDetails (this, AppConstant.KEY_DYNAMIC_TILES_COPY, tilesJson);
						UpdateInfoToKeyChain ();

						string eventName = "user_log_in";
						var eventProperties = new Dictionary<string, string>();
						eventProperties.Add("email", Shared.Customer.LoggedInCustomer.Email);
						eventProperties.Add("ClientID", AppDetail.Instance.ClientID.ToString());
						eventProperties.Add("AppName", AppDetail.Instance.Name);
						LogUserEvent(eventName, eventProperties);

						Intent i = new Intent (this, typeof(Getstarted));
						i.PutExtra ("IsSocialConnected", (socialNetworklist?.Count ?? 0).ToString ());
						StartActivity (i);
						OverridePendingTransition (Resource.Animation.push_left_in, Resource.Animation.push_left_out);
						this.Finish ();

					} else {
						Alertpopup (Language.try_again, Language.something_went_wrong);
					}

				}else{
					HideLoader ();
					// A wrong password clears the field and counts the failure. Failures one to
					// three show an alert; the fourth resets the count to 0 and opens
					// forgot-password with false, so the cycle then starts over.
					EditPassword.Text = string.Empty;
					m_InvalidPasswordCount += 1;

					if (m_InvalidPasswordCount <= 3) {
						Alertpopup (Language.try_again, Language.check_email_and_password);
					} else {
						m_InvalidPasswordCount = 0;
						PressForgetButton (false);
					}
				}
			}
		}

		/// <summary>
		/// Keyboard action on the password field: it focuses the first empty field, username before
		/// password, and signs in only when both hold text.
		/// </summary>
		protected void OnEditorAction(object sender, EventArgs args)
		{
			if (string.IsNullOrEmpty (EditUsername.Text.Trim ())) {
				EditUsername.RequestFocus ();
			} else if (string.IsNullOrEmpty (EditPassword.Text.Trim ())) {
				EditPassword.RequestFocus ();
			} else {
				PressLoginButton ();
			}
		}

		/// <summary>
		/// Email-only version: an empty email keeps focus on the field, otherwise a link is
		/// requested.
		/// </summary>
		protected void OnEditorEmailOnlyAction(object sender, EventArgs args)
		{
			if (string.IsNullOrEmpty (EditUsername.Text.Trim ())) {
				EditUsername.RequestFocus ();
			} else {
				EmailAuthLoginClick ();
			}
		}

		protected override void OnResume ()
		{
			base.OnResume ();
		}

		/// <summary>
		/// Opens the forgot-password screen; the bool extra is true when the user tapped the link
		/// and false when it opens after repeated failures.
		/// </summary>
		private void PressForgetButton(bool IS_FROM_FORGOT_PASSWORD)
		{
			Intent b = new Intent (this, typeof(Forgetpassword));
			b.PutExtra (AppConstant.INTENT_DATA_KEY, IS_FROM_FORGOT_PASSWORD);
			this.StartActivity (b);
			this.OverridePendingTransition (Resource.Animation.slide_in_from_bottom_anim, Resource.Animation.slide_out_to_bottom_anim);

		}

		/// <summary>
		/// Opens sign-up with a bool extra under the same key; the only caller here passes true.
		/// </summary>
		private void PressCreateaccountButton(bool IS_FROM_SIGNUP)
		{
			Intent b = new Intent (this, typeof(SignUp));
			b.PutExtra (AppConstant.INTENT_DATA_KEY, IS_FROM_SIGNUP);
			this.StartActivity (b);
			this.OverridePendingTransition (Resource.Animation.slide_in_from_bottom_anim, Resource.Animation.slide_out_to_bottom_anim);

		}

		private void EmailSuccessPage(string email)
		{
			// Clears the email field before showing the confirmation screen with the address, so
			// returning here shows an empty field.
			EditUsername.Text = "";

			Intent b = new Intent (this, typeof(EmailSuccess));
			b.PutExtra ("email", email);
			this.StartActivity (b);

			this.OverridePendingTransition (Resource.Animation.slide_in_from_bottom_anim, Resource.Animation.slide_out_to_bottom_anim);
		}

		public override void OnBackPressed ()
		{
			// From KitKat on, FinishAffinity also finishes the activities below this one in the
			// task that share its affinity, so back does not return to earlier screens.
			if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat) {
				FinishAffinity ();
			}

			base.OnBackPressed ();
		}
	}
}
