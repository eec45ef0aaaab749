/*
 * Supplies the app's display text and page keys from one static class. Support messages such as
 * NO_TILE_MESSAGE, SocialConnectText and TilePopupSupportEmail are rebuilt on each read from EMAIL
 * and PHONE. Those two come from Customer.LoggedInCustomer's selected project, and AppName is
 * fetched through SQLiteDB on each read. The remaining members are public static fields set once
 * when the class initialises. Several of them splice in AppDetail.Instance.Name at that moment,
 * and SUPPORTEMAIL and SUPPORTPHONE copy EMAIL and PHONE then. None of these fields is readonly,
 * so an assignment anywhere changes the text for every later reader.
 */
namespace ZenvoRo.Shared
{
    public static class StringConstant
    {
        public static string NO_TILE_MESSAGE
        {
            get
            {
                // Reads PHONE and EMAIL each time, so the text reflects the currently selected
                // project.
                return "This tool isn't included in your \nsubscription yet. \nTo add it,\n call " + PHONE + "\n\n or \n\n email " + EMAIL;
            }
        }

        /// <summary>
        /// Calls SQLiteDB.GetAppName on every access; nothing here caches the result, so repeated
        /// reads repeat the lookup.
        /// </summary>
        public static string AppName
        {
            get
            {
                return SQLiteDB.GetAppName();
            }
        }
        /// <summary>
        /// Before login EMAIL and PHONE are empty strings, so the text reads "call us at  or email
        /// " with both gaps left blank.
        /// </summary>
        public static string SocialConnectText
        {
            get
            {
                return "Before you can use your tools, you'll need to connect your accounts. If you need help, call us at " + PHONE + " or email " + EMAIL;
            }
        }

        /// <summary>
        /// Behaves like SocialConnectText when no customer is logged in. The space before "call"
        /// follows the line break, so the second line starts with one space.
        /// </summary>
        public static string TilePopupSupportEmail
        {
            get
            {
                return "To add this to your subscription, \n"
                    + " call " + PHONE + " or email " + EMAIL;
            }
        }

        public static string EMAIL
        {
            get {
                if (Customer.LoggedInCustomer != null)
                {
                    // Assumes SelectedProject and Status are set whenever a customer is logged in.
                    return Customer.LoggedInCustomer.SelectedProject.Status.SupportEmail;
                }
                 
                // Before login callers get an empty string rather than null, so comparisons and
                // string methods on the result need no null check.
                return "";

            }
        }
        public static string PHONE
        {
            get
            {
                if (Customer.LoggedInCustomer != null)
                {
                    return Customer.LoggedInCustomer.SelectedProject.Status.Phone;
                }

                return "";

            }
        }

        /// <summary>
        /// Unlike EMAIL and PHONE, this throws when no customer is logged in.
        /// </summary>
        public static string PRIVACYPOLICY
        {
            get
            {
                return Customer.LoggedInCustomer.SelectedProject.Status.PrivacyPolicy ?? "";
            }
        }


        /// <summary>
        /// Same rule as PRIVACYPOLICY: a null TermsUrl becomes "", but a missing logged-in customer
        /// throws NullReferenceException.
        /// </summary>
        public static string TERMSURL
        {
            get
            {
                return Customer.LoggedInCustomer.SelectedProject.Status.TermsUrl ?? "";
            }
        }

        /// <summary>
        /// Starts false; as a mutable static, whatever value is last assigned applies across the
        /// whole app.
        /// </summary>
        public static bool INOUTANIMATION = false;

        public static string GOOGLEREVIEW = "Google Reviews";

        public static string GOOGLEALERT = "Google Alerts";

        public static string FACEBOOK = "Facebook";

        public static string TWITTER = "Twitter";

        public static string LINKEDIN = "LinkedIn";

        public static string YELP = "Yelp";

        public static string FOURSQAURE = "Foursqaure";

        public static string TUMBLR = "Tumblr";

        /// <summary>
        /// This field shares its name with the Instagram class in the same namespace. Inside
        /// StringConstant the simple name Instagram binds to this string, so reaching the class
        /// from here needs the qualified name ZenvoRo.Shared.Instagram.
        /// </summary>
        public static string Instagram = "Instagram";

        public static string SUB_HEADER_YELP_AND_FOURSQAURE = "Enter your business page's URL.";

        public static string YELP_PLACEHOLDER = "Ex: www.yelp.com/biz/yourbusiness";

        public static string FOURSQAURE_PLACEHOLDER = "Ex: https://foursquare.com/v/12ab4";

        // Facebook Page
        public static string FACEBOOK_PAGE_HEADING = "Connect To Facebook";

        public static string FACEBOOK_PAGE_SUB_HEADING = "Select your brand Page.";

        // Google Review Page
        public static string GOOGLREVIEW_PAGE__HEADING = "Connect To Google My Business";

        public static string GOOGLREVIEW_PAGE_SUB_HEADING = "Select a location";

        // Google Alert Page
        public static string GOOGLE_ALERT_PAGE__HEADING = "Google Alerts";

        public static string GOOGLE_ALERT_PAGE_SUB_HEADING = "Before entering your credentials, complete the following steps:";

        // Thumblr Page
        public static string THUMBLR_PAGE_HEADING = "Connect To Tumblr";

        public static string THUMBLR_PAGE__SUB_HEADING = "Pick the blog you want to post";

        // Yelp Url
        public static string YELP_URL_ALERT = "Not valid yelp url";

        // Foursquare Url
        public static string FOURSQUARE_URL_ALERT = "Not valid foursquare url";

        public static string EMAIL_NOT_FOUND = "This email is not linked to an account.";

        /// <summary>
        /// Page identifiers such as this one are kept apart from visible text; renaming one changes
        /// the key it is matched by.
        /// </summary>
        public static string LoginPage = "rr_login";

        public static string ForgotPassword = "rr_forgotpassword";

        public static string TermsCondition = "rr_Terms_condition";

        public static string PrivacyPolicy = "rr_Privacy_Policy";

        public static string Testimonial = "rr_Testimonial_Collector";

        public static string Competition = "rr_competition tracker";

        public static string Reputation = "rr_reputation manager";

        public static string GetStarted = "rr_GetStarted";

        public static string Home = "rr_Home";

        public static string Faq = "rr_FAQ";

        public static string Setting = "rr_setting";

        public static string Listing = "rr_listing360";

        public static string EmailSuccess = "rr_emailsuccess";

        public static string SocialCalendar = "rr_socialcalendar";

        public static string BussinessSelection = "rr_BussinessSelection";

        public static string PROCESSING_TEXT = "Loading...";


        //introduction item
        public static string INTRO_HEADING = "Welcome to the "+AppDetail.Instance.Name+" app!";

        public static string INTRO_SUBHEADING = "All the tools you need to get ahead online – in the palm of your hand.";


        //Intro List Collections
        public static string INTRO_LISTSUBHEADER1 = "Review Collection and Syndication";
        public static string INTRO_LISTSUBHEADER2 = "Social Publishing";
        public static string INTRO_LISTSUBHEADER3 = "Reputation Management Social";
        public static string INTRO_LISTSUBHEADER4 = "Competition Tracking";

        public static string OTP_TEXT = "We noticed a login attempt to your account that seemed suspicious. We'll send you a security code to verify your identity";

        public static string VERIFY_OTP_TEXT = "We have send verify code by SMS.\n \n We sent you a verification code. Add it here to verify your account";



        //In login page
        public static string RESET_PLEASE_CHECK_YOUR_EMAIL_ADDRESS_YOU_MUST_HAVE_ACCOUNT = "Please check your email address. You must have a " + AppDetail.Instance.Name + " account to sign in.";

        /// <summary>
        /// Like the other messages that use AppDetail.Instance.Name, this string is fixed when the
        /// class initialises, and a later change to the name is not picked up. AppName differs
        /// because it re-reads on every access. If AppDetail.Instance were null at that point,
        /// initialisation would throw and every StringConstant member would become unusable.
        /// </summary>
        public static string RESET_RESET_PASSOWRD_ERROR_LABEL1 = "Please enter the email address you provided when joining "+AppDetail.Instance.Name+".";

        public static string COMP_SUBHEADERMESSAGE = "Connect your social accounts to continue.\nLog in to the "+AppDetail.Instance.Name+" portal on a desktop or laptop computer to configure.";

        public static string SUCB_MESSAGE = "You must be an active subscriber to use the "+ AppDetail.Instance.Name+" app. Log in to the "+AppDetail.Instance.Name+" portal on a desktop or laptop computer to sign up.";


        /// <summary>
        /// A fixed address, not derived from AppDetail.Instance.Domain the way the MOApiUrls
        /// addresses are.
        /// </summary>
        public static string FAQURL = "http://create.vendor-portal.example/316039/faq-m-7";

        public static string NeedHelp = "";

        public static string Invalid_Login_Link = "Invalid Login Link";

        public static string Invalid_Login_Link_Message = "The Login link, that you have used seems to be Expired/Invalid. Kindly initiate a new login link.";

        public static string SIGNOUT_ALERT = "Already Logged In";

        public static string SIGNOUT_ALERT_MESSAGE = "You're already logged in. Do you want to log out of the current account?";

        public static string SIGINOUT_CONTINUE = "Cancel";

        public static string SIGINOUT_SIGNOUT = "Log Out";

        public static string LOCKED_POPUP_MSG = "Request sent! We'll be in touch soon.";


        /// <summary>
        /// Copied at class initialisation, usually before login, so this may stay empty; read EMAIL
        /// or PHONE for current values.
        /// </summary>
        public static string SUPPORTEMAIL = EMAIL;
        /// <summary>
        /// Static initialisers run in source order, so this copy reads PHONE right after
        /// SUPPORTEMAIL reads EMAIL, and both hold values from that same moment.
        /// </summary>
        public static string SUPPORTPHONE = PHONE;
    }
}
