/*
 * Signs a user in. After checking the email and password, the partner accounts for the email are
 * fetched into the static mPartnerDetails list. With one match UpdateLoginAsync(0) runs at once;
 * with several, PartnerListPage is opened with the credentials as extras. UpdateLoginAsync points
 * AppDetail and the API URLs at the partner and authenticates. On success it also updates project
 * status, fetches tiles and social settings, syncs the device token, rebuilds the SQLite partner
 * table, saves the remember-me email and opens Getstarted. Failed authentications are counted, and
 * every fourth one opens ForgetpasswordV2 instead of an alert.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using ZenvoRo.Shared;
using AlertDialog = Android.App.AlertDialog;
using ZenvoRo.Droid.Utilities;
using Android.Content.PM;
using Android.Content.Res;

namespace ZenvoRo.Droid
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginV2 : MOActivity
    {
        /// <summary>
        /// Preference key for the remembered email. An empty string is saved when the box is
        /// unchecked, and OnCreate treats empty as nothing remembered.
        /// </summary>
        public const string KEY_REMEMBER_ME = "KEY_REMEMBER_ME";

        /// <summary>
        /// Trace: failures 1, 2 and 3 show an alert; the 4th resets the count to 0 and opens the
        /// forgot screen with false.
        /// </summary>
        private int m_InvalidPasswordCount;

        private TextInputLayout passord_input_layout;

        private TextInputLayout username_input_layout;

        private RelativeLayout parentLayout;

        private LinearLayout checkBoxlayout;

        private bool emailAuth = false;

        private EditText EditUsername;

        private EditText EditPassword;

        private TextView checkedtext;

        private ImageButton CheckRemember;

        private Button ButtonForget;

        /// <summary>
        /// Remember-me state. It starts false, so the first PressCheckBox call checks the box.
        /// </summary>
        private bool Checkbox;

        private Button ButtonLogin;

        private string email, password;

        private const int RESULT_FROM_PARTNER = 101;

        /// <summary>
        /// Static and shared with ForgetpasswordV2, which overwrites it with its own lookup;
        /// UpdateLoginAsync indexes whatever list was stored last.
        /// </summary>
        public static List<PartnerData> mPartnerDetails;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            TAG = StringConstant.LoginPage;
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.login_screen_v2);
            this.Window.SetSoftInputMode(SoftInput.AdjustPan | SoftInput.StateVisible);

            objProgressbar = new Progressbar(this, "");

            EditUsername = FindViewById<EditText>(Resource.Id.edtemailaddress);
            EditPassword = FindViewById<EditText>(Resource.Id.edtpassword);
            checkBoxlayout = FindViewById<LinearLayout>(Resource.Id.checkboxlayout);
            ButtonLogin = FindViewById<Button>(Resource.Id.button_Login);
            ButtonLogin.SetTypeface(AppFont.GetButton(this), TypefaceStyle.Bold);
            ButtonForget = FindViewById<Button>(Resource.Id.button_Forget);
            CheckRemember = FindViewById<ImageButton>(Resource.Id.imgcheckbox);
            passord_input_layout = FindViewById<TextInputLayout>(Resource.Id.namepasswordtextinput);
            username_input_layout = FindViewById<TextInputLayout>(Resource.Id.nameemailtextinput);
            checkedtext = FindViewById<TextView>(Resource.Id.namecheckboxtext);

            ButtonForget.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            EditUsername.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            EditPassword.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);
            checkedtext.SetTypeface(AppFont.GetText(this), TypefaceStyle.Normal);

            // The icon and its label both toggle the same state.
            CheckRemember.Click += delegate
            {
                PressCheckBox();
            };
            
            checkedtext.Click += delegate
            {
                PressCheckBox();
            };

            ButtonLogin.Click += delegate
            {
                PressLoginButton();
            };

            ButtonForget.Click += delegate
            {
                // true keeps ForgetpasswordV2's default text; the failed-login path passes false.
                PressForgetButton(true);
            };

            ColorStateList csl1 = ColorStateList.ValueOf(Color.ParseColor(AppDetail.Instance.HexColor1));
            EditUsername.BackgroundTintList = csl1;
            EditPassword.BackgroundTintList = csl1;

            ButtonLogin.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.SrcOver);
            ButtonForget.SetTextColor(Color.ParseColor(AppDetail.Instance.HexColor1));

            SetUpperHintColor(username_input_layout, (int)Color.ParseColor(AppDetail.Instance.HexColor1));
            SetUpperHintColor(passord_input_layout, (int)Color.ParseColor(AppDetail.Instance.HexColor1));

            // The final focus is chosen by the remember-me check below.
            EditPassword.RequestFocus();

            EditUsername.RequestFocus();

            // A hardware Enter reports both key down and key up; only the down signs in.
            EditPassword.EditorAction += (sender, e) => { if (e.Event?.Action != KeyEventActions.Up) OnEditorAction(sender, e); };


            // When an email is remembered it is prefilled, and PressCheckBox flips Checkbox from
            // false to true before focus moves to the password.
            string str = Utility.GetUserInfo(this, LoginV2.KEY_REMEMBER_ME);
            if (!string.IsNullOrEmpty(str))
            {
                EditUsername.Text = str;
                PressCheckBox();
                EditPassword.RequestFocus();
            }
            else
            {
                EditUsername.RequestFocus();
            }
        }

        /// <summary>
        /// Non-cancelable dialog. Sign-out clears the page-loaded flags, logs the customer out and
        /// saves empty user info; Continue only dismisses.
        /// </summary>
        private void DeeplinkConfirmationPopup()
        {
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
            alertDialog.SetTitle(StringConstant.SIGNOUT_ALERT);
            alertDialog.SetMessage(StringConstant.SIGNOUT_ALERT_MESSAGE);
            alertDialog.SetCancelable(false);
            alertDialog.SetPositiveButton(StringConstant.SIGINOUT_SIGNOUT, (s, e1) =>
            {
                alertDialog.Dispose();
                SetIsHomePageLoaded(false);
                SetIsSocialPageLoaded(false);
                Customer.LogOut();
                Utility.SaveUserInfo(this, string.Empty);
            });
            alertDialog.SetNegativeButton(StringConstant.SIGINOUT_CONTINUE, (s, e1) =>
            {
                alertDialog.Dispose();
            });
            // Skips showing when the activity is closing, since a dialog cannot attach to a
            // finishing window.
            if (!IsFinishing)
            {
                alertDialog.Show();
            }
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            HideSoftKeyboard();
            return base.OnTouchEvent(e);
        }

        /// <summary>
        /// Toggles Checkbox and swaps the drawable. DstOver draws the partner colour behind the
        /// checkmark, filling its transparent areas.
        /// </summary>
        private void PressCheckBox()
        {
            if (Checkbox)
            {
                Checkbox = false;
                CheckRemember.SetBackgroundResource(Resource.Drawable.checkbox);
            }
            else
            {
                Checkbox = true;
                CheckRemember.SetBackgroundResource(Resource.Drawable.Check);
                CheckRemember.Background.SetColorFilter(Color.ParseColor(AppDetail.Instance.HexColor1), PorterDuff.Mode.DstOver);
            }
        }

        private async void PressLoginButton()
        {
            HideSoftKeyboard();
            email = EditUsername.Text.Trim();
            // The password is trimmed too, so leading and trailing spaces are dropped before
            // authentication.
            password = EditPassword.Text.Trim();

            // One message asks for both when either is empty.
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
            {
                Alertpopup("Try Again", "Please enter your email address and password.", null);
            }
            else if (!MOUtility.IsEmailValid(email))
            {
                Alertpopup("Try Again", "Please enter a valid email address.", null);
            }
            else if (IsNetworkAvailable())
            {
                DisplayLoader("");
                mPartnerDetails = await Project.GetPartnerDetails(email);
                if (mPartnerDetails != null)
                {
                    if (mPartnerDetails.Count != 0)
                    {
                        // Remember-me is saved as soon as accounts are found, before
                        // authentication, and again after a successful sign-in.
                        string emailAddress = Checkbox ? email : string.Empty;
                        Utility.SaveUserInfo(this, KEY_REMEMBER_ME, emailAddress);
                        if (mPartnerDetails.Count > 1)
                        {
                            HideLoader();
                            Intent intent = new Intent(this, typeof(PartnerListPage));
                            intent.PutExtra("email", email);
                            intent.PutExtra("pass", password);
                            StartActivityForResult(intent, RESULT_FROM_PARTNER);
                            OverridePendingTransition(Resource.Animation.move_right_in, Resource.Animation.move_left_away);
                        }
                        else
                        {
                            HideLoader();
                            await UpdateLoginAsync(0);
                        }
                    }
                    else
                    {
                        Alertpopup("Try Again", "Please check your email address and password.", null);
                    }
                }
                else
                {
                    // A null lookup gets the generic error, while an empty list gets the
                    // credentials message.
                    Alertpopup("Try Again", AppConstant.SOMETHINGWENTWRONG, null);
                }
                HideLoader();
            }
        }

        /// <summary>
        /// position must index mPartnerDetails. It uses the email and password fields set by
        /// PressLoginButton, so that method must have run first.
        /// </summary>
        public async Task UpdateLoginAsync(int position)
        {
            DisplayLoader("");

            AppDetail.ResetInstance(mPartnerDetails[position].PartnerID, mPartnerDetails[position].ClientID, mPartnerDetails[position].Name, mPartnerDetails[position].Domain, mPartnerDetails[position].colors.primary);
            MOApiUrls.SetURLs(AppConfig.BUILD_ENVIRONMENT);

            Customer userAccount = await Customer.Authentic(email, password);

            if (userAccount != null)
            {
                // Awaited one after another. The social count is saved only when settings are
                // non-null.
                var isProjectStatusUpdated = await Project.UpdateProjectStatus();
                var tilesJson = await TileList.GetTileDetail();
                var socialSettings = await SocialConnect.GetSocialNetworkSettings();
                if (null != socialSettings)
                {
                    Utility.SaveSocialListCount(this, AppConstant.SOCIAL_LISTCOUNT, socialSettings.Count);
                }
                var deviceToken = Utility.GetDeviceToken(Android.App.Application.Context, AppConstant.DEVICETOKEN_KEY);
                DeviceInfo.SyncDeviceToken(deviceToken);
                HideLoader();
                // Unless the project status update succeeds, the session is treated as failed:
                // AppDetail is reset, the customer is logged out and the user stays on this screen.
                if (isProjectStatusUpdated)
                {
                    // The table is created when missing, and otherwise dropped and recreated, so
                    // either way it is built from the chosen partner.
                    if (!SQLiteDB.CheckTableExist())
                    {
                        SQLiteDB.CreatePartnerDetailTable(mPartnerDetails[position]);
                    }
                    else
                    {
                        SQLiteDB.DeletePartnerDetailTable();
                        SQLiteDB.CreatePartnerDetailTable(mPartnerDetails[position]);
                    }
                    var emailAddress = Checkbox ? email : string.Empty;
                    Utility.SaveUserInfo(this, KEY_REMEMBER_ME, emailAddress);
                    Utility.SaveUserDetails(this, AppConstant.KEY_DYNAMIC_TILES_COPY, tilesJson);
                    UpdateInfoToKeyChain();
                    string eventName = "user_log_in";
                    Dictionary<string, string> loginAttributes = new Dictionary<string, string>();
                    loginAttributes.Add("email", Customer.LoggedInCustomer.Email);
                    loginAttributes.Add("ClientID", AppDetail.Instance.ClientID.ToString());
                    loginAttributes.Add("AppName", AppDetail.Instance.Name);
                    LogUserEvent(eventName, loginAttributes);
                    Intent getstarted = new Intent(this, typeof(Getstarted));
                    // The extra is the social-network count as a string, "0" when settings are
                    // null.
                    getstarted.PutExtra("IsSocialConnected", (socialSettings != null ? socialSettings.Count : 0).ToString());
                    StartActivity(getstarted);
                    OverridePendingTransition(Resource.Animation.move_right_in, Resource.Animation.move_left_away);
                    // Finishing removes the login screen, so Back from Getstarted does not return
                    // here.
                    Finish();
                }
                else
                {
                    AppDetail.ResetInstance();
                    Customer.LogOut();
                    Alertpopup("Try Again", AppConstant.SOMETHINGWENTWRONG, null);
                }
            }
            else
            {
                HideLoader();
                // On failure the password is cleared and AppDetail is reset to its default before
                // the count decides between an alert and the forgot screen.
                EditPassword.Text = string.Empty;
                m_InvalidPasswordCount++;
                AppDetail.ResetInstance();
                if (m_InvalidPasswordCount <= 3)
                {
                    Alertpopup("Try Again", "Please check your email address and password.", null);
                }
                else
                {
                    m_InvalidPasswordCount = 0;
                    PressForgetButton(false);
                }
            }
        }

        /// <summary>
        /// An empty username takes focus first, then an empty password; only when both are filled
        /// does it sign in.
        /// </summary>
        protected void OnEditorAction(System.Object sender, EventArgs args)
        {
            if (string.IsNullOrEmpty(EditUsername.Text.Trim()))
            {
                EditUsername.RequestFocus();
            }
            else if (string.IsNullOrEmpty(EditPassword.Text.Trim()))
            {
                EditPassword.RequestFocus();
            }
            else
            {
                PressLoginButton();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        /// <summary>
        /// The flag is passed as the INTENT_DATA_KEY extra that ForgetpasswordV2 reads to choose
        /// its message.
        /// </summary>
        private void PressForgetButton(bool IS_FROM_FORGOT_PASSWORD)
        {
            Intent forget = new Intent(this, typeof(ForgetpasswordV2));
            forget.PutExtra(AppConstant.INTENT_DATA_KEY, IS_FROM_FORGOT_PASSWORD);
            StartActivity(forget);
            OverridePendingTransition(Resource.Animation.alpha_show, Resource.Animation.alpha_hide);
        }

        public override void OnBackPressed()
        {
            // On KitKat and later, FinishAffinity also closes the activities below this one in its
            // task, so Back leaves the app instead of returning to earlier screens.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Kitkat)
            {
                FinishAffinity();
            }
            base.OnBackPressed();
        }
    }
}
