/*
 * Supplies the app's interface texts and loads a partner's replacements for them. GetLocalization
 * fetches a JSON document from the given URL, takes its "mobile" object and deserializes it with
 * Newtonsoft into a new instance, so every property starts from its initializer and only keys
 * found in that object overwrite it. It then stamps Locale and LocaleURL, which the JSON cannot
 * set. Customer.CheckLoginView stores the result as shared partner language data, and when this
 * returns null it uses a plain new instance instead, which has every default and a null Locale and
 * LocaleURL.
 */
using System;
using System.Threading.Tasks;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// Interface texts, which a partner can override. Each property starts with an English default
    /// and is replaced only by keys present in the partner's "mobile" JSON, so missing keys keep
    /// their defaults.
    /// </summary>
    public class LocalizationData
    {
        /// <summary>
        /// The setters are private. These two are set only by GetLocalization, after
        /// deserialization.
        /// </summary>
        public string Locale { get; private set; }
        /// <summary>
        /// On an instance built with new LocalizationData() rather than by GetLocalization, both
        /// this and Locale stay null.
        /// </summary>
        public string LocaleURL { get; private set; }

        /// <summary>
        /// The property names are the JSON keys in the partner's locale file. Renaming a property
        /// silently drops that partner's override.
        /// </summary>
        public string email { get; set; } = "Email";
        /// <summary>
        /// A key that is present in the partner JSON with a null value sets the property to null
        /// instead of keeping this default.
        /// </summary>
        public string password { get; set; } = "Password";
        public string remember_me { get; set; } = "Remember Me";
        public string log_in { get; set; } = "Log In";

        /// <summary>
        /// The key keeps its mixed casing. Newtonsoft tries an exact match before a
        /// case-insensitive one, so "create_account" in the JSON would still fill it.
        /// </summary>
        public string Create_Account { get; set; } = "Create an account";
        /// <summary>
        /// Texts containing {0} or {1} are format strings. The number of placeholders must match
        /// what the caller passes to string.Format, or an override with extra placeholders will
        /// throw.
        /// </summary>
        public string New_To_Account { get; set; } = "New to {0}?";
        /// <summary>
        /// log_out and sign_out are separate keys, so a partner can override one and leave the
        /// other at its default.
        /// </summary>
        public string log_out { get; set; } = "Log Out";
        public string sign_out { get; set; } = "Sign Out";
        public string forgot_password { get; set; }= "Forgot Password";
        public string getstarted { get; set; }= "Get Started";
        public string try_again { get; set; }= "Try Again";
        public string thanks { get; set; } = "Thanks!";
        public string back { get; set; } = "Back";
        public string done { get; set; } = "Done";
        public string close { get; set; } = "Close";
        public string lets_go { get; set; } = "Let's Go";
        /// <summary>
        /// {0} is filled in by the caller, for example "Welcome Ana!".
        /// </summary>
        public string welcome { get; set; } = "Welcome {0}!";
        public string verify { get; set; } = "Verify";
        public string ok { get; set; }= "OK";
        public string status { get; set; }= "Status";
        public string remove { get; set; }= "Remove";

        public string loading { get; set; } = "Loading...";
        /// <summary>
        /// One placeholder. For example, string.Format(loading_your, "projects") gives "Loading
        /// your projects...".
        /// </summary>
        public string loading_your { get; set; } = "Loading your {0}...";
        public string synchronizion_feeds { get; set; } = "Synchronizion Feeds...";

        public string network_error_tittle { get; set; } = "Network Error!";
        public string network_error_msg { get; set; } = "You do not have an internet connection. Please turn on your wi-fi or data service.";
        /// <summary>
        /// The same default text as enter_email_address_and_password, but each key is overridden on
        /// its own.
        /// </summary>
        public string email_password_error { get; set; }= "Please add your email address and password.";
        public string oops_incorrect_password { get; set; }= "Oops. Looks like you've entered the incorrect password.";
        public string enter_email_to_reset { get; set; }= "Enter your email address if you'd like to reset it.";

        public string not_connected { get; set; } = "Not Connected";
        public string we_will_be_touch_soon { get; set; } = "Request sent! We'll be in touch soon.";
        public string enter_email_address { get; set; } = "Please enter your email address";
        public string enter_email_address_and_password { get; set; } = "Please add your email address and password.";
        /// <summary>
        /// One placeholder, which the caller fills in when the text is shown.
        /// </summary>
        public string enter_email_address_you_provided { get; set; } = "Please enter the email address you provided when joining {0}";
        public string check_email_and_password { get; set; } = "Please check your email address and password";
        public string invalid_login_link { get; set; } = "Invalid Login Link";
        public string send_login_link { get; set; } = "Send Login Link";

        public string please_enter_a_valid_email_address { get; set; } = "Please enter a valid email address";
        /// <summary>
        /// One placeholder, which the caller fills in when the text is shown.
        /// </summary>
        public string reset_please_check_your_email_address_you_must_have_account { get; set; } = "Please check your email address. You must have a {0} account to sign in.";
        public string cancel { get; set; } = "Cancel";
        public string send_reset_link { get; set; } = "Send Reset Link";

        public string email_not_found { get; set; } = "This email is not linked to an account";
        public string something_went_wrong { get; set; } = "Something went wrong";
        /// <summary>
        /// Has no placeholders, so it can be shown as it stands.
        /// </summary>
        public string invalid_login_link_message { get; set; } = "The Login link, that you have used seems to be Expired/Invalid. Kindly initiate a new login link.";
        /// <summary>
        /// {0} and {1} are filled in by the caller, typically a phone number and an email address.
        /// </summary>
        public string before_use_tool_call_us_at { get; set; } = "Before you can use your tools, you'll need to connect your accounts. If you need help, call us at {0} or email {1}";
        /// <summary>
        /// One placeholder, which the caller fills in when the text is shown.
        /// </summary>
        public string getstarted_welcome_title { get; set; } = "Welcome to the {0} app!";
        public string getstarted_msg { get; set; } = "All the tools you need to get ahead online – in the palm of your hand.";

        /// <summary>
        /// {0} is filled in by the caller. The same holds for we_send_login_link_to below.
        /// </summary>
        public string sent_reset_link_to_mail { get; set; } = "We've sent a reset link to {0}.";
        public string we_send_login_link_to { get; set; } = "We sent a login link to {0}";
        public string select_your_business { get; set; } = "Select Your Business";
        /// <summary>
        /// The three fixed status texts use " : ", while subscription_status below uses ": ".
        /// Formatting subscription_status with "Active" gives "Subscription status: Active", which
        /// differs by one space from subscription_status_active.
        /// </summary>
        public string subscription_status_active { get; set; } = "Subscription status : Active";
        public string subscription_status_canceled { get; set; } = "Subscription status : Canceled";
        public string subscription_status_trial_expired { get; set; } = "Subscription status : Trial Expired";
        public string subscription_status { get; set; } = "Subscription status: {0}";

        public string connect_your_account { get; set; } = "Connect Your Accounts";
        public string connect { get; set; } = "Connect";
        public string reconnect { get; set; } = "Reconnect";
        public string disconnect { get; set; } = "Disconnect";
        /// <summary>
        /// The service names are plain display texts too, so a partner file can rename or translate
        /// them.
        /// </summary>
        public string facebook { get; set; } = "Facebook";
        public string instagram { get; set; } = "Instagram";
        public string twitter { get; set; } = "Twitter";
        public string linkedin { get; set; } = "LinkedIn";
        public string yelp { get; set; } = "Yelp";
        public string tumblr { get; set; } = "Tumblr";
        public string foursquare { get; set; } = "Foursquare";
        public string google_reviews { get; set; } = "Google Reviews";
        public string connect_to_facebook { get; set; } = "Connect To Facebook";
        public string select_your_brand_page { get; set; } = "Select your brand page.";
        public string connect_to_google_my_business { get; set; } = "Connect To Google My Business";
        public string select_location { get; set; } = "Select a location.";
        public string connect_to_tumbler { get; set; } = "Connect To Tumblr";
        public string pick_the_blog { get; set; } = "Pick the blog you want to post";
        public string remove_account { get; set; } = "Remove Account?";
        public string remove_account_alert_msg { get; set; } = "Removing this account will delete its analytics and any future posts.";
        public string connect_your_social_account { get; set; } = "Connect your social accounts";

        public string enter_your_business_page_url { get; set; } = "Enter your business page's URL.";
        public string manage_projects { get; set; } = "Manage Projects";
        public string need_help { get; set; } = "Need Help?";
        public string faq { get; set; } = "FAQs";
        public string privacy_policy { get; set; } = "Privacy Policy";
        public string terms { get; set; } = "Terms & Conditions";
        public string are_you_sure_want_to_logout { get; set; } = "Are you sure you want to log out?";
        public string app_version { get; set; } = "App Version";

        public string notification { get; set; } = "Notifications";
        public string notifications_center { get; set; } = "Notifications Center";

        /// <summary>
        /// Two placeholders, {0} and then {1}. Passing a phone number and an email address gives
        /// "…call " + phone + " or email " + email.
        /// </summary>
        public string no_tile_message { get; set; } = "This tool isn't included in your subscription yet. To add it, call {0} or email {1}";
        /// <summary>
        /// Has no placeholders. It contains a typographic apostrophe, not an ASCII one.
        /// </summary>
        public string admin_not_given_access_message { get; set; } = "Your admin hasn’t given you access to the features in this app. Contact your admin to request access.";

        /// <summary>
        /// These are display titles for the app's tools, and each can be overridden on its own.
        /// </summary>
        public string fivestar_reviews { get; set; } = "Get 5 Star Reviews";
        public string social_connect { get; set; } = "Connect Social Accounts";
        public string reputation { get; set; } = "Reputation Manager";
        public string competition { get; set; } = "Competition Tracker";
        public string social_calendar { get; set; } = "Social Calendar";
        public string listing_360 { get; set; } = "Local SEO Listings";
        public string email_addon { get; set; } = "My Email";
        public string conversations { get; set; } = "Conversations";

        public string your_mobile_digital_ecosystem { get; set; } = "Your Mobile Digital Ecosystem";
        public string add_to_subscription { get; set; } = "Add to Subscription";
        /// <summary>
        /// The same two-placeholder order as no_tile_message, so callers can pass the same
        /// arguments to both.
        /// </summary>
        public string this_tool_not_subscription { get; set; } = "To add this to your subscription, call {0} or email {1}";
        /// <summary>
        /// Takes two arguments, {0} and {1}, in that order.
        /// </summary>
        public string must_be_active_subscriber { get; set; } = "You must be an active subscriber to use the {0} app. Log in to the {1} portal on a desktop or laptop computer to sign up.";

        /// <summary>
        /// Returns null when there is no URL, no response or a status other than OK, and callers
        /// fall back to the defaults.
        /// A body without a "mobile" object throws here, because nothing in this method catches it.
        /// </summary>
        public static async Task<LocalizationData> GetLocalization(string localeCode, string localeURL)
        {
            // Starts as null, so every path that does not reach deserialization returns null.
            LocalizationData localizeData = null;
            // A null or empty URL skips the request entirely, so no network call is made and null
            // is returned.
            if (!string.IsNullOrEmpty(localeURL))
            {
                // A GET with a null body and an empty auth header, because the locale file is
                // fetched from its URL without the partner API key.
                var apiResponse = await HttpUtility.MakeRequest(localeURL, HttpUtility.eRequestMethod.eGet, null, "", "application/json");


                // The null check on the response comes first, so a missing response returns null
                // instead of throwing on the index.
                if (apiResponse != null && apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    /*Parsing Mobile Cs Json*/
                    Newtonsoft.Json.Linq.JObject parsedJObject = Newtonsoft.Json.Linq.JObject.Parse(apiResponse[(int)MOUtility.eResult.eData]);

                    // If "mobile" is absent, the indexer yields null and the ToString on the next
                    // line throws. If "mobile" is present but not an object, this cast throws.
                    var mobileJson = (Newtonsoft.Json.Linq.JObject)parsedJObject["mobile"];
                    // Round-trips the object through text, which gives a separate JObject with the
                    // same content.
                    Newtonsoft.Json.Linq.JObject mobileJSon = Newtonsoft.Json.Linq.JObject.Parse(mobileJson.ToString());

                    // Keys that match no property are ignored. Properties whose keys are absent
                    // keep their initializers.
                    localizeData = Newtonsoft.Json.JsonConvert.DeserializeObject<LocalizationData>(mobileJSon.ToString());
                    // Set after deserialization, because the private setters are not filled from
                    // the JSON.
                    localizeData.Locale = localeCode;
                    // Stored so the caller can tell which file the overriding texts came from.
                    localizeData.LocaleURL = localeURL;
                }

            }
            // Null here means the built-in defaults should be used, and the caller supplies them.
            return localizeData;
        }

    }
}
