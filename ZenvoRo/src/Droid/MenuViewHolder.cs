/*
 * Wires the rows of the side menu and fills them from the logged-in customer.
 * InitializeNotAccepted finds the views, gives the icon and label of each row one shared tap
 * handler, applies the localized labels and shows or hides Help. BindNotAccepted then styles the
 * labels in the app color, shows Manage Projects only for several projects, stores the activity
 * and drawer, and fills the welcome and business lines. Row taps start their screens through the
 * stored activity with one fixed transition. Sign-out toggles the drawer before asking for
 * confirmation.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Views.Animations;
using Android.Widget;
using Newtonsoft.Json;
using ZenvoRo.Shared;
using Java.Lang;
using Java.Net;
using Android.Net;
using Android.Support.V7.Widget;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Graphics.Drawables;
using Android.Support.V7.App;

namespace ZenvoRo.Droid
{
    /// <summary>
    /// Builds the side-menu rows. InitializeNotAccepted must run before BindNotAccepted, because
    /// Bind uses the views that Initialize finds.
    /// </summary>
    public class MenuViewHolder : MOActivity
    {

        /// <summary>
        /// Assigned only in BindNotAccepted. Every row handler starts its screen through this
        /// activity rather than through this object.
        /// </summary>
        Activity context;
        /// <summary>
        /// Also assigned in BindNotAccepted; only the sign-out handler uses it.
        /// </summary>
        Sidemenu mDrawerLayout;

        TextView WelconeName;
        TextView manageProjecttext;
        TextView helpText;
        TextView notificationText;
        TextView Faqtext;
        TextView Privacytext;
        TextView Termstext;
        TextView Signouttext;
        /// <summary>
        /// manageLine and helpLine are dividers that are shown and hidden together with their rows.
        /// </summary>
        TextView manageLine;
        TextView helpLine;
        TextView Bizname;
        TextView Bizlocation;
        TextView Bizwebsite;

        RelativeLayout manageProjectLayout;
        RelativeLayout helpLayout;

        /// <summary>
        /// Subscribes the handlers again on each call, so a second call on the same view doubles
        /// every tap.
        /// </summary>
        public void InitializeNotAccepted(View view)
        {
            WelconeName = view.FindViewById<TextView>(Resource.Id.menu_welcome);
            cardview = view.FindViewById<CardView>(Resource.Id.cardView1);
            manageProjectLayout = view.FindViewById<RelativeLayout>(Resource.Id.manageProjectLayout);
            manageLine = view.FindViewById<TextView>(Resource.Id.manageline);
            helpLayout = view.FindViewById<RelativeLayout>(Resource.Id.helpLayout);
            helpLine = view.FindViewById<TextView>(Resource.Id.helpline);
            manageProjecttext = view.FindViewById<TextView>(Resource.Id.manageProject_text);
            ImageView manageProjectIcon = view.FindViewById<ImageView>(Resource.Id.manageProject_icon);
            // Label and icon share one handler, so either of them opens the same screen.
            manageProjecttext.Click += PressManageProjectButton;
            manageProjectIcon.Click += PressManageProjectButton;

            Bizname = view.FindViewById<TextView>(Resource.Id.menu_bizname);
            Bizlocation = view.FindViewById<TextView>(Resource.Id.menu_location);
            Bizwebsite = view.FindViewById<TextView>(Resource.Id.menu_website);

            Faqtext = view.FindViewById<TextView>(Resource.Id.faq_text);
            ImageView faqIcon = view.FindViewById<ImageView>(Resource.Id.faq_icon);
            Faqtext.Click += PressFaqButton;
            faqIcon.Click += PressFaqButton;

            Privacytext = view.FindViewById<TextView>(Resource.Id.privacy_text);
            ImageView privacyIcon = view.FindViewById<ImageView>(Resource.Id.privacy_icon);
            Privacytext.Click += PressPrivacyButton;
            privacyIcon.Click += PressPrivacyButton;

            Termstext = view.FindViewById<TextView>(Resource.Id.terms_text);
            ImageView termsIcon = view.FindViewById<ImageView>(Resource.Id.terms_icon);
            Termstext.Click += PressTermsButton;
            termsIcon.Click += PressTermsButton;
            Signouttext = view.FindViewById<TextView>(Resource.Id.signout_text);
            ImageView signoutIcon = view.FindViewById<ImageView>(Resource.Id.signout_icon);
            Signouttext.Click += PressSignoutButton;
            signoutIcon.Click += PressSignoutButton;

            helpText = view.FindViewById<TextView>(Resource.Id.help_text);
            ImageView helpIcon = view.FindViewById<ImageView>(Resource.Id.help_icon);
            helpText.Click += PressHelpButton;
            helpIcon.Click += PressHelpButton;

            notificationText = view.FindViewById<TextView>(Resource.Id.notification_text);
            ImageView notificationIcon = view.FindViewById<ImageView>(Resource.Id.notification_icon);
            notificationText.Click += PressNotificationButton;
            notificationIcon.Click += PressNotificationButton;
            prof_icon = view.FindViewById<ImageView>(Resource.Id.profile_icon);
            // Made visible on every initialize, so a card that an earlier bind hid stays visible
            // until BindNotAccepted runs again.
            cardview.Visibility = ViewStates.Visible;
            // Runs after all the labels are found, because UpdateLanguage writes to them.
            UpdateLanguage();

            // The Help row and its divider show only when a help target is configured in
            // StringConstant.NeedHelp.
            if (!string.IsNullOrEmpty(StringConstant.NeedHelp))
            {
                helpLayout.Visibility = ViewStates.Visible;
                helpLine.Visibility = ViewStates.Visible;
            }
            else
            {
                helpLayout.Visibility = ViewStates.Gone;
                helpLine.Visibility = ViewStates.Gone;
            }
        }


        /// <summary>
        /// Replaces the layout defaults only with non-empty localized strings, so a missing
        /// translation keeps the built-in text.
        /// </summary>
        private void UpdateLanguage()
        {
            // Each label is checked on its own, so a partial translation mixes translated and
            // built-in labels.
            if (!string.IsNullOrEmpty(Language.manage_projects))
            {
                manageProjecttext.Text = Language.manage_projects;
            }
            // The Help label also depends on NeedHelp, in step with the Help row being hidden
            // without it.
            if (!string.IsNullOrEmpty(Language.need_help) && !string.IsNullOrEmpty(StringConstant.NeedHelp))
            {
                helpText.Text = Language.need_help;
            }
            if (!string.IsNullOrEmpty(Language.faq))
            {
                Faqtext.Text = Language.faq;
            }
            if (!string.IsNullOrEmpty(Language.privacy_policy))
            {
                Privacytext.Text = Language.privacy_policy;
            }
            if (!string.IsNullOrEmpty(Language.notification))
            {
                notificationText.Text = Language.notification;
            }
            if (!string.IsNullOrEmpty(Language.terms))
            {
                // Strips "amp;" that is left over from an HTML-encoded ampersand in the terms
                // label, so "&amp;" is shown as "&".
                Termstext.Text = Language.terms.Replace("amp;", string.Empty);
            }
            if (!string.IsNullOrEmpty(Language.log_out))
            {
                Signouttext.Text = Language.log_out;
            }

        }

        /// <summary>
        /// Must run with a logged-in customer. LoggedInCustomer and its projects are read before
        /// the try block, so a null there throws to the caller.
        /// </summary>
        public void BindNotAccepted(Activity myContext, Sidemenu drawerLayout)
        {
            // Every label gets the same bold face, with AppFont.GetText called once for each
            // label.
            WelconeName.SetTypeface(AppFont.GetText(myContext), Android.Graphics.TypefaceStyle.Bold);

            manageProjecttext.SetTypeface(AppFont.GetText(myContext), Android.Graphics.TypefaceStyle.Bold);
            helpText.SetTypeface(AppFont.GetText(myContext), Android.Graphics.TypefaceStyle.Bold);
            notificationText.SetTypeface(AppFont.GetText(myContext), Android.Graphics.TypefaceStyle.Bold);
            Faqtext.SetTypeface(AppFont.GetText(myContext), Android.Graphics.TypefaceStyle.Bold);
            Privacytext.SetTypeface(AppFont.GetText(myContext), Android.Graphics.TypefaceStyle.Bold);
            Termstext.SetTypeface(AppFont.GetText(myContext), Android.Graphics.TypefaceStyle.Bold);
            Signouttext.SetTypeface(AppFont.GetText(myContext), Android.Graphics.TypefaceStyle.Bold);

            // makeSelector is called once for each label, always with the app's first color.
            manageProjecttext.SetBackgroundDrawable(makeSelector(AppDetail.Instance.HexColor1));
            Faqtext.SetBackgroundDrawable(makeSelector(AppDetail.Instance.HexColor1));
            Privacytext.SetBackgroundDrawable(makeSelector(AppDetail.Instance.HexColor1));
            Termstext.SetBackgroundDrawable(makeSelector(AppDetail.Instance.HexColor1));
            Signouttext.SetBackgroundDrawable(makeSelector(AppDetail.Instance.HexColor1));
            helpText.SetBackgroundDrawable(makeSelector(AppDetail.Instance.HexColor1));
            notificationText.SetBackgroundDrawable(makeSelector(AppDetail.Instance.HexColor1));

            // Manage Projects is offered only when the account has two or more projects, because
            // there is nothing to switch to with one.
            if (Customer.LoggedInCustomer.projects.Count > 1)
            {
                manageProjectLayout.Visibility = ViewStates.Visible;
                manageLine.Visibility = ViewStates.Visible;
            }
            else {
                manageProjectLayout.Visibility = ViewStates.Gone;
                manageLine.Visibility = ViewStates.Gone;
            }

            // An exception inside this block is caught and dropped, so later steps, such as hiding
            // the card, are skipped for that call.
            try
            {
                // Stored before any text is written, so the tap handlers have the activity and the
                // drawer even if filling the texts fails.
                this.mDrawerLayout = drawerLayout;
                context = myContext;
                // Without a name a fixed greeting is shown. With a name, Language.welcome is used
                // as a format string with the name as argument {0}.
                if (string.IsNullOrEmpty(Customer.LoggedInCustomer.Name))
                {
                    // The business name, location and website are filled the same way in both
                    // branches.
                    WelconeName.Text = string.Format("Welcome!");
                    Bizname.Text = Customer.LoggedInCustomer.SelectedProject.GetProjectName();
                    Bizlocation.Text = Customer.LoggedInCustomer.SelectedProject.GetLocation();
                    Bizwebsite.Text = Customer.LoggedInCustomer.SelectedProject.Domain;
                }
                else
                {
                    WelconeName.Text = string.Format(Language.welcome, Customer.LoggedInCustomer.Name);
                    Bizname.Text = Customer.LoggedInCustomer.SelectedProject.GetProjectName();
                    Bizlocation.Text = Customer.LoggedInCustomer.SelectedProject.GetLocation();
                    Bizwebsite.Text = Customer.LoggedInCustomer.SelectedProject.Domain;

                }
                // Each call to Bind adds another handler, so binding twice opens the browser
                // twice.
                prof_icon.Click += (object o, EventArgs e) =>
                  {
                      // Domain is read again at tap time, so a project selected after binding is
                      // the one opened.
                      if (!string.IsNullOrEmpty(Customer.LoggedInCustomer.SelectedProject.Domain))
                      {
                          var url = Customer.LoggedInCustomer.SelectedProject.Domain;
                          // A domain shorter than three characters throws here inside the click
                          // handler, which the try block does not cover.
                          var firstthree = url.Substring(0, 3);
                          if (firstthree.Equals("www"))
                          {

                              Android.Net.Uri uriUrl = Android.Net.Uri.Parse("http://" + Customer.LoggedInCustomer.SelectedProject.Domain);
                              Intent launchBrowser = new Intent(Intent.ActionView, uriUrl);
                              myContext.StartActivity(launchBrowser);
                          }
                          else {
                              // A bare host gets a scheme, so that the browser takes it.
                              Android.Net.Uri uriUrl = Android.Net.Uri.Parse(url.Contains("://") ? url : "http://" + url);
                              Intent launchBrowser = new Intent(Intent.ActionView, uriUrl);
                              myContext.StartActivity(launchBrowser);
                          }

                      }
                  };
                // The business card is hidden only when both location and website are empty.
                if (string.IsNullOrEmpty(Bizlocation.Text) && (string.IsNullOrEmpty(Bizwebsite.Text)))
                {
                    // Runs after the texts are written, so it tests the values just set rather
                    // than the layout defaults.
                    cardview.Visibility = ViewStates.Gone;
                }
            }
            catch
            {
            }
        }


        void PressButton(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Like the other row handlers, it uses the activity stored by BindNotAccepted.
        /// </summary>
        void PressManageProjectButton(object sender, EventArgs e)
        {
            LauncherActivity(new Intent(context, typeof(Bizoption)));
        }
        void PressHelpButton(object sender, EventArgs e)
        {
            LauncherActivity(new Intent(context, typeof(Help)));
        }
        void PressFaqButton(object sender, EventArgs e)
        {
            LauncherActivity(new Intent(context, typeof(Faq)));
        }
        void PressPrivacyButton(object sender, EventArgs e)
        {
            LauncherActivity(new Intent(context, typeof(Privacypolicy)));
        }

        void PressTermsButton(object sender, EventArgs e)
        {
            LauncherActivity(new Intent(context, typeof(Termsandconditions)));
                              
        }
        void PressNotificationButton(object sender, EventArgs e)
        {
            // The web view reads its target from a static field, so the field is set before the
            // activity starts.
            NavTabWebviewActivity.navType = eSubscriptionPlanType.eNotificationsCenter;
            // Started directly instead of through LauncherActivity, but with the same transition.
            Intent myIntent = new Intent(context, typeof(NavTabWebviewActivity));
            context.StartActivity(myIntent);
            context.OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.activityCloseRotate);
        }
        /// <summary>
        /// Starts the intent from the stored activity and then sets the shared open and close
        /// animations; the transition call comes right after StartActivity, which is where Android
        /// expects it.
        /// </summary>
        public void LauncherActivity(Intent intent)
        {
            context.StartActivity(intent);
            context.OverridePendingTransition(Resource.Animation.activityOpenTranslate, Resource.Animation.activityCloseRotate);
        }

        void PressSignoutButton(object sender, EventArgs args)
        {
            View view2 = sender as View;
            // Toggles the drawer before the confirm dialog, so the drawer closes whether or not
            // the user confirms sign-out.
            mDrawerLayout.AnimatedOpened = !mDrawerLayout.AnimatedOpened;
            ((MOActivity)context).AlertpopupWithOption(Language.log_out, Language.are_you_sure_want_to_logout, Language.cancel, (s, e) =>
            {
                ((MOActivity)context).SignOut();
           }, null);
        }

        /// <summary>
        /// Found in InitializeNotAccepted; BindNotAccepted attaches the handler that opens the
        /// project's website.
        /// </summary>
        private ImageView prof_icon;
        /// <summary>
        /// The business card: InitializeNotAccepted makes it visible, and BindNotAccepted hides it
        /// when both location and website are empty.
        /// </summary>
        private CardView cardview;
    }
}
