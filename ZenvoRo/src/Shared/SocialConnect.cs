/*
 * Handles the network calls for linking social accounts. It exchanges OAuth codes and looks up
 * profiles or pages on Google, Facebook, Twitter, LinkedIn and Tumblr, and it sends requests to
 * the app's own content, app-setting and administration APIs for the selected project. Every
 * request goes through HttpUtility.MakeRequest or MOUtility.MakeRequest, whose result is indexed
 * by MOUtility.eResult, and each method reads the data slot only when the status slot equals "OK".
 * Calls to the app's own APIs share one envelope: a JSON array whose first element carries Status
 * and Message and whose second element holds "rows". That envelope is accepted only when Status is
 * "OK" and Message is "Good Job.". The remaining classes are Json.NET models that these responses
 * are deserialized into.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static ZenvoRo.Helper;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// Static helpers with no shared mutable state; each method builds its own request. The methods
    /// up to SaveSocailLoginDataToServer and DeleteSocialSettingsRow catch exceptions and report
    /// failure as null or false. The Facebook, Twitter, LinkedIn and Tumblr methods further down
    /// have no try block, so request or parse exceptions reach the caller's await.
    /// </summary>
    public class SocialConnect
    {
        /// <summary>
        /// Google redirects here after sign-in. The same value is sent again as redirect_uri in
        /// GetTokenForGoogleSignin, and OAuth 2.0 rejects the code exchange unless both redirect
        /// URIs match, so a change here affects both steps.
        /// </summary>
        public static string googlereturnUrl =MOApiUrls.DASHBOARDAPI + "/Callback.aspx?socialname=google";
        /// <summary>
        /// Static field initializers run in textual order, so googlereturnUrl must stay declared
        /// above this field or it would still be null when formatted here. The requested scope is
        /// openid with response_type=code, which is why GoogleTokendetail carries an id_token.
        /// </summary>
        public static string authorizsationUrl = string.Format("https://accounts.google.com/o/oauth2/v2/auth?response_type=code&scope=openid&redirect_uri={0}&client_id=YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com", googlereturnUrl);


        /// <summary>
        /// By using authorizationcode fetching this whole parameter object
        /// </summary>
        /// <param name="authorizationCode">Google Authorization code</param>
        /// <returns></returns>
        public static async Task<GoogleTokendetail> GetTokenForGoogleSignin(string authorizationCode)
        {
            // Stays null unless the exchange both returns "OK" and deserializes, so callers can
            // only tell failure by a null result.
            GoogleTokendetail googleToken = null;
            try
            {
                // Form body for the authorization_code grant, built by plain concatenation. The
                // redirect_uri is the same googlereturnUrl used to obtain the code.
                string postData = "client_id=" + SocialClientId.googleClientId + "&client_secret=" + SocialClientId.googleSecretId + "&code=" + authorizationCode + "&grant_type=authorization_code&redirect_uri=" + SocialConnect.googlereturnUrl;
                // Posted as application/x-www-form-urlencoded to match the body format built
                // above.
                var responseData = await HttpUtility.MakeRequest("https://www.googleapis.com/oauth2/v4/token", HttpUtility.eRequestMethod.ePost, postData, contentType: "application/x-www-form-urlencoded");


                // A non-OK status leaves googleToken null; the exception handler below also leaves
                // it null, so both paths end at the same return.
                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    googleToken = JsonConvert.DeserializeObject<GoogleTokendetail>(responseData[(int)MOUtility.eResult.eData]);
                }
            }
            catch (Exception)
            {
            }
            return googleToken;
        }

        /// <summary>
        /// By giving Access token getting account collection of user
        /// </summary>
        /// <param name="acesstoken"></param>
        /// <returns></returns>
        public static async Task<GoogleAccountCollection> GetGoogleAccountCollection(string acesstoken)
        {
            // Null when the status is not "OK" or when the request or deserialization throws.
            GoogleAccountCollection userAccountList = null;
            try
            {
                // Despite the name, this is a query-string fragment; the request below is a GET
                // with the token appended to the URL.
                string postData = "access_token=" + acesstoken;
                var responseData = await HttpUtility.MakeRequest("https://mybusiness.googleapis.com/v4/accounts?" + postData, HttpUtility.eRequestMethod.eGet, contentType: "application/json");
                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    // The response object's accounts array maps onto
                    // GoogleAccountCollection.accounts; each Account's name can be passed to
                    // GetLocationCollectionList as its path.
                    userAccountList = JsonConvert.DeserializeObject<GoogleAccountCollection>(responseData[(int)MOUtility.eResult.eData]);
                }
            }
            catch (Exception e)
            {
            }
            return userAccountList;
        }

        /// <summary>
        /// By passing Access token and account id it will return location list which has google review url
        /// get review link fro response object metadata where newReviewUrl is present than have google review page
        /// </summary>
        /// <param name="accessToken"></param>
        /// <param name="accountlocationname"></param>
        /// <returns></returns>

        public static async Task<List<Location>> GetLocationCollectionList(string accessToken, string accountlocationname)
        {
            // Null on failure; otherwise a list that may be empty if no location has a review URL.
            List<Location> reviewLocations = null;
            try
            {
                //GET https://mybusiness.googleapis.com/v4/accounts/{accountId}/locations
                string postData = "access_token=" + accessToken;
                // A path that already contains "locations/" names specific locations and is used
                // unchanged. Any other path is treated as an account and gets "/locations"
                // appended, e.g. "accounts/123" becomes "accounts/123/locations".
                accountlocationname = accountlocationname.Contains("locations/") == true ? accountlocationname : (accountlocationname + "/locations");
                // The path is inserted into the URL as is, so callers must pass a resource path
                // without a leading slash.
                string weblink = string.Format("https://mybusiness.googleapis.com/v4/{0}?access_token={1}", accountlocationname, accessToken);
                var responseData = await HttpUtility.MakeRequest(weblink, HttpUtility.eRequestMethod.eGet, contentType: "application/json");
                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    GoogleLocationList googleReviewPages = JsonConvert.DeserializeObject<GoogleLocationList>(responseData[(int)MOUtility.eResult.eData]);
                    // Keeps only locations whose metadata has a newReviewUrl. If the response has
                    // no locations array or a location has no metadata, the resulting exception is
                    // caught below and the method returns null.
                    reviewLocations = googleReviewPages.locations.Where(a => a.metadata.newReviewUrl != null).ToList();
                }


            }
            catch (Exception e)
            {
            }
            return reviewLocations;

        }

        /// <summary>
        /// Getting Social Media Network List with Pagename # means non linked yet
        /// </summary>
        /// <returns></returns>
        public static List<SocialMenu> GetSocialMenuList()
        {

            // Builds a fresh list on every call, so callers may remove or replace entries without
            // affecting later calls. The order is fixed, and index 1 is the "Instagram(Publisher)"
            // entry that other methods remove by position.
            List<SocialMenu> totalSocialMenu = new List<SocialMenu>();
            // The fourth argument is left empty here; GetSocialCollectionByProjectId fills it with
            // the linked account's name when a network is connected.
            totalSocialMenu.Add(new SocialMenu(eSocialType.eFBTypeid, "Facebook", "facebook", "", ""));
            totalSocialMenu.Add(new SocialMenu(eSocialType.eInstagramTypeid, "Instagram(Publisher)", "instagram", "", ""));
            totalSocialMenu.Add(new SocialMenu(eSocialType.eInstagramOfficial, "Instagram", "instagram", "", ""));
            totalSocialMenu.Add(new SocialMenu(eSocialType.eTwitterTypeid, "Twitter", "twitter", "", ""));
            totalSocialMenu.Add(new SocialMenu(eSocialType.eLinkedinTypeid, "LinkedIn", "linkedin", "", ""));
            totalSocialMenu.Add(new SocialMenu(eSocialType.eYelpTypeid, "Yelp", "yelp", "", ""));
            totalSocialMenu.Add(new SocialMenu(eSocialType.eTumblrTypeid, "Tumblr", "tumblr", "", ""));
            totalSocialMenu.Add(new SocialMenu(eSocialType.eFourSquareTypeid, "Foursquare", "foursquare", "", ""));
            totalSocialMenu.Add(new SocialMenu(eSocialType.eGoogleReviewTypeid, "Google Reviews", "googlereviews", "", ""));
            return totalSocialMenu;

        }

        /// <summary>
        /// By using projectid it will get List for all the availble social network for this projectid
        /// send the value to above function which returen dynamic list and update pagename in that list
        /// </summary>
        /// <returns></returns>
        public static async Task<List<SocialMenu>> GetSocialCollectionByProjectId()
        {
            // Remains null when the request fails, the envelope check fails or an exception is
            // caught, so null means "unknown" rather than "nothing linked".
            List<SocialMenu> socialMenuList = null;
            string url = MOApiUrls.CONTENT_DELIVERY_API + "/api/get";

            // Built before the try block, so a missing logged-in customer or selected project
            // throws out of the method instead of being caught.
            string param = string.Format("ProjectID={0}", Customer.LoggedInCustomer.SelectedProject.ProjectID);
            try
            {

                // MOUtility.MakeRequest receives the endpoint, an operation name, the query
                // parameters, a row type name and a section name; the same five-argument pattern
                // is used by every app-API method here.
                var responseData = await MOUtility.MakeRequest(url, "GetSocialUserInformation", param, "ContentRow", "dashboard");

                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {

                    JToken token = JToken.Parse(responseData[(int)MOUtility.eResult.eData]);
                    // The envelope must be a JSON array; an object or scalar falls through and the
                    // method returns null.
                    if (token is JArray)
                    {
                        JArray jsonArray = JArray.Parse(responseData[(int)MOUtility.eResult.eData]);
                        // Needs both the status element at index 0 and the rows element at index
                        // 1.
                        if (jsonArray.Count > 1)
                        {
                            var jsonstattus = JsonConvert.DeserializeObject<TileList>(jsonArray[0].ToString());
                            // Both fields must match exactly; a different Message, even with
                            // Status "OK", yields null.
                            if (jsonstattus.Status.Equals("OK") && jsonstattus.Message.Equals("Good Job."))//OK
                            {
                                // Each row is a network the project has linked, identified by
                                // Networkid.
                                List<SocialStatus> socialUserCollectionValue = JsonConvert.DeserializeObject<List<SocialStatus>>(jsonArray[1]["rows"].ToString());
                                if (socialUserCollectionValue.Count > 0)
                                {
                                    // The linked rows are merged into the full static menu, so
                                    // unlinked networks stay in the result.
                                    socialMenuList = GetSocialMenuList();
                                    foreach (SocialStatus linkedNetwork in socialUserCollectionValue)
                                    {
                                        // A row matches a menu entry when its Networkid equals the
                                        // entry's eSocialType value. Rows with no matching entry
                                        // are ignored, and if two rows share a Networkid the later
                                        // row overwrites the earlier one.
                                        int findindex = socialMenuList.FindIndex(c => (int)c.Socialtypeid == linkedNetwork.Networkid);

                                        if (findindex >= 0)
                                        {
                                            SocialMenu menuEntry = socialMenuList[findindex];
                                            // Keeps the menu entry's title and image but fills the
                                            // fourth argument with the linked account's Name.
                                            SocialMenu linkedEntry = new SocialMenu((eSocialType)linkedNetwork.Networkid, menuEntry.SetTitle, menuEntry.ImageName, linkedNetwork.Name, "");
                                            // Removing then inserting at the same index replaces
                                            // the entry in place, so the menu order from
                                            // GetSocialMenuList is preserved.
                                            socialMenuList.RemoveAt(findindex);
                                            socialMenuList.Insert(findindex, linkedEntry);
                                        }

                                    }
                                    // When any linked row has the Tripadvisor network id, the list
                                    // is kept whole. Otherwise the entry at index 1 is dropped,
                                    // which in GetSocialMenuList's order is
                                    // "Instagram(Publisher)", or its linked replacement if one was
                                    // merged.
                                    if (socialUserCollectionValue.Any(n => (n.Networkid == (int)eSocialType.eTripadvisorTypeid)))//have trip advisor onthe list
                                    {


                                    }
                                    else
                                    {
                                        // Positional removal assumes GetSocialMenuList's order;
                                        // inserting or reordering menu entries changes which entry
                                        // disappears here.
                                        socialMenuList.RemoveAt(1);//no have so remove from the list
                                    }
                                }
                                else
                                {
                                    // With no linked rows, the result is the plain menu minus
                                    // index 1, returned straight away so every entry appears
                                    // unlinked.
                                    socialMenuList = GetSocialMenuList();
                                    socialMenuList.RemoveAt(1);
                                    return socialMenuList;
                                }
                            }



                        }
                    }


                }
            }
            catch (Exception e)
            {
                // The error is only written to the console; the caller sees a null result.
                Console.WriteLine(e);
            }
            return socialMenuList;


        }
        /// <summary>
        /// fetching other connected social network
        /// </summary>
        /// <returns></returns>
        public static async Task<List<SocialSettingsIdList>> GetSocialNetworkSettings()
        {
            // Null unless the envelope check passes; a successful response with zero rows yields
            // an empty list instead.
            List<SocialSettingsIdList> socialSettings = null;
            string url = MOApiUrls.APPSETTINGS_API + "/api/get";

            string param = string.Format("ProjectID={0}", Customer.LoggedInCustomer.SelectedProject.ProjectID);
            try
            {

                // Same envelope as the content API, but routed to the app-settings API with the
                // "appsetting" section.
                var responseData = await MOUtility.MakeRequest(url, "GetSocialNetworkSettings", param, "SocialNetworkSettingsRow", "appsetting");

                // Unlike the other app-API methods, this one also checks for a null response
                // before indexing it.
                if (responseData != null && responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {

                    JToken token = JToken.Parse(responseData[(int)MOUtility.eResult.eData]);
                    if (token is JArray)
                    {
                        JArray jsonArray = JArray.Parse(responseData[(int)MOUtility.eResult.eData]);
                        if (jsonArray.Count > 1)
                        {
                            var jsonstattus = JsonConvert.DeserializeObject<TileList>(jsonArray[0].ToString());
                            if (jsonstattus.Status.Equals("OK") && jsonstattus.Message.Equals("Good Job."))//OK
                            { socialSettings = JsonConvert.DeserializeObject<List<SocialSettingsIdList>>(jsonArray[1]["rows"].ToString()); }



                        }

                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return socialSettings;

        }
        /// <summary>
        /// delete social network from SocialNetworkSettings table
        /// </summary>
        /// <param name="networkid"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteSocialSettingByNetworkid(int networkid)
        {
            // True only when the server's envelope reports Status "OK" and Message "Good Job.";
            // any other outcome, including an exception, yields false.
            bool isSuccess = false;
            string url = MOApiUrls.ADMINISTRATION_API + "/api/get";

            // Scoped to the selected project and the network's eSocialType value.
            string param = string.Format("ProjectID={0}&socialMediaTypeId={1}", Customer.LoggedInCustomer.SelectedProject.ProjectID, networkid);
            try
            {

                // The administration API is used here, whereas DeleteProjectSocialInfo sends its
                // delete to the content API.
                var responseData = await MOUtility.MakeRequest(url, "DeleteBySocialMediaTypeID", param, "AdministrationBO.BusinessCompetitorRow", "administration");

                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {

                    JToken token = JToken.Parse(responseData[(int)MOUtility.eResult.eData]);
                    if (token is JArray)
                    {
                        JArray jsonArray = JArray.Parse(responseData[(int)MOUtility.eResult.eData]);
                        if (jsonArray.Count > 1)
                        {
                            var jsonstattus = JsonConvert.DeserializeObject<TileList>(jsonArray[0].ToString());
                            if (jsonstattus.Status.Equals("OK") && jsonstattus.Message.Equals("Good Job."))//OK
                            {
                                isSuccess = true;
                            }



                        }

                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return isSuccess;


        }
        /// <summary>
        /// delete the project's social network information
        /// </summary>
        /// <param name="socialTypeID"></param>
        /// <returns></returns>
        public static async Task<bool> DeleteProjectSocialInfo(int socialTypeID)
        {
            // Reports success the same way as DeleteSocialSettingByNetworkid: only a fully
            // matching envelope makes this true.
            bool isSuccess = false;
            string url = MOApiUrls.CONTENT_DELIVERY_API + "/api/get";

            // Parameter names are sent exactly as written, and the server matches them by these
            // spellings.
            string param = string.Format("ProjectID={0}&SocilTypeID={1}", Customer.LoggedInCustomer.SelectedProject.ProjectID, socialTypeID);
            try
            {

                var responseData = await MOUtility.MakeRequest(url, "DeleteProjectSocialInfo", param, "ContentRow", "dashboard");

                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {

                    JToken token = JToken.Parse(responseData[(int)MOUtility.eResult.eData]);
                    if (token is JArray)
                    {
                        JArray jsonArray = JArray.Parse(responseData[(int)MOUtility.eResult.eData]);
                        if (jsonArray.Count > 1)
                        {
                            var jsonstattus = JsonConvert.DeserializeObject<TileList>(jsonArray[0].ToString());
                            if (jsonstattus.Status.Equals("OK") && jsonstattus.Message.Equals("Good Job."))//OK
                            {
                                isSuccess = true;
                            }



                        }

                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return isSuccess;

        }
        /// <summary>
        /// got the appsetting from appsetting for particular project i.e required in authentication page
        /// </summary>
        /// <returns></returns>
        public static async Task<string> GetProjectAppSettingId()
        {
            // Null when the request or envelope check fails, or when the row lookup below throws.
            string appsettingId = null;
            string url = MOApiUrls.APPSETTINGS_API + "/api/get";

            string param = string.Format("ProjectID={0}", Customer.LoggedInCustomer.SelectedProject.ProjectID);
            try
            {

                var responseData = await MOUtility.MakeRequest(url, "GetProjectAppSetting", param, "AppSettingRow", "appsetting");

                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {

                    JToken token = JToken.Parse(responseData[(int)MOUtility.eResult.eData]);
                    if (token is JArray)
                    {
                        JArray jsonArray = JArray.Parse(responseData[(int)MOUtility.eResult.eData]);
                        if (jsonArray.Count > 1)
                        {
                            var jsonstattus = JsonConvert.DeserializeObject<TileList>(jsonArray[0].ToString());
                            if (jsonstattus.Status.Equals("OK") && jsonstattus.Message.Equals("Good Job."))//OK
                            {
                                // The rows are parsed as a generic token so individual fields can
                                // be read without a model class.
                                JToken parsed = JToken.Parse(jsonArray[1]["rows"].ToString());
                                // Single requires exactly one row whose AppSettingTypeID is 17136.
                                // Zero matches, several matches, or a row without that field
                                // throws, and the catch below turns that into a null result.
                                appsettingId = (string)parsed.Children().Single(p => (int)p["AppSettingTypeID"] == 17136)["AppSettingID"];
                            }



                        }

                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return appsettingId;

        }

        /// <summary>
        /// with help of pagename checking  yelp valid url by using this function
        /// </summary>
        /// <param name="url"></param>
        /// <param name="pagename"></param>
        /// <param name="socialtype"></param>
        /// <returns></returns>

        public static async Task<string> CheckYelpUrl(string url, string pagename, int socialtype)
        {
            // Three outcomes: "valid", "invalid", or null when the request, parsing or envelope
            // shape fails.
            string urlStatus = null;
            string baseurl = MOApiUrls.CONTENT_DELIVERY_API + "/api/get";
            //projectID, socialTypeId, veneuId
            string param = string.Format("ProjectID={0}&SocialTypeId={1}&VeneuId={2}", Customer.LoggedInCustomer.SelectedProject.ProjectID, socialtype.ToString(), pagename);
            try
            {

                // The content API endpoint is called here with the "appsetting" section name.
                var responseData = await MOUtility.MakeRequest(baseurl, "CheckAPIURLValidation", param, "ContentRow", "appsetting");

                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {

                    JToken token = JToken.Parse(responseData[(int)MOUtility.eResult.eData]);
                    if (token is JArray)
                    {
                        JArray jsonArray = JArray.Parse(responseData[(int)MOUtility.eResult.eData]);
                        if (jsonArray.Count > 1)
                        {
                            var jsonstattus = JsonConvert.DeserializeObject<TileList>(jsonArray[0].ToString());
                            if (jsonstattus.Status.Equals("OK") && jsonstattus.Message.Equals("Good Job."))//OK
                            {
                                // The server's rows array decides validity: any row means valid,
                                // e.g. one row gives "valid" and an empty array gives "invalid".
                                JArray mcol = JArray.Parse(jsonArray[1]["rows"].ToString());

                                urlStatus = mcol.Count > 0 ? "valid" : "invalid";
                            }
                            else
                            {
                                // A well-formed envelope that reports anything other than
                                // "OK"/"Good Job." is treated as "invalid" rather than null.
                                urlStatus = "invalid";
                            }





                        }
                        else
                        { return null; }

                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return urlStatus;


        }


        /// <summary>
        /// save login social dat to server
        /// </summary>
        /// <param name="appSettingId"></param>
        /// <param name="pagename1"></param>
        /// <param name="pagename2"></param>
        /// <param name="socialtype"></param>
        /// <returns></returns>
        public static async Task<bool> SaveSocailLoginDataToServer(string appSettingId, string pagename1, string pagename2, int socialtype)
        {
            // True only when the save request returns a matching success envelope.
            bool IsSuccess = false;
            string url = MOApiUrls.APPSETTINGS_API + "/api/get";
            // For Yelp, the two page names go into param3 and param4 while param1 and param2 are
            // empty. For every other network they go into param1 and param2. For example, Yelp
            // with pagename1 "a" and pagename2 "b" sends param1=&param2=&param3=a&param4=b.
            string param = socialtype == (int)eSocialType.eYelpTypeid ? string.Format("ProjectID={0}&appSettingID={1}&socilTypeId={2}&param1={3}&param2={4}&param3={5}&param4={6}", Customer.LoggedInCustomer.SelectedProject.ProjectID, appSettingId, socialtype, "", "", pagename1, pagename2) :

                string.Format("ProjectID={0}&appSettingID={1}&socilTypeId={2}&param1={3}&param2={4}&param3={5}&param4={6}", Customer.LoggedInCustomer.SelectedProject.ProjectID, appSettingId, socialtype, pagename1, pagename2, "", "");
            try
            {

                // Sent through the app-settings API under the SaveSocialAuthentication operation
                // with the AppSettingRow type.
                var responseData = await MOUtility.MakeRequest(url, "SaveSocialAuthentication", param, "AppSettingRow", "appsetting");

                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {

                    JToken token = JToken.Parse(responseData[(int)MOUtility.eResult.eData]);
                    if (token is JArray)
                    {
                        JArray jsonArray = JArray.Parse(responseData[(int)MOUtility.eResult.eData]);
                        if (jsonArray.Count > 1)
                        {
                            var jsonstattus = JsonConvert.DeserializeObject<TileList>(jsonArray[0].ToString());
                            if (jsonstattus.Status.Equals("OK") && jsonstattus.Message.Equals("Good Job."))//OK
                            {
                                IsSuccess = true;


                            }



                        }

                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return IsSuccess;



        }

        /// <summary>
        /// Deletes one saved setting by its id through the app-settings DeleteAuthentication
        /// operation. It sends no project id, so the id alone identifies the row. It returns true
        /// only for a matching success envelope; request failures and exceptions return false.
        /// </summary>
        public static async Task<bool> DeleteSocialSettingsRow(string SocialSettingsId)
        {
            bool isSuccess = false;
            string url = MOApiUrls.APPSETTINGS_API + "/api/get";
            string param = string.Format("appSettingItemId={0}", SocialSettingsId);
            try
            {

                var responseData = await MOUtility.MakeRequest(url, "DeleteAuthentication", param, "SocialNetworkSettingsRow", "appsetting");

                if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {

                    JToken token = JToken.Parse(responseData[(int)MOUtility.eResult.eData]);
                    if (token is JArray)
                    {
                        JArray jsonArray = JArray.Parse(responseData[(int)MOUtility.eResult.eData]);
                        if (jsonArray.Count > 1)
                        {
                            var jsonstattus = JsonConvert.DeserializeObject<TileList>(jsonArray[0].ToString());
                            if (jsonstattus.Status.Equals("OK") && jsonstattus.Message.Equals("Good Job."))//OK
                            {
                                isSuccess = true;


                            }



                        }

                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
            return isSuccess;
        }

        /// <summary>
        /// get more detail about user eg. name and id
        /// </summary>
        /// <param name="acessToken"></param>
        /// <returns></returns>
        public static async Task<CategoryList> GetFBUserDetail(string acessToken)
        {
            // Null when the Graph call does not report "OK"; an exception from the request or
            // deserialization propagates, since there is no try block.
            CategoryList cDetail = null;
            // The Graph /me call without a fields list returns the user's id and name, which fit
            // CategoryList's two properties.
            string fbpageUrl = string.Format("https://graph.facebook.com/me?access_token={0}", acessToken);
            var responseData = await HttpUtility.MakeRequest(fbpageUrl, HttpUtility.eRequestMethod.eGet, contentType: "application/json");

            if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {

                cDetail = JsonConvert.DeserializeObject<CategoryList>(responseData[(int)MOUtility.eResult.eData]);
            }
            return cDetail;
        }
        /// <summary>
        /// Getting FBPageList by Facebook Id
        /// </summary>
        /// <param name="acessToken"></param>
        /// <returns></returns>
        public static async Task<List<FBPageList>> GetFBUserAccountDetail(string acessToken)
        {
            List<FBPageList> lstFBPage = null;
            // Graph /me/accounts lists the pages the user manages, each with a page access token,
            // inside a "data" array.
            string fbpageUrl = string.Format("https://graph.facebook.com/me/accounts?access_token={0}", acessToken);
            var responseData = await HttpUtility.MakeRequest(fbpageUrl, HttpUtility.eRequestMethod.eGet, contentType: "application/json");

            if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {

                // GetPageList unwraps the "data" array; a body without it throws out of this
                // method.
                lstFBPage = FBPageCollection.GetPageList(responseData[(int)MOUtility.eResult.eData]);
            }
            return lstFBPage;
        }
        /// <summary>
        /// checking facebook instagram attach or not if attach then it wiill return instagram id
        /// </summary>
        /// <param name="acessToken"></param>
        /// <returns></returns>
        public static async Task<List<FBPageList>> GetFBUserAccountDetailForInstagram(string acessToken)
        {
            List<FBPageList> lstFBPage = null;
            // Adds instagram_business_account to the requested fields; pages with no linked
            // Instagram business account leave that property null on the resulting FBPageList.
            string fbpageUrl = string.Format("https://graph.facebook.com/me/accounts?fields=id,name,access_token,instagram_business_account&access_token={0}", acessToken);
            var responseData = await HttpUtility.MakeRequest(fbpageUrl, HttpUtility.eRequestMethod.eGet, contentType: "application/json");

            if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {


                lstFBPage = FBPageCollection.GetPageList(responseData[(int)MOUtility.eResult.eData]);
            }
            return lstFBPage;
        }



        /// <summary>
        /// Transfer Token to Server
        /// </summary>
        /// <param name="oauthtoken"></param>
        /// <returns></returns>
        public static async Task<string> GetTwitterToken(string oauthtoken)
        {
            // Null unless the access-token call reports "OK".
            string token = null;
            // Expects the input as "token|verifier". With fewer than two parts, acc[1] throws
            // IndexOutOfRangeException, which reaches the caller.
            string[] acc = oauthtoken.Split('|');
            string twitturl = string.Format("https://api.twitter.com/oauth/access_token?oauth_token={0}&oauth_verifier={1}", acc[0], acc[1]);
            var responseData = await HttpUtility.MakeRequest(twitturl, HttpUtility.eRequestMethod.ePost, contentType: "application/json");

            if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {
                // The response body is returned unparsed; callers must extract the token fields
                // themselves.
                token = responseData[(int)MOUtility.eResult.eData];
            }
            return token;
        }
        /// <summary>
        /// Transfer Token to Server
        /// </summary>
        /// <param name="oauthtoken"></param>
        /// <param name="redirect_uri"></param>
        /// <returns></returns>
        public static async Task<LinkedInList> GetLinkedInToken(string oauthtoken, string redirect_uri)
        {
            // Null unless the exchange reports "OK" and deserializes into LinkedInList.
            LinkedInList tokenDetail = null;
            // The authorization code is URL-encoded before it is placed in the query, and
            // redirect_uri must match the one used when the code was issued.
            string linkedinurl = string.Format("https://www.linkedin.com/oauth/v2/accessToken?grant_type=authorization_code&code={0}&redirect_uri={1}&client_id={2}&client_secret={3}", WebUtility.UrlEncode(oauthtoken), WebUtility.HtmlEncode(redirect_uri), SocialClientId.LinkedInconsumerKey, SocialClientId.LinkedInconsumerSecret);
            var responseData = await HttpUtility.MakeRequest(linkedinurl, HttpUtility.eRequestMethod.ePost, contentType: "application/x-www-form-urlencoded");

            if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {
                tokenDetail = JsonConvert.DeserializeObject<LinkedInList>(responseData[(int)MOUtility.eResult.eData]);
            }
            return tokenDetail;
        }

        
        /// <summary>
        /// using access token we got user id
        /// </summary>
        /// <param name="access_token"></param>
        /// <returns></returns>
        public static async Task<LinkedInUserList> GetLinkedUserDetails(string access_token)
        {
            LinkedInUserList userList = null;
            // The projection limits the response to id and the localized first and last names,
            // which are the three fields LinkedInUserList maps.
            string linkedinurl = "https://api.linkedin.com/v2/me?oauth2_access_token=" + access_token + "&projection=(id,localizedFirstName,localizedLastName)";
            var responseData = await HttpUtility.MakeRequest(linkedinurl, HttpUtility.eRequestMethod.eGet, contentType: "application/json");

            if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {

                userList = JsonConvert.DeserializeObject<LinkedInUserList>(responseData[(int)MOUtility.eResult.eData]);
            }
            return userList;
        }
        /// <summary>
        /// getting tumb access token
        /// </summary>
        /// <param name="oauthtoken"></param>
        /// <returns></returns>
        public static async Task<string> GetTumblrToken(string oauthtoken)
        {
            // Follows the same "token|verifier" convention and raw-body result as GetTwitterToken.
            string tumblrToken = null;
            // Input without a '|' separator throws when acc[1] is read, and there is no try block
            // to catch it.
            string[] acc = oauthtoken.Split('|');
            string tumblrUrl = string.Format("https://www.tumblr.com/oauth/access_token?oauth_token={0}&oauth_verifier={1}", acc[0], acc[1]);
            var responseData = await HttpUtility.MakeRequest(tumblrUrl, HttpUtility.eRequestMethod.ePost, contentType: "application/json");

            if (responseData[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {

                tumblrToken = responseData[(int)MOUtility.eResult.eData];
            }
            return tumblrToken;
        }


        readonly DateTime epochUtc = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    }
    /// <summary>
    /// Facebook List Collection object
    /// </summary>
    [Serializable()]
    public class FBPageCollection
    {
        /// <summary>
        /// Null values are skipped by Json.NET, so a missing array leaves this property null rather
        /// than an empty list.
        /// </summary>
        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<FBPageList> data { get; set; }


        /// <summary>
        /// Reads the "data" array out of a Graph response object and deserializes it into page
        /// entries. The initial empty list is always replaced. A response without "data" throws a
        /// NullReferenceException, and invalid JSON throws from JObject.Parse.
        /// </summary>
        public static List<FBPageList> GetPageList(string fbData)
        {
            List<FBPageList> lstfbPage = new List<FBPageList>();
            var fbJson = JObject.Parse(fbData);
            lstfbPage = JsonConvert.DeserializeObject<List<FBPageList>>(fbJson["data"].ToString());

            return lstfbPage;
        }

    }
    /// <summary>
    /// get each detailed properties of page list
    /// </summary>
    [Serializable()]
    public class FBPageList
    {
        /// <summary>
        /// For /me/accounts entries this holds the page's own access token, distinct from the user
        /// token used in the request.
        /// </summary>
        [JsonProperty("access_token", NullValueHandling = NullValueHandling.Ignore)]
        public string access_token { get; set; }

        [JsonProperty("category", NullValueHandling = NullValueHandling.Ignore)]
        public string category { get; set; }

        /// <summary>
        /// Each category reuses CategoryList, the same id and name model used for the /me response.
        /// </summary>
        [JsonProperty("category_list", NullValueHandling = NullValueHandling.Ignore)]
        public List<CategoryList> category_list { get; set; }
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string id { get; set; }
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string name { get; set; }
        /// <summary>
        /// Filled only when the Graph response includes a tasks array; skipped nulls leave it null.
        /// </summary>
        [JsonProperty("tasks", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> tasks { get; set; }
        /// <summary>
        /// Present only when the request asked for this field and the page has a linked Instagram
        /// business account; otherwise null.
        /// </summary>
        [JsonProperty("instagram_business_account", NullValueHandling = NullValueHandling.Ignore)]
        public InstagramBusinessAccount instagram_business_account { get; set; }
    }
    /// <summary>
    /// Holds only the id of the Instagram business account linked to a page. It has no JsonProperty
    /// attribute, so Json.NET binds "id" by property name.
    /// </summary>
    public class InstagramBusinessAccount
    {
        public string id { get; set; }
    }
    /// <summary>
    /// Category id List
    /// </summary>

    [Serializable()]
    public class CategoryList
    {
        /// <summary>
        /// Shared by page categories and the GetFBUserDetail result; both supply an id and a name.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string id { get; set; }
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string name { get; set; }
    }

    /// <summary>
    /// Token response from the LinkedIn code exchange. Json.NET converts a numeric expires_in into
    /// the string property.
    /// </summary>
    [Serializable()]
    public class LinkedInList
    {
        [JsonProperty("access_token", NullValueHandling = NullValueHandling.Ignore)]
        public string access_token { get; set; }

        [JsonProperty("expires_in", NullValueHandling = NullValueHandling.Ignore)]
        public string expires_in { get; set; }

    }

    /// <summary>
    /// Profile fields returned by GetLinkedUserDetails, matching the names in its projection
    /// parameter.
    /// </summary>
    [Serializable()]
    public class LinkedInUserList
    {
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public string id { get; set; }
        
        [JsonProperty("localizedFirstName", NullValueHandling = NullValueHandling.Ignore)]
        public string localizedFirstName { get; set; }
        [JsonProperty("localizedLastName", NullValueHandling = NullValueHandling.Ignore)]
        public string localizedLastName { get; set; }
    }

    /// <summary>
    /// Response of Google's authorization_code exchange. The id_token is present because the
    /// authorization URL requests the openid scope.
    /// </summary>
    [Serializable()]
    public class GoogleTokendetail
    {
        [JsonProperty("access_token", NullValueHandling = NullValueHandling.Ignore)]
        public string Access_token { get; set; }

        /// <summary>
        /// Lifetime of the access token in seconds, per OAuth 2.0; if the field is missing, the int
        /// stays at 0.
        /// </summary>
        [JsonProperty("expires_in", NullValueHandling = NullValueHandling.Ignore)]
        public int Expires_in { get; set; }
        /// <summary>
        /// Google includes this only in some exchanges; when absent, the property stays null
        /// because nulls are ignored.
        /// </summary>
        [JsonProperty("refresh_token", NullValueHandling = NullValueHandling.Ignore)]
        public string Refresh_token { get; set; }
        [JsonProperty("scope", NullValueHandling = NullValueHandling.Ignore)]
        public string Scope { get; set; }
        [JsonProperty("token_type", NullValueHandling = NullValueHandling.Ignore)]
        public string Token_type { get; set; }

        [JsonProperty("id_token", NullValueHandling = NullValueHandling.Ignore)]
        public string id_token { get; set; }

    }
    /// <summary>
    /// Wrapper for the My Business accounts response; accounts stays null if the response omits the
    /// array.
    /// </summary>
    [Serializable()]
    public class GoogleAccountCollection
    {
        [JsonProperty("accounts", NullValueHandling = NullValueHandling.Ignore)]
        public List<Account> accounts { get; set; }


    }

    [Serializable()]
    public class Account
    {
        /// <summary>
        /// The account's resource name, which GetLocationCollectionList takes as its path argument.
        /// </summary>
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string name { get; set; }

        [JsonProperty("accountName", NullValueHandling = NullValueHandling.Ignore)]
        public string accountName { get; set; }
        [JsonProperty("type", NullValueHandling = NullValueHandling.Ignore)]
        public string type { get; set; }
        /// <summary>
        /// Nested status object; State exposes just one status string.
        /// </summary>
        [JsonProperty("state", NullValueHandling = NullValueHandling.Ignore)]
        public State state { get; set; }
        [JsonProperty("profilePhotoUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string profilePhotoUrl { get; set; }

    }

    /// <summary>
    /// Plain holder for the account's status text; its property binds by name since it carries no
    /// JsonProperty attribute.
    /// </summary>
    [Serializable()]
    public class State
    {

        public String status { get; set; }
    }
}
