/*
 * Holds app-wide values: a list layout enum, integer codes, key strings and user-facing messages,
 * plus static fields used as shared mutable state. Two small Android helpers sit alongside them.
 * CountDown relays CountDownTimer callbacks to an ICountDown listener, and
 * URLOverrideWebViewClient loads every requested URL in the WebView that asked for it.
 */
using Android.OS;
using Android.Views;
using Android.Webkit;

namespace ZenvoRo.Droid.Utilities
{
    public class AppConstant
    {
        public enum ListType
        {
            ListView = 1,
            CardView = 2
        }

        /// <summary>
        /// These codes run from 100 to 102; the STATUS_* constants below are a separate numbering
        /// from 1 to 3.
        /// </summary>
        public const int NEED_INFO = 100;
        public const int PROGRESS = 101;
        public const int COMPLETED = 102;

        /// <summary>
        /// IMAGE_INTENT and IMAGE_UPDATE share the values 101 and 102 with PROGRESS and COMPLETED,
        /// so a bare int cannot show which group it came from.
        /// </summary>
        public const int IMAGE_INTENT = 101;
        public const int IMAGE_UPDATE = 102;
        public const int CHANGE_SITE = 105;
        public const int REVISION_FILTER = 107;
        public const int REVISION_EDIT = 3;

        /// <summary>
        /// WebImage, site_pageId and Name are static and not const, so any code can overwrite them
        /// for the whole process; they stay null until assigned.
        /// </summary>
        public static string WebImage;
        public const int STATUS_NEED_INFO = 1;
        public const int STATUS_PROGRESS = 2;
        public const int STATUS_COMPLETED = 3;
        public static string site_pageId;
        public static string Name;
        public const string KEY_DYNAMIC_TILES_COPY = "KEY_DYNAMIC_TILES_COPY";
        public const string ADD_TESTIMONIAL_STATUS = "addreceiptent";
        public const string SOCIAL_LISTCOUNT = "listcount";
        public const string LOGINTYPE = "loginType";
        public const string DEVICETOKEN_KEY = "DEVICE_TOKEN";
        /// <summary>
        /// Same text as PLEASE_CHECK_YOUR_EMAIL_ADDRESS_AND_PASSWORD below.
        /// </summary>
        public const string CHECK_EMAIL_PASSWORD = "Please check your email address and password.";
        public const string Invalid_login_link_message = "The Login link, that you have used seems to be Expired/Invalid. Kindly initiate a new login link.";
        /// <summary>
        /// TRYAGAIN and TRY_AGAIN differ only by the trailing exclamation mark.
        /// </summary>
        public const string TRYAGAIN = "Try Again!";
        public const string TRY_AGAIN = "Try Again";

        #region New constant        
        public const string PLEASE_ADD_YOUR_EMAIL_ADDRESS = "Please add your email address.";
        public const string PLEASE_ADD_YOUR_EMAIL_ADDRESS_AND_PASSWORD = "Please add your email address and password.";
        public const string PLEASE_CHECK_YOUR_EMAIL_ADDRESS_AND_PASSWORD = "Please check your email address and password.";
        public const string PLEASE_CHECK_YOUR_EMAIL_ADDRESS = "Please check your email address.";
        public const string WELOCME = "Welcome!";
        public const string PLEASE_ENTER_A_VALID_EMAIL_ADDRESS_AND_PASSOWRD = "Please enter a valid email address and password.";
        public const string PLEASE_ENTER_A_VALID_EMAIL_ADDRESS = "Please enter a valid email address.";
        public const string PLEASE_ENTER_YOUR_EMAIL_ADDRESS = "Please enter your email address.";
        public const string PLEASE_ENTER_YOUR_PASSOWORD = "Please enter your passoword.";
        public const string PLEASE_ENTER_URL = "Please enter url.";
        public const string PLEASE_ENTER_VALID_URL = "Please enter valid url.";
        public const string REPUTATION_MESSAGE = "You must connect your social accounts before using this tool.";
        #endregion

        /// <summary>
        /// From here on the fields are static rather than const, so their values are read at run
        /// time and can be reassigned anywhere in the app.
        /// </summary>
        public static string SEARCH_TEXT = "SEARCH_TEXT";
        public static string SEARCH_FLAG = "SEARCH_FLAG";
        public static string REVEAL_X = "REVEAL_X";
        public static string REVEAL_Y = "REVEAL_Y";
        public static string INTENT_DATA_KEY = "INTENT_DATA_KEY";
        public static string TITLE = "TITLE";
        public static string URL_DATA = "URL_DATA";
        public static string FILE_FORMAT = "FILE_FORMAT";
        public static string DESCRIPTION = "description";
        public static string LINK_URL = "linkUrl";
        public static string VIDEO = "video";
        public static string DOC = "doc";
        public static string CHAT_ANSWER_ID = "CHAT_ANSWER_ID";
        public static string IS_TILE_CLECKED_KEY = "IS_TILE_CLECKED";
        public static string IS_WEBVIEW_LOADED = "IS_WEBVIEW_LOADED";
        /// <summary>
        /// This selection and flag state is shared across the app and starts unset, as null or
        /// false.
        /// </summary>
        public static string SELECTED_PARENT = null;
        public static string SELECTED_CHILD = null;
        public static string SELECTED_SUB_CHILD = null;
        public static bool TOGGLE_SELECTED = false;
        public static bool SOCIALID_UPDATED = false;
        public static string CHECK_VERSION_UPGRADE = "CHECK_VERSION_UPGRADE";
        public static string SOMETHINGWENTWRONG = "Something went wrong try again";
        public static string IS_SOCIAL_CONNECTED_KEY = "IS_SOCIAL_PAGE_LOADED";
        public static string IS_GETSTARTED_CONNECTED_KEY = "IS_GETSTARTED_PAGE_LOADED";
        public static string IS_BIZ_SELECTION_KEY = "IS_BIZ_SELECTION_KEY";
        public static string IS_HOME_PAGE_LOADED_KEY = "IS_HOME_PAGE_LOADED";
    }

    /// <summary>
    /// Adapts Android's CountDownTimer to an ICountDown listener. Once started, OnTick fires about
    /// every interval milliseconds, and OnFinish fires once when totaltime has elapsed. For
    /// example, 30000 and 1000 give roughly one tick per second for thirty seconds, then a finish.
    /// </summary>
    internal class CountDown : CountDownTimer
    {
        private ICountDown mICountDown;
        public CountDown(long totaltime, long interval, ICountDown iCountDown) : base(totaltime, interval)
        {
            mICountDown = iCountDown;
        }

        /// <summary>
        /// The remaining time is dropped, so listeners only learn that a tick happened; with a null
        /// listener, ticks and finish do nothing.
        /// </summary>
        public override void OnTick(long millisUntilFinished)
        {
            mICountDown?.OnTick();
        }

        public override void OnFinish()
        {
            mICountDown?.OnTimerFinish();
        }
    }

    /// <summary>
    /// When set on a WebView, links clicked inside it load in that same view instead of being
    /// handed to another app.
    /// </summary>
    class URLOverrideWebViewClient : WebViewClient
    {
        public URLOverrideWebViewClient() : base()
        {
        }

        public override bool ShouldOverrideUrlLoading(WebView view, string url)
        {
            //Load the URL into the WebView.
            view.LoadUrl(url);
            //The URL has been loaded, no futher processing required. Returning true, so the WebView does not load it again.
            return true;
        }
    }
}
