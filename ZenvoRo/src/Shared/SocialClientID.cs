/*
 * Builds OAuth authorization URLs for Google, LinkedIn and Facebook (including Instagram scopes)
 * and holds the client credentials those URLs need. SocialClientId's static credential fields
 * start empty and are filled by GetSocialIdList from the partner configuration endpoint. The
 * SocialParam builders read those fields each time they are called, so they give a usable
 * client_id only after GetSocialIdList has succeeded. The Google and LinkedIn builders also read
 * Customer.LoggedInCustomer.SelectedProject, so they need a logged-in customer with a selected
 * project. Callback URLs are computed from the API base URLs on every read.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
namespace ZenvoRo.Shared
{
    public class SocialParam
    {
        public static string GetGoogleSignInUrl()
        {
            // {0} receives the callback URL and {1} the client id; both are inserted as they are,
            // without URL encoding.
            string baseurl = "https://accounts.google.com/o/oauth2/auth?response_type=code&scope=https://www.googleapis.com/auth/plus.business.manage&approval_prompt=force&access_type=offline&redirect_uri={0}&client_id={1}";
            string gurl = string.Format(baseurl, SocialClientId.GoogleCallBackUrl, SocialClientId.googleClientId);
            // Example: project 42 gives
            // {"p":"42","sn":"google-review","callback":"<GoogleCallBackUrl>"}, built by plain
            // string concatenation.
            string data = "{\"p\":\"" + Customer.LoggedInCustomer.SelectedProject.ProjectID.ToString()
                + "\",\"sn\":\"google-review\",\"callback\":\"" + SocialClientId.GoogleCallBackUrl + "\"}";
            // The JSON is ASCII-encoded and then Base64-encoded so it can travel as the single
            // OAuth state value and come back unchanged on the callback.
            byte[] tempt = System.Text.Encoding.ASCII.GetBytes(data);
            string base64 = System.Convert.ToBase64String(tempt);
            // Appends the state as the last query parameter, after the client id.
            gurl = string.Format(gurl + "&state={0}", base64);
            return gurl;
        }
        public static string GetLinkedSignInUrl()
        {
            // The URL is built by plain concatenation with no escaping. The pieces after
            // redirect_uri are copied as they are, including the literal "&amp;" text.
            string baseurl = "https://www.linkedin.com/oauth/v2/authorization?response_type=code&client_id=" + SocialClientId.LinkedInconsumerKey + "&redirect_uri=" + SocialClientId.LinkdeinCallBackUrl + "p=" + Customer.LoggedInCustomer.SelectedProject.ProjectID.ToString() + "&amp;sn=linkedin&amp;callback=" + MOApiUrls.DASHBOARDAPI + Customer.LoggedInCustomer.SelectedProject.ProjectID.ToString() + "/social/settings/saccounts&state=1843&scope=r_emailaddress,r_liteprofile,w_member_social";
            return baseurl;
        }
        public static string GetFBUrl()
        {
            // The three Facebook-dialog builders share this redirect page and response_type=token,
            // so the access token comes back in the redirect instead of a code to exchange.
            string redirectUrl = MOApiUrls.BUILDER_HOST + "/Default2.aspx";
            string gurl = string.Format("https://m.facebook.com/dialog/oauth?client_id={0}&display=popup&response_type=token&redirect_uri={1}&scope=email,user_posts,user_photos,read_insights,pages_show_list,user_status,pages_read_user_content,pages_read_engagement,pages_manage_posts,pages_manage_engagement", SocialClientId.facebookClientId, redirectUrl);
            return gurl;
        }

        public static string GetAndroidFBUrl()
        {
            string redirectUrl = MOApiUrls.BUILDER_HOST + "/Default2.aspx";
            // Same dialog and client id as GetFBUrl; only the scope list differs, adding
            // pages_messaging and dropping the user_* and insights scopes.
            string gurl = string.Format("https://m.facebook.com/dialog/oauth?client_id={0}&display=popup&response_type=token&redirect_uri={1}&scope=email,pages_show_list,pages_manage_posts,pages_manage_engagement,pages_messaging", SocialClientId.facebookClientId, redirectUrl);
            return gurl;
        }

        public static string GetAndroidInstaUrl()
        {
            string redirectUrl = MOApiUrls.BUILDER_HOST + "/Default2.aspx";
            // Instagram access is requested through the same Facebook dialog and client id, with
            // instagram_* scopes added to the page scopes.
            string gurl = string.Format("https://m.facebook.com/dialog/oauth?client_id={0}&display=popup&response_type=token&redirect_uri={1}&scope=email,pages_show_list,pages_manage_posts,pages_manage_engagement,instagram_basic,instagram_content_publish,instagram_manage_comments,instagram_manage_insights", SocialClientId.facebookClientId, redirectUrl);
            return gurl;
        }

    }
    public class SocialClientId
    {
        /// <summary>
        /// These are computed properties, so each read reflects the current value of
        /// MOApiUrls.DASHBOARDAPI.
        /// </summary>
        public static string GoogleCallBackUrl
        {
            get { return MOApiUrls.DASHBOARDAPI + "/Callback.aspx?socialname=google"; }
        }
        public static string LinkdeinCallBackUrl
        {
            get { return MOApiUrls.DASHBOARDAPI + "/Callback.aspx?socialname=linkedin"; }
        }
        public static string TumblrCallBackUrl
        {
            get { return MOApiUrls.DASHBOARDAPI + "/Callback.aspx?socialname=tumblr"; }
        }
        /// <summary>
        /// Public, static and mutable: one shared set of credentials for the whole process,
        /// overwritten in place by each successful GetSocialIdList call.
        /// </summary>
        public static string googleClientId = "";
        public static string googleSecretId = "";
        public static string facebookClientId = "";
        public static string facebookSecretId = "";
        public static string twitterKey = "";
        public static string twitterSecretKey = "";
        public static string LinkedInconsumerKey = "";
        public static string LinkedInconsumerSecret = "";
        public static string thumblrKey = "";
        public static string thumblrSecretKey = "";
        public static string facebookScope = "email,user_posts,manage_pages,user_photos,publish_pages,read_insights,pages_show_list,user_status";


        /// <summary>
        /// Fetches the partner's social configuration and copies each credential into the static
        /// fields. Returns true only when the status is "OK" and the social section is non-empty;
        /// any exception is caught and logged, and the method returns false.
        /// </summary>
        public static async Task<bool> GetSocialIdList()
        {
            bool isSuccess = false;
            string URL = "" + MOApiUrls.RESELLER_API + "/v1/partner/" + AppDetail.Instance.PartnerID + "/config?scope=social";
            try
            {
                var response = await HttpUtility.MakeRequest(URL, HttpUtility.eRequestMethod.eGet, "", "X-Api-Key", "application/json");
                // The request helper returns a string array indexed by MOUtility.eResult, with the
                // status and the body in separate slots.
                if (response[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JObject root = JObject.Parse(response[(int)MOUtility.eResult.eData]);
                    // If "data" or "social" is missing, the indexer returns null and the next
                    // indexing throws NullReferenceException, which the catch turns into a false
                    // result.
                    if (!string.IsNullOrEmpty(root["data"]["social"].ToString()))
                    {
                        // Casting a missing key to string yields null, so a key absent from the
                        // config sets its field to null instead of keeping the previous value.
                        googleClientId = (string)root["data"]["social"]["apiKey.google.consumerKey"];
                        googleSecretId = (string)root["data"]["social"]["apiKey.google.consumerSecret"];
                        facebookClientId = (string)root["data"]["social"]["app.fb.auth.AppID"];
                        facebookSecretId = (string)root["data"]["social"]["app.fb.auth.AppSecret"];
                        twitterKey = (string)root["data"]["social"]["apiKey.twitter.consumerKey"];
                        twitterSecretKey = (string)root["data"]["social"]["apiKey.twitter.consumerSecret"];
                        LinkedInconsumerKey = (string)root["data"]["social"]["apiKey.linkedIn.consumerKey"];
                        LinkedInconsumerSecret = (string)root["data"]["social"]["apiKey.linkedIn.consumerSecret"];
                        thumblrKey = (string)root["data"]["social"]["apiKey.tumblr.consumerKey"];
                        // JObject key lookup is case-sensitive, so this key is matched exactly
                        // with the capital "T" written here.
                        thumblrSecretKey = (string)root["data"]["social"]["apiKey.Tumblr.consumerSecret"];
                        isSuccess = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures are only written to the console; callers learn of them solely through
                // the false return value.
                System.Console.WriteLine(ex);
            }
            return isSuccess;
        }
    }
}
