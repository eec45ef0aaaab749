/*
 * Sends social-network credentials and tokens for the selected project to the backend and reads a
 * yes/no answer from the JSON reply. Some methods send the request themselves, either through
 * MOUtility.MakeRequest with a query-style parameter string or as a JSON post body through
 * HttpUtility.MakeRequest with the customer's auth header. The Twitter, Tumblr and LinkedIn
 * wrappers map their arguments onto param1–param4 and delegate to SaveSocialToken. Every reply
 * check walks the same shape: outer status "OK", a JSON array of at least two elements, a TileList
 * header with status "OK" and message "Good Job.", then a "rows" value whose first row carries the
 * answer. Exceptions inside the try blocks are written to the console and leave the default false
 * or "apifailed" result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
namespace ZenvoRo.Shared
{
    /// <summary>
    /// Holds no state. Each method reads Customer.LoggedInCustomer.SelectedProject, so a customer
    /// with a selected project must be in place before any call.
    /// </summary>
    public class SaveSocialMediaToken
    {
        /// <summary>
        /// Returns a dictionary whose "status" is "apifailed" unless the reply parses fully. After
        /// that it is "logintrue" or "loginfalse". Failures never throw to the caller.
        /// </summary>
        public async Task<Dictionary<string, string>> SaveGoogleAlertUserNameAndPassword(string username, string passowrd)
        {
            Dictionary<string, string> status = new Dictionary<string, string>();
            status.Add("status", "apifailed");
            string URL = MOApiUrls.CONTENT_DELIVERY_API + "/api/get";
            // Username and password are URI-escaped so an '&' or '=' in them cannot split the
            // parameter string. For example, "a&b" is sent as "a%26b".
            string param = string.Format("ProjectID={0}&gaUsername={1}&gaPassword={2}", Customer.LoggedInCustomer.SelectedProject.ProjectID, Uri.EscapeDataString(username), Uri.EscapeDataString(passowrd));
            
            try
            {
                // The backend method is "CheckValidGACredential", with row type "ContentRow" on
                // host "dashboard". The returned array is read by MOUtility.eResult slots.
                var response =  await MOUtility.MakeRequest(URL, "CheckValidGACredential", param, "ContentRow", "dashboard");
      
                // Only an "OK" status slot leads to parsing the data slot. Any other status
                // returns "apifailed" without touching the body.
                if (response[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    //check the list type
                    var str = JToken.Parse(response[(int)MOUtility.eResult.eData]);
                    // The expected reply is an array: element 0 is a TileList header, and element
                    // 1 holds "rows". Any other shape leaves the default result.
                    if (str is JArray)
                    {
                        // The data is parsed again as a JArray so it can be indexed. The
                        // JToken.Parse above only decided whether the reply is an array.
                        JArray array = JArray.Parse(response[(int)MOUtility.eResult.eData]);
                        // Count must be at least 2 because the rows sit at index 1. A reply
                        // holding only the header falls through to "apifailed".
                        if (array.Count > 1)
                        {
                            TileList s = JsonConvert.DeserializeObject<TileList>(array[0].ToString());
                            // Both the status and the exact message text must match. A different
                            // message counts as failure even with status OK.
                            if (s.Status.Equals("OK") && s.Message.Equals("Good Job."))
                            {

                                // If "rows" is missing, or is an empty array, this line or the
                                // row-0 index below throws. The catch then keeps "apifailed".
                                var str1 = JToken.Parse(array[1]["rows"].ToString());
                                // The '{' is stripped before comparing. Only the exact text "True"
                                // counts as connected.
                                string status1 = str1[0]["hasconnected"].ToString().Replace("{", "");
                                // A JSON boolean true prints as "True" through JToken.ToString, so
                                // both true and the string "True" give "logintrue". The string
                                // "true" gives "loginfalse".
                                status["status"] = (status1.Equals("True")) ? "logintrue": "loginfalse";
                            }
                        }
                    }
                }
            }

            catch (Exception ex)
            {
                // The exception is only logged. The caller sees whatever the status held when the
                // throw happened, normally "apifailed".
                System.Console.WriteLine(ex);
            }
            return status;
        }
       

        /// <summary>
        /// Generic save. The meaning of param1–param4 depends on the network and is set by the
        /// wrappers below. Returns true only when row 0 reports "success".
        /// </summary>
        public async Task<bool> SaveSocialToken(string appSettingId, int socialType, string param1, string param2, string param3, string param4)
        {
            bool isSuccess = false;
            string URL = MOApiUrls.APPSETTINGS_API + "/api/get";
            // param1–param4 are inserted without escaping, so callers must pass values that
            // contain no '&' or '='. The key name socilTypeId is sent exactly as written.
            string param = string.Format("ProjectID={0}&appSettingID={1}&socilTypeId={2}&param1={3}&param2={4}&param3={5}&param4={6}", Customer.LoggedInCustomer.SelectedProject.ProjectID, appSettingId, socialType, param1, param2, param3, param4);
            
            try
            {
                // Same transport as the Google Alert check, but with method
                // "SaveSocialAuthentication", row type "AppSettingRow" and host "appsetting".
                var response = await MOUtility.MakeRequest(URL, "SaveSocialAuthentication", param, "AppSettingRow", "appsetting");
                if (response[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    //check the list type
                    var str = JToken.Parse(response[(int)MOUtility.eResult.eData]);
                    if (str is JArray)
                    {
                        JArray array = JArray.Parse(response[(int)MOUtility.eResult.eData]);
                        if (array.Count > 1)
                        {
                            TileList s = JsonConvert.DeserializeObject<TileList>(array[0].ToString());
                            if (s.Status.Equals("OK") && s.Message.Equals("Good Job."))
                            {
                                var str1 = JToken.Parse(array[1]["rows"].ToString());
                                // The match is exact and case-sensitive after stripping '{'.
                                // "success" gives true, while "Success" or "ok" leave false.
                                var result = str1[0]["result"].ToString().Replace("{", "");
                                if (result.Equals("success"))
                                {
                                    isSuccess = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse errors, a missing "rows" value or an empty row list all end here and
                // return false.
                System.Console.WriteLine(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Maps userid to param1, usertoken to param2, pageid to param3 and pageAccessToken to
        /// param4. It sends the same SaveSocialAuthentication call as SaveSocialToken, but posts it
        /// as JSON instead of going through MOUtility.
        /// </summary>
        public async Task<bool> SaveFaceBookToken(string userid,string usertoken,string pageid,string pageAccessToken, string appSettingId, int socialType)
        {
            bool isSuccess = false;
            string URL = MOApiUrls.APPSETTINGS_API + "/api/get";

            // The same parameter string is sent under both "parameters" and "params", so the two
            // must be kept identical.
            var postData = new Dictionary<string, object>
            {
                {"method", "SaveSocialAuthentication"},
                {"format", "json"},
                {"parameters", string.Format("ProjectID={0}&appSettingID={1}&socilTypeId={2}&param1={3}&param2={4}&param3={5}&param4={6}", Customer.LoggedInCustomer.SelectedProject.ProjectID, appSettingId, socialType, userid, usertoken, pageid, pageAccessToken)},
                {"params", string.Format("ProjectID={0}&appSettingID={1}&socilTypeId={2}&param1={3}&param2={4}&param3={5}&param4={6}", Customer.LoggedInCustomer.SelectedProject.ProjectID, appSettingId, socialType, userid, usertoken, pageid, pageAccessToken)},
                {"typefields", new List<Dictionary<string, object>>{
                    new Dictionary<string, object>() {
                        {"DataType", "AppSettingRow"},
                        {"Columns", "*"}
                    }
                }},
                {"host","appsetting"}
            };

            try
            {
                // The dictionary is serialized to a JSON body and posted with the logged-in
                // customer's AuthHeader. The reply is still read through the MOUtility.eResult
                // slots.
                var response = await HttpUtility.MakeRequest(URL, HttpUtility.eRequestMethod.ePost, JsonConvert.SerializeObject(postData),
                    Customer.LoggedInCustomer.AuthHeader, "application/json");
                if (response[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    //check the list type
                    var str = JToken.Parse(response[(int)MOUtility.eResult.eData]);
                    if (str is JArray)
                    {
                        JArray array = JArray.Parse(response[(int)MOUtility.eResult.eData]);
                        if (array.Count > 1)
                        {
                            TileList s = JsonConvert.DeserializeObject<TileList>(array[0].ToString());
                            // Identical acceptance rule to SaveSocialToken: both the header status
                            // and the exact "Good Job." text are required before row 0 is read.
                            if (s.Status.Equals("OK") && s.Message.Equals("Good Job."))
                            {
                                var str1 = JToken.Parse(array[1]["rows"].ToString());
                                var result = str1[0]["result"].ToString().Replace("{", "");
                                if (result.Equals("success"))
                                {
                                    isSuccess = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
            return isSuccess;
        }


        /// <summary>
        /// Example: "oauth_token=A&amp;oauth_token_secret=B&amp;user_id=7&amp;screen_name=x" is
        /// saved as param1 A, param2 B, param3 7 and param4 x. The "oauth_token=" search does not
        /// match the secret pair, because there "oauth_token" is followed by "_".
        /// </summary>
        public async Task<bool> SaveTwitterToken(string appSettingId, int socialType, string tokenDetail)
        {
            // tokenDetail is a form-encoded string. Each of the four keys must be present, or
            // FirstOrDefault returns null and Split throws. These lines sit outside any try, so
            // the exception reaches the caller.
            string[] keyValues = tokenDetail.Split('&');
            // Split('=')[1] keeps only the text up to a second '=' in the value.
            string oauth_token = keyValues.FirstOrDefault(s => s.Contains("oauth_token=")).Split('=')[1];
            string oauth_token_secret = keyValues.FirstOrDefault(s => s.Contains("oauth_token_secret=")).Split('=')[1];
            string userid = keyValues.FirstOrDefault(s => s.Contains("user_id=")).Split('=')[1];
            string screenname = keyValues.FirstOrDefault(s => s.Contains("screen_name=")).Split('=')[1];
            // The result comes entirely from SaveSocialToken, so a failed save returns false
            // rather than throwing.
            return await SaveSocialToken(appSettingId, socialType, oauth_token, oauth_token_secret, userid, screenname);
        }


        /// <summary>
        /// Maps refresh_token to param1, acesstoken to param2, location to param3 and the Base64
        /// place id to param4, then posts them as JSON like SaveFaceBookToken.
        /// </summary>
        public async Task<bool> SaveGoogleReviewToken(string appSettingId, string refresh_token, string acesstoken, string location,string placeid,int socialtype)
        {
            bool isSuccess = false;
            // The place id is Base64-encoded from UTF-8 before it goes into param4. A null placeid
            // throws here, outside the try.
            byte[] data = System.Text.Encoding.UTF8.GetBytes(placeid);
            // For example, placeid "abc" becomes "YWJj". Base64 can also carry '+', '/' and '='
            // padding, which go into the parameter string unescaped.
            string encpalceid = System.Convert.ToBase64String(data);
            string URL = MOApiUrls.APPSETTINGS_API + "/api/get";
            var postData = new Dictionary<string, object>();
            // For any other socialtype, postData stays an empty dictionary and "{}" is posted. The
            // outcome then depends only on what the server replies to that.
            if (socialtype == (int)eSocialType.eGoogleReviewTypeid)
            {
               postData =new Dictionary<string, object>
                {
                    {"method", "SaveSocialAuthentication"},
                    {"format", "json"},
                    {"parameters", string.Format("ProjectID={0}&appSettingID={1}&socilTypeId={2}&param1={3}&param2={4}&param3={5}&param4={6}", Customer.LoggedInCustomer.SelectedProject.ProjectID, appSettingId, socialtype,refresh_token, acesstoken, location,encpalceid)},
                    {"params", string.Format("ProjectID={0}&appSettingID={1}&socilTypeId={2}&param1={3}&param2={4}&param3={5}&param4={6}", Customer.LoggedInCustomer.SelectedProject.ProjectID, appSettingId, socialtype,refresh_token, acesstoken, location,encpalceid)},
                    {"typefields", new List<Dictionary<string, object>>{
                        new Dictionary<string, object>() {
                            {"DataType", "AppSettingRow"},
                            {"Columns", "*"}
                        }
                    }},
                    {"host","appsetting"}
                };
            }
            
            try
            {
                // Same JSON post and reply walk as the Facebook save. Only the parameter values
                // differ.
                var response = await HttpUtility.MakeRequest(URL, HttpUtility.eRequestMethod.ePost, JsonConvert.SerializeObject(postData),
                    Customer.LoggedInCustomer.AuthHeader, "application/json");
                if (response[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    //check the list type
                    var str = JToken.Parse(response[(int)MOUtility.eResult.eData]);
                    if (str is JArray)
                    {
                        JArray array = JArray.Parse(response[(int)MOUtility.eResult.eData]);
                        if (array.Count > 1)
                        {
                            TileList s = JsonConvert.DeserializeObject<TileList>(array[0].ToString());
                            if (s.Status.Equals("OK") && s.Message.Equals("Good Job."))
                            {
                                var str1 = JToken.Parse(array[1]["rows"].ToString());
                                var result = str1[0]["result"].ToString().Replace("{", "");
                                if (result.Equals("success"))
                                {
                                    isSuccess = true;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Passes the values through in order: access token as param1, token secret as param2, host
        /// name as param3 and blog count as param4.
        /// </summary>
        public async Task<bool> SaveTumblrToken(string appSettingId, string acesstoken, string tokensecret, string hostname, string blogcount,int socialtype)
        {
            return await SaveSocialToken(appSettingId, socialtype, acesstoken, tokensecret, hostname, blogcount);
        }
        public async Task<bool> SaveLinkedInToken(string appSettingId, string authorId, string acesstoken)
        {
            // The LinkedIn token goes in param1 and the author id in param2, the reverse of this
            // method's argument order. param3 and param4 are sent empty.
            return await SaveSocialToken(appSettingId, (int)eSocialType.eLinkedinTypeid, acesstoken, authorId,"","");
        }
    }
}
