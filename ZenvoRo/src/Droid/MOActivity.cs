/*
 * Base activity for the app's screens, bundling lifecycle tracking, dialogs, loaders, keyboard
 * helpers, persisted page flags and sign-out. Static flags shared by every instance follow whether
 * the app went to the background. OnStop marks it unless the window still has focus, OnBackPressed
 * and OnWindowFocusChanged keep a backward navigation from counting, MainActivity's OnPause marks
 * a launch, and the next OnStart clears both. OnCreate and OnDestroy keep a static list of live
 * activity entries, and OnCreate sends an analytics event when TAG is set. Text shown to the user
 * comes from the Language property, which prefers the selected project's localization over the
 * partner's.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Content;
using Android.Support.V4.View;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Java.Lang;
using ZenvoRo.Droid.Adapter;
using ZenvoRo.Droid.Helper;
using ZenvoRo.Droid.Utilities;
using ZenvoRo.Shared;
using XamarinSQLite = SQLite;
using Android.Speech;
using static Microsoft.AppCenter.Analytics.Analytics;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace ZenvoRo.Droid
{
	
	public class MOActivity : AppCompatActivity
	{
        public static readonly decimal WEB_CANVAS_WIDTH = 750;
        /// <summary>
        /// Set when an activity stops while its window lacks focus and cleared on the next OnStart.
        /// It is static, so all activities share it.
        /// </summary>
        public static bool isAppWentToBg = false;
        /// <summary>
        /// Last focus state reported by any activity. OnStop reads it to decide whether the app
        /// left the foreground.
        /// </summary>
        public static bool isWindowFocused = false;
        /// <summary>
        /// Set by a back press outside Home and HomeV2 and consumed on the next focus loss, so
        /// leaving a screen backwards isn't taken as going to the background.
        /// </summary>
        public static bool isBackPressed = false;
        /// <summary>
        /// Raised when MainActivity pauses and, like isAppWentToBg, cleared by the next OnStart of
        /// any activity.
        /// </summary>
        public static bool IS_APP_LAUNCHED = false;
        /// <summary>
        /// Most recent loader from DisplayLoader. Each overload replaces it with a new instance, so
        /// HideLoader reaches only the last one created.
        /// </summary>
        protected Progressbar objProgressbar;
        /// <summary>
        /// Static register of live activities as "TypeName - hash" strings, added in OnCreate and
        /// removed in OnDestroy. Both sides build the identical string, which is what lets Remove
        /// find the entry.
        /// </summary>
        static List<string> m_ListActivities = new List<string>();
        ImageView PlayVideoOverlay;
        /// <summary>
        /// DismissProgress hides the loader only once both this flag and mIsAttachmentLoaded are
        /// true, whichever is set last.
        /// </summary>
        protected bool mIsPageLoaded;
        protected bool mIsAttachmentLoaded;
        /// <summary>
        /// When set before OnCreate runs, it becomes the analytics event name there. The dialog
        /// helpers' error handlers also use it as their log tag.
        /// </summary>
        public string TAG;

        protected override void OnStart()
        {
            // The language hook runs first, so subclasses apply the current localization before
            // the foreground flags are reset and the platform start completes.
            UpdateLanguage(Language);
            applicationWillEnterForeground();
            base.OnStart();
        }

        /// <summary>
        /// Hook for subclasses, empty here. Other members check Language for null before use, so
        /// overrides should expect a null argument too.
        /// </summary>
        protected virtual void UpdateLanguage(LocalizationData lang)  {}

        protected override void OnStop()
        {
            base.OnStop();
            // Runs after the platform stop, so the decision uses the focus state left by
            // OnWindowFocusChanged.
            applicationdidenterbackground();
        }

        protected override void OnPause()
        {
            base.OnPause();
			// Only MainActivity raises the launch flag; the OnStart of whichever activity appears
			// next clears it.
			if(this is MainActivity){
				IS_APP_LAUNCHED = true;
			}
		}

        void applicationWillEnterForeground()
        {
            // Both flags are simply cleared here; no other work happens on returning to the
            // foreground.
            if (isAppWentToBg || IS_APP_LAUNCHED)
            {
                isAppWentToBg = false;
                IS_APP_LAUNCHED = false;
			}
        }

        public void applicationdidenterbackground()
        {
            // A stop while the window still holds focus, as after a back press, isn't counted as
            // going to the background.
            if(!isWindowFocused)
             isAppWentToBg = true;
        }

        public override void OnBackPressed()
        {
            // Back presses on Home and HomeV2 set no flag, so leaving the app from those screens
            // can still count as going to the background.
            if (this is Home || this is HomeV2)
            {

            }
            else
            {
                isBackPressed = true;
            }
            base.OnBackPressed();
        }

        public override void OnWindowFocusChanged(bool hasFocus)
        {
            isWindowFocused = hasFocus;
            // Trace: back on a detail screen sets isBackPressed. The window then loses focus, so
            // hasFocus is false, the flag is consumed and isWindowFocused is forced to true. The
            // following OnStop therefore leaves isAppWentToBg false.
            if (isBackPressed && !hasFocus)
            {
                isBackPressed = false;
                isWindowFocused = true;
            }
            base.OnWindowFocusChanged(hasFocus);
        }
        public static StateListDrawable makeSelector(string mColor)
        {
            StateListDrawable res = new StateListDrawable();
            // A StateListDrawable uses the first state set that matches, so the pressed color must
            // be added before the empty set, which matches every state. Color.ParseColor throws
            // for a string it can't parse.
            res.AddState(new[] { Android.Resource.Attribute.StatePressed }, new ColorDrawable(Color.ParseColor(mColor)));
            res.AddState(new int[] { }, new ColorDrawable(Color.Transparent));
            return res;
        }

        /// <summary>
        /// To show alert popup with OK and with Message.
        /// </summary>
        /// <param name="message"></param>
        public void Alertpopup(string message)
        {
            // Support-library dialog titled with the app name and a fixed OK button. Since it
            // isn't cancelable, that button is the only way to close it.
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
            alertDialog.SetTitle(Resources.GetString(Resource.String.app_name));
            alertDialog.SetMessage(message);
            alertDialog.SetCancelable(false);
            alertDialog.SetPositiveButton("OK", delegate (object sender, DialogClickEventArgs args)
            {
                alertDialog.Dispose();
            });
            // Every dialog helper here uses this guard: once the activity is finishing nothing is
            // shown and the builder is dropped.
            if (!IsFinishing)
                alertDialog.Show();
        }

        public void DeeplinkConfirmationPopup(string idtoken)
        {
            // Uses the platform AlertDialog builder. Choosing sign-out performs a lighter logout
            // than SignOut, with no partner table clear, AppDetail reset or device-token sync. It
            // then opens Login with the incoming idtoken as an extra and finishes this activity;
            // continue only dismisses.
            Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(this);
            alertDialog.SetTitle(StringConstant.SIGNOUT_ALERT);
            alertDialog.SetMessage(StringConstant.SIGNOUT_ALERT_MESSAGE);
            alertDialog.SetCancelable(false);
            alertDialog.SetPositiveButton(StringConstant.SIGINOUT_SIGNOUT, delegate (object sender, DialogClickEventArgs args)
            {
                alertDialog.Dispose();


                SetIsHomePageLoaded(false);
                SetIsSocialPageLoaded(false);
                Customer.LogOut();
                // An empty string overwrites the stored customer JSON, the same way SignOut clears
                // it.
                Utility.SaveUserInfo(this, string.Empty);

                Intent login = new Intent(this, typeof(Login));
                login.PutExtra("idtoken", idtoken);
                this.StartActivity(login);

                this.Finish();
            });

            alertDialog.SetNegativeButton(StringConstant.SIGINOUT_CONTINUE, delegate (object sender2, DialogClickEventArgs args2)
            {
                alertDialog.Dispose();
            });
            if (!IsFinishing)
                alertDialog.Show();
        }

        /// <summary>
        /// To show alert popup OK with Messgae and okbutton 
        /// </summary>
        public void Alertpopup(string title, string message, EventHandler<DialogClickEventArgs> handler = null)
        {
            string okTitle = "OK";
            // The button text falls back to the literal OK when there is no localization or its ok
            // entry is empty.
            if (Language != null && !string.IsNullOrEmpty(Language.ok))
            {
                okTitle = Language.ok;
            }

            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
            alertDialog.SetTitle(title);
            alertDialog.SetMessage(message);
            alertDialog.SetCancelable(false);
            alertDialog.SetPositiveButton(okTitle, delegate (object s, DialogClickEventArgs e)
            {
                alertDialog.Dispose();
                // The caller's handler, if any, runs after the dialog is released and receives the
                // original click arguments.
                handler?.Invoke(s, e);
            });
            if (!IsFinishing)
                alertDialog.Show();
        }

        /// <summary>
        /// Same as the titled Alertpopup except that the button is always labelled OK, whatever
        /// Language holds.
        /// </summary>
        public void WebAlertpopup(string title, string message, EventHandler<DialogClickEventArgs> handler = null)
        {
            AlertDialog.Builder alertDialog = new AlertDialog.Builder(this);
            alertDialog.SetTitle(title);
            alertDialog.SetMessage(message);
            alertDialog.SetCancelable(false);
            alertDialog.SetPositiveButton("OK", delegate (object s, DialogClickEventArgs e)
            {
                alertDialog.Dispose();
                handler?.Invoke(s, e);
            });
            if (!IsFinishing)
                alertDialog.Show();
        }


        public void VersionUpdatePopUp(string playStoreVersion, string message)
        {
            AlertDialog dialog;
            try
            {
                // setup the alert builder
                var builder = new AlertDialog.Builder(this);
                builder.SetTitle("New update available (" + playStoreVersion + ")");
                builder.SetMessage(message);
                builder.SetCancelable(false);
                // The button is created without a listener; its behaviour is attached after the
                // dialog is shown.
                builder.SetPositiveButton("Upgrade Now", (EventHandler<DialogClickEventArgs>)null);
                dialog = builder.Create();
                if (!IsFinishing)
                    dialog.Show();
                // GetButton returns the button only after the dialog has been shown, so Show has
                // to come first.
                var positiveButton = dialog.GetButton((int)DialogButtonType.Positive);

                // This listener replaces the dialog's own button handling, so the dialog is
                // dismissed by hand. Being non-cancelable, it stays open until pressed, and the
                // press then opens the store details page for this package.
                positiveButton.Click += (sender, args) =>
                {
                    dialog.Dismiss();
                    Intent intent = new Intent(Intent.ActionView);
                    intent.SetData(Android.Net.Uri.Parse("market://details?id=" + ApplicationContext.PackageName));
                    StartActivity(intent);
                    

                };
            }
            catch (System.Exception ex)
            {
                // Any failure while building or showing the dialog is only logged under TAG, and
                // nothing is shown.
                Log.Debug(TAG, ex.Message);
            }
        }



        /// <summary>
        /// To show alert popup with option
        /// </summary>
        public void AlertpopupWithOption(string title, string message, string cancel, EventHandler<DialogClickEventArgs> handler = null, EventHandler<DialogClickEventArgs> cancelHandler = null)
        {
            try
            {
				// The positive button reuses the title as its label and cancel labels the negative
				// one. Each handler runs after the dialog is released.
				Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(this);
                alertDialog.SetTitle(title);
                alertDialog.SetMessage(message);
                alertDialog.SetCancelable(false);
                alertDialog.SetPositiveButton(title, delegate (object s, DialogClickEventArgs e)
                {
                    alertDialog.Dispose();
                    handler?.Invoke(s, e);
                });
                alertDialog.SetNegativeButton(cancel, delegate (object s, DialogClickEventArgs e)
                {
                    alertDialog.Dispose();
                    cancelHandler?.Invoke(s, e);
                });
				if (!IsFinishing)
					alertDialog.Show();
			}
			catch (System.Exception ex)
			{
				Log.Debug(TAG, ex.Message);
            }
        }


		/// <summary>
		/// To show alert popup with option
		/// </summary>
		public void AlertpopupWithYesNoOption(string title, string message, string actionTitle, EventHandler<DialogClickEventArgs> handler = null, EventHandler<DialogClickEventArgs> cancelHandler = null)
		{
			try
			{
				// Works like AlertpopupWithOption, but the positive label comes from actionTitle
				// and the negative label is the fixed No.
				Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(this);
				alertDialog.SetTitle(title);
				alertDialog.SetMessage(message);
				alertDialog.SetCancelable(false);
				alertDialog.SetPositiveButton(actionTitle, delegate (object s, DialogClickEventArgs e)
				{
					alertDialog.Dispose();
					handler?.Invoke(s, e);
				});
				alertDialog.SetNegativeButton("No", delegate (object s, DialogClickEventArgs e)
				{
					alertDialog.Dispose();
					cancelHandler?.Invoke(s, e);
				});
				if (!IsFinishing)
					alertDialog.Show();
			}
			catch (System.Exception ex)
			{
				Log.Debug(TAG, ex.Message);
			}
		}
		 
		public void AlertCustompopupWithOption(string title, View message, string actionTitle, EventHandler<DialogClickEventArgs> handler = null, EventHandler<DialogClickEventArgs> cancelHandler = null)
		{
			try
			{
				// The title is replaced with a TextView so it can use the app's title font, bold
				// at size 16. It is padded on the left and top by 24 converted through
				// AppValidation.ToPixels, and the supplied view becomes the dialog body.
				Android.App.AlertDialog.Builder alertDialog = new Android.App.AlertDialog.Builder(this);
                var titleText = new TextView(this);
				Typeface titleTypeface = ZenvoRo.Droid.AppFont.GetTitle(this);
				titleText.Text = title;
				titleText.TextSize = 16;
                titleText.SetTypeface(titleTypeface, TypefaceStyle.Bold);
                titleText.SetPadding(ZenvoRo.Droid.Helper.AppValidation.ToPixels(this, 24), ZenvoRo.Droid.Helper.AppValidation.ToPixels(this, 24), 0,0);
                alertDialog.SetCustomTitle(titleText);
                alertDialog.SetView(message);
                alertDialog.SetCancelable(false);
				alertDialog.SetPositiveButton(actionTitle, delegate (object s, DialogClickEventArgs e)
				{
					alertDialog.Dispose();
					handler?.Invoke(s, e);
				});
				alertDialog.SetNegativeButton("No", delegate (object s, DialogClickEventArgs e)
				{
					alertDialog.Dispose();
					cancelHandler?.Invoke(s, e);
				});
				if (!IsFinishing)
					alertDialog.Show();
			}
			catch (System.Exception ex)
			{
				Log.Debug(TAG, ex.Message);
            }
        }

		/// <summary>
		/// To Check network is connection is available or not
		/// </summary>
		/// <returns></returns>
		protected bool IsNetworkAvailable()
        {
            // The network counts as available only when an active network exists and reports
            // itself connected.
            var connectivityManager = (ConnectivityManager)GetSystemService(Android.Content.Context.ConnectivityService);
            var activeConnection = connectivityManager.ActiveNetworkInfo;
            bool status = (activeConnection != null) && activeConnection.IsConnected;

            // Side effect: when offline, the user sees an alert, localized when Language is
            // present, so callers need not report it themselves.
            if (!status && !IsFinishing)
            {
                if (Language != null)
                {
                    Alertpopup(Language.network_error_tittle, Language.network_error_msg);
                }
                else
                {
                    Alertpopup("Network Error!", "You do not have an internet connection. Please turn on your wi-fi or data service.");
                }
                 	
            }
                
            return status;
        }

        public void UpdateUserInfo()
        {
            // Serializes the logged-in customer, keeps the JSON on the customer object and
            // persists it. It does nothing when no one is logged in.
            if (Customer.LoggedInCustomer != null)
            {
                string jsonSerializeObject = Newtonsoft.Json.JsonConvert.SerializeObject(Customer.LoggedInCustomer);
                Customer.LoggedInCustomer.JsonCustomerInfo = jsonSerializeObject;
                Utility.SaveUserInfo(this, jsonSerializeObject);
            }
        }

        public void LogUserEvent(string key, Dictionary<string, string> dictParams)
        {
            TrackEvent(key, dictParams);
        }

        public void UpdateInfoToKeyChain()
        {
            // Same steps as UpdateUserInfo but without the null check, so it needs a logged-in
            // customer.
            string jsonSerializeObject = Newtonsoft.Json.JsonConvert.SerializeObject(Customer.LoggedInCustomer);
            Customer.LoggedInCustomer.JsonCustomerInfo = jsonSerializeObject;
            Utility.SaveUserInfo(this, jsonSerializeObject);
        }

        /// <summary>
        /// To show progress with loader text
        /// </summary>
        /// <param name="loaderText"></param>
        public virtual void DisplayLoader(string loaderText)
        {
            objProgressbar = new Progressbar(this, loaderText);
            objProgressbar.Show();
        }

        /// <summary>
        /// To show progress with loader text
        /// </summary>
        /// <param name="loaderText"></param>
        public virtual void DisplayLoader(string loaderText, string loaderTextColor)
        {
            objProgressbar = new Progressbar(this, loaderText, loaderTextColor);
            objProgressbar.Show();
        }

        public void SetUpperHintColor(TextInputLayout textInputLayout, int color)
        {
            try
            {
                // Reaches TextInputLayout's private focused-text-color field by reflection. The
                // field name must match the support library's internals, or the lookup throws.
                Java.Lang.Reflect.Field defaultHintColorField = textInputLayout.Class.GetDeclaredField("mFocusedTextColor");
                defaultHintColorField.Accessible = true;

                // A single empty state set matches every state, so the hint takes this one color
                // whatever the view's state.
                int[][] states = new int[][]
                {
                    new int[]{ }
                };
                int[] colors = new int[]
                {
                    color
                };

                ColorStateList colorStateList = new ColorStateList(states, colors);
                defaultHintColorField.Set(textInputLayout, colorStateList);

                // updateLabelState takes one boolean, animate.
                Java.Lang.Reflect.Method updateLabelMethod = textInputLayout.Class.GetDeclaredMethod("updateLabelState", new Java.Lang.Class[] { Java.Lang.Boolean.Type });
                updateLabelMethod.Accessible = true;
                // Invoking the private updateLabelState with true redraws the label with
                // animation, so the new color shows at once.
                updateLabelMethod.Invoke(textInputLayout, new Java.Lang.Object[] { true });
            }
            catch (System.Exception e)
            {
                // Any reflection failure is only written to the console, and the hint keeps its
                // previous color.
                System.Console.WriteLine(e);
            }
        }

        /// <summary>
        /// To show progress with loader text
        /// </summary>
        /// <param name="loaderText"></param>
        public void DisplayLoader(string loaderText, int backGroundColor)
        {
            objProgressbar = new Progressbar(this, loaderText);
            // The overlay color is set before Show so that it applies when the loader appears.
            objProgressbar.SetOverLayBackgroundColor(backGroundColor);
            objProgressbar.Show();
        }

        /// <summary>
        /// To show progress with loader text
        /// </summary>
        /// <param name="loaderText"></param>
        public virtual void DisplayLoader(float positionY, string loaderTextWithPosition)
        {
            objProgressbar = new Progressbar(this, loaderTextWithPosition);
            objProgressbar.Show(positionY);
        }

        /// <summary>
        /// To hide progress loader
        /// </summary>
        public virtual void HideLoader()
        {
            // A null loader or one that is no longer showing is ignored. Earlier loaders replaced
            // by DisplayLoader aren't reached.
            if (objProgressbar != null && objProgressbar.IsShowing)
            {
                objProgressbar.Dismiss();
            }
            
        }

        /// <summary>
        /// To show toast message.
        /// </summary>
        /// <param name="Message"></param>
        protected void ShowToastMessage(string Message)
        {
            Toast.MakeText(this, Message, ToastLength.Short).Show();
        }

        /// <summary>
        /// To enable keyboard
        /// </summary>
        protected void ShowKeyboard(View pView)
        {
            // Focus is requested first so the soft keyboard attaches to this view.
            pView.RequestFocus();
            InputMethodManager inputMethodManager = (InputMethodManager)GetSystemService(InputMethodService);
            inputMethodManager.ShowSoftInput(pView, ShowFlags.Forced);
            inputMethodManager.ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.ImplicitOnly);

        }

        /// <summary>
        /// To enable keyboard
        /// </summary>
        protected void ShowSoftKeyboard(View input)
        {
            
                ((EditText)input).SelectAll();
            
            System.Threading.ThreadPool.QueueUserWorkItem(o =>
            {
                System.Threading.Thread.Sleep(100);

                RunOnUiThread(() => {
                    if (input != null)
                    {
                        InputMethodManager keyboard = (InputMethodManager)(this.GetSystemService(Context.InputMethodService));
                        keyboard.ShowSoftInput(input, ShowFlags.Implicit);
                    }
                });


            });
        }

        /// <summary>
        /// To hide soft keyboard.
        /// </summary>
        protected virtual void HideSoftKeyboard()
        {
            // Acts only when some view has focus, because its window token is needed to hide the
            // keyboard. Focus is then cleared from the whole window.
            if (this.CurrentFocus != null)
            {
                var inputMethodManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                inputMethodManager.HideSoftInputFromWindow(this.CurrentFocus.WindowToken, 0);
                this.Window.DecorView.ClearFocus();
            }
        }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Re-creates the static list if it has been set to null, before this instance is
            // recorded.
            if (m_ListActivities == null)
            {
                m_ListActivities = new List<string>();
            }
            // The entry pairs the concrete type name with this instance's hash, so two screens of
            // the same type stay apart. OnDestroy removes the identical string.
            m_ListActivities.Add(string.Format("{0} - {1}", GetType().Name, GetHashCode()));
            DisplayListActivities();
            // Tracks one analytics event per creation, named by TAG, carrying the customer's email
            // (empty when no one is logged in), the client ID and the app name.
            if (TAG != null)
            {

                var trackEvent = TAG;

                Dictionary<string, string> dicParams = new Dictionary<string, string>();
                dicParams.Add("email", Customer.LoggedInCustomer == null ? "" : Customer.LoggedInCustomer.Email);
                dicParams.Add("ClientID", AppDetail.Instance.ClientID.ToString());
                dicParams.Add("AppName", AppDetail.Instance.Name);

                LogUserEvent(trackEvent, dicParams);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            m_ListActivities.Remove(string.Format("{0} - {1}", GetType().Name, GetHashCode()));
        }

        protected void LogNumberOfActivities()
        {
            var s = (ActivityManager)GetSystemService(Context.ActivityService);
            // Reads the first task's activity count, so it expects at least one app task to exist.
            List<ActivityManager.AppTask> allTasks = s.AppTasks.ToList();
            Log.Info(string.Format("*******{0}-{1}", GetType().Name, GetHashCode()), string.Format("Task Count: {0}, Activity Count: {1}", allTasks.Count, allTasks[0].TaskInfo.NumActivities));
        }

        private void DisplayListActivities()
        {
            if (m_ListActivities != null)
            {
                foreach (var strListItem in m_ListActivities)
                {
                    Log.Info("**************", strListItem);
                }
            }
        }

        protected void DismissProgress()
        {
            // Whichever of the page or attachment finishes loading first leaves the loader
            // showing; the second one hides it.
            if (mIsPageLoaded && mIsAttachmentLoaded)
            {
                HideLoader();
            }
        }

        protected virtual void NavigateToRoot()
        {
            Intent intent = VersionProvider.GetHomeIntent(this);

            intent.PutExtra("navigatefrom", GetType().Name);
            // SingleTop together with ClearTop brings an existing home screen forward and removes
            // activities above it instead of stacking a new one. The navigatefrom extra tells the
            // home screen which screen sent the user.
            intent.AddFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
            StartActivity(intent);
            Finish();
            OverridePendingTransition(Resource.Animation.pull_out_from_left, Resource.Animation.push_in_right);

        }

        protected bool IsSpeechRecognizationAvail()
        {
            return SpeechRecognizer.IsRecognitionAvailable(this);

        }

        /// <summary>
        /// Removing selected site Id from Bizoption
        /// </summary>
        protected void RemoveSelectedSiteId()
        {
            // Clears the static parent, child and sub-child selections and turns the toggle off.
            AppConstant.SELECTED_PARENT = null;
            AppConstant.SELECTED_CHILD = null;
            AppConstant.SELECTED_SUB_CHILD = null;
            AppConstant.TOGGLE_SELECTED = false;
        }

        /// <summary>
        /// Fetching App Version
        /// </summary>
        /// <returns>The app version.</returns>
        string GetAppVersion()
        {
            // Returns the package's version name, or an empty string when no package info comes
            // back.
            var packageInfo = PackageManager.GetPackageInfo(PackageName, 0);
            if (packageInfo != null)
            {
                return packageInfo.VersionName;
            }
            return "";
        }

        protected void SetIsHomePageLoaded(bool IS_HOME_PAGE_LOADED)
        {
            // Each Set and Is pair below persists one flag through Utility under its AppConstant
            // key, so the values outlive the activity. The social page flag is stored under
            // IS_SOCIAL_CONNECTED_KEY.
            Utility.SaveBoolInfo(this, AppConstant.IS_HOME_PAGE_LOADED_KEY, IS_HOME_PAGE_LOADED);
        }

        protected bool IsHomePageLoaded()
        {
            return Utility.GetBoolInfo(this, AppConstant.IS_HOME_PAGE_LOADED_KEY);
        }

        public void SetIsSocialPageLoaded(bool IS_SOCIAL_PAGE_LOADED)
        {
            Utility.SaveBoolInfo(this, AppConstant.IS_SOCIAL_CONNECTED_KEY, IS_SOCIAL_PAGE_LOADED);
        }

        public bool IsSocialPageLoaded()
        {
            return Utility.GetBoolInfo(this, AppConstant.IS_SOCIAL_CONNECTED_KEY);
        }
        /// <summary>
        /// GetStarted
        /// </summary>
        /// <param name="IS_GETSTARTED_PAGE_LOADED"></param>
        public void SetGetStartedPageLoaded(bool IS_GETSTARTED_PAGE_LOADED)
        {
            Utility.SaveBoolInfo(this, AppConstant.IS_GETSTARTED_CONNECTED_KEY, IS_GETSTARTED_PAGE_LOADED);
        }

        public bool IsGetStartedPageLoaded()
        {
            return Utility.GetBoolInfo(this, AppConstant.IS_GETSTARTED_CONNECTED_KEY);
        }

        public void SetBiZSelectionPageLoaded(bool IS_BIZ_PAGE_LOADED)
        {
            Utility.SaveBoolInfo(this, AppConstant.IS_BIZ_SELECTION_KEY, IS_BIZ_PAGE_LOADED);
        }

        public bool IsSetBiZSelectionPageLoaded()
        {
            return Utility.GetBoolInfo(this, AppConstant.IS_BIZ_SELECTION_KEY);
        }

        public void SetIstileClicked(bool TILE_CLECKED)
        {
            Utility.SaveBoolInfo(this, AppConstant.IS_TILE_CLECKED_KEY, TILE_CLECKED);
        }

        public bool IstileClicked()
        {
            return Utility.GetBoolInfo(this, AppConstant.IS_TILE_CLECKED_KEY);
        }

        /// <summary>
        /// To Set webview loaded.
        /// </summary>
        /// <param name="WEBVIEW_LOADED"></param>
        public void SetWebviewLoaded(bool WEBVIEW_LOADED)
        {
            Utility.SaveBoolInfo(this, AppConstant.IS_WEBVIEW_LOADED, WEBVIEW_LOADED);
        }

        public bool IsWebviewLoaded()
        {
            return Utility.GetBoolInfo(this, AppConstant.IS_WEBVIEW_LOADED);
        }

        public void SignOut() //In Signout please perform sign out operation.
        {
            // Order matters here. The logout event is logged first because it reads the customer's
            // email, which needs a logged-in customer, before Customer.LogOut runs.
            string trackEvent = "rr_log_out";

            Dictionary<string, string> dicParams = new Dictionary<string, string>();
            dicParams.Add("email", Customer.LoggedInCustomer.Email);
            dicParams.Add("ClientID", AppDetail.Instance.ClientID.ToString());
            dicParams.Add("AppName", AppDetail.Instance.Name);

            LogUserEvent(trackEvent, dicParams);
            //Cache Clear
            SQLiteDB.DeletePartnerDetailTable();
            AppDetail.ResetInstance();
            SetIsHomePageLoaded(false);
            SetIsSocialPageLoaded(false);
            Customer.LogOut();
            Utility.SaveUserInfo(this, string.Empty);
            Utility.SaveUserDetails(this, AppConstant.KEY_DYNAMIC_TILES_COPY, string.Empty);
            Utility.SaveUserDetails(this, AppConstant.ADD_TESTIMONIAL_STATUS, string.Empty);

            string StoredDeviceToken = Utility.GetDeviceToken(Android.App.Application.Context, AppConstant.DEVICETOKEN_KEY);

            // The device token saved on the device is synced again after the customer's data is
            // cleared.
            ZenvoRo.Shared.DeviceInfo.SyncDeviceToken(StoredDeviceToken);

            // FinishAffinity closes this activity and those below it in the task, so the login
            // screen opened next has nothing to go back to.
            FinishAffinity();
            Intent intent = VersionProvider.GetLoginIntent(this);
            StartActivity(intent);
            OverridePendingTransition(Resource.Animation.pull_out_from_left, Resource.Animation.push_in_right);

            Finish();
        }

        /// <summary>
        /// //To select website
        /// </summary>
        public void SelectWebsite()
        {
            Intent mainscreen = new Intent(this, typeof(Bizoption));
            // The result returns to OnActivityResult under the CHANGE_SITE request code.
            this.StartActivityForResult(mainscreen, AppConstant.CHANGE_SITE);
            this.OverridePendingTransition(Resource.Animation.pull_out_from_left, Resource.Animation.push_in_right);
            

        }

        protected void EnableWebViewRemoteInspectOption()
        {
            // Remote WebView debugging exists only from API level 19, so older versions skip the
            // call.
            if ((int)Build.VERSION.SdkInt >= 19)
            {
                WebView.SetWebContentsDebuggingEnabled(true);
            }
        }

        protected LocalizationData Language
        {
            get
            {
                // Uses the customer's selected project localization when every link in the chain
                // is present; otherwise it uses the partner's.
                if(Customer.LoggedInCustomer != null && Customer.LoggedInCustomer.SelectedProject != null &&Customer.LoggedInCustomer.SelectedProject.LanguageProject != null)
                {
                    return Customer.LoggedInCustomer.SelectedProject.LanguageProject;
                }

                return AppDetail.Instance.LanguagePartner;
            }
        }

        public void UpdateSpanableNotes(TextView NotesView, string Notes)
        {
            // Null notes split as empty ones, so they get the "N/A" below.
            string[] lines = Regex.Split(Notes ?? string.Empty, "\n|\r\n|\r\\s*");
            // Lines split on LF, CRLF, or CR plus any whitespace after it. Worked cases: a
            // 200-character note shows its first 150 characters and a bold ...more. A 7-character
            // note holding a, b, c and d on four lines shows a, b and c joined by line breaks,
            // plus ...more. Anything else shows the trimmed text, or N/A when empty.
            if (!string.IsNullOrEmpty(Notes) && Notes.Length > 150)
            {
                NotesView.TextFormatted = Android.Text.Html.FromHtml(Notes.Substring(0, 150) + "<font color=#000000><b>...more</b></font>");
            }
            else if (lines.Count() > 3)
            {
                NotesView.TextFormatted = Android.Text.Html.FromHtml(lines[0] + "<br>" + lines[1] + "<br>" + lines[2] + "<font color=#000000><b>...more</b></font>");
            }
            else
            {
                NotesView.Text = string.IsNullOrEmpty(Notes) ? "N/A" : Notes.Trim();
            }
        }
    }
}
