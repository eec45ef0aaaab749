/*
 * Keeps the signed-in customer in the static LoggedInCustomer and fetches or refreshes it from
 * remote APIs. Password login, one-time token login and restoring saved JSON all pass through
 * ParseCustomerInfo, and the two network logins clear LoggedInCustomer first, so a failed attempt
 * leaves it null. Once someone is signed in, UpdateAuthorizedProject and GetUserProfile send
 * AuthHeader, fill in projects or the profile, and rewrite the JsonCustomerInfo snapshot. Network
 * and parse failures are written to the console and reported as null or false rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenvoRo.Shared
{
    public class Customer
    {
        /// <summary>
        /// Null means nobody is signed in; it is set by the Authentic methods and
        /// OnlyEmailAuthentic, read by AuthHeader, DeviceInfo and the static helpers, and cleared
        /// by LogOut.
        /// </summary>
        public static Customer LoggedInCustomer;
        /// <summary>
        /// Private, so code outside this class can't create a Customer with new; instances come
        /// from ParseCustomerInfo. ProjectIndex starts at the first project.
        /// </summary>
        private Customer() { this.ProjectIndex = 0; }
       public string userID { get; set; }
        public string accessToken { get; set; }
        /// <summary>
        /// Token lifetime in seconds, counted from LastLoginUTCDate by IsAccessTokenExpired.
        /// </summary>
        public int expiresIn { get; set; }
        public DateTime LastLoginUTCDate { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public Profile UserProfileInfo { get; set; }
        public List<Project> projects { get; set; }
        /// <summary>
        /// Position of the chosen project in projects; SetSelectedProject only stores values inside
        /// the current list, but UpdateAuthorizedProject can replace the list later without
        /// resetting this index.
        /// </summary>
        public int ProjectIndex { get; set; }
        public bool IsAccessTokenExpired
        {
            get
            {
                // With LastLoginUTCDate 10:00:00 and expiresIn 3600, the token counts as expired
                // from just after 11:00:00. If LastLoginUTCDate was never set it holds
                // DateTime.MinValue, so this reports expired at once.
                return (DateTime.UtcNow > this.LastLoginUTCDate.AddSeconds(expiresIn));
            }
        }

        /// <summary>
        /// JsonIgnore keeps this derived value out of the JSON snapshot written to
        /// JsonCustomerInfo.
        /// </summary>
        [JsonIgnore]
        public Project SelectedProject
        {
            get
            {
                // An index at or past the end of the list, e.g. 4 with three projects, falls back
                // to the first project.
                if (projects != null && ProjectIndex < projects.Count)
                    return this.projects[this.ProjectIndex];
                else
                    return this.projects[0];
            }
        }

        [JsonIgnore]
        public bool IsPilotUser
        {
            get
            {
                // Compares the lower-cased Email against two fixed domain fragments; a match on
                // either one makes the customer a pilot user.
                return (Email.ToLower().Contains("@melrinex.example") || Email.ToLower().Contains("@mellatia.example"));
            }
        }

        public string AuthHeader
        {
            // Built from LoggedInCustomer rather than from this instance: userID "u1" and
            // accessToken "t9" give "u1:t9". UpdateAuthorizedProject and GetUserProfile pass it to
            // HttpUtility.MakeRequest.
            get { return string.Format("{0}:{1}", Customer.LoggedInCustomer.userID, Customer.LoggedInCustomer.accessToken); }
        }

        public void SetSelectedProject(int selection)
        {
            // Out-of-range values are ignored: with three projects, 0 to 2 are stored, while -1 or
            // 3 leave ProjectIndex as it was.
            if (projects != null && selection >= 0 && selection < projects.Count)
                ProjectIndex = selection;
        }

        public string Name { get; set; }
        /// <summary>
        /// Serialized form of the customer. ParseCustomerInfo stores the raw input here, and
        /// UpdateAuthorizedProject and GetUserProfile replace it with a fresh serialization of
        /// LoggedInCustomer.
        /// </summary>
        public string JsonCustomerInfo { get; set; }

        /// <summary>
        /// Restores a session from JSON such as JsonCustomerInfo without any request.
        /// LastLoginUTCDate is not set here, so the expiry check uses whatever value the JSON
        /// carried. Null, empty or "null" input leaves LoggedInCustomer null.
        /// </summary>
        public static Customer Authentic(string jsonCustomerInfo)
        {
            LoggedInCustomer = ParseCustomerInfo(jsonCustomerInfo);
            return LoggedInCustomer;
        }

        public static async Task<Customer> Authentic(string email, string password)
        {
             // Cleared first so that any failure below returns null.
             LoggedInCustomer = null;
             string url = MOApiUrls.WEBSITE_OUTPUT_API + "/api/get";
            // Each value is escaped so characters like & or = in the email or password can't split
            // the string or add fields.
            string parameters = string.Format("Email={0}&Password={1}&ClientID={2}", Uri.EscapeDataString(email), Uri.EscapeDataString(password), AppDetail.Instance.ClientID);

            try
            {
                var apiResponse = await MOUtility.MakeRequest(url, "Authenticate", parameters, "Authenticator", "websiteoutput");

                if (apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    // The data slot holds a JSON array. The customer object is read from the rows
                    // of its second element, and a shorter array is treated as a failed login.
                    JArray jArray = JArray.Parse(apiResponse[(int)MOUtility.eResult.eData]);

                    if (jArray.Count > 1)
                    {
                        var jsonRows = jArray[1]["rows"].ToString();
                        JObject parsedJObject = JObject.Parse(jsonRows);

                        //To Check Invalid Username and Password
                        var token = parsedJObject["accessToken"];
                        // A missing accessToken means the credentials were rejected, and
                        // LoggedInCustomer stays null.
                        if (token != null)
                        {
                            LoggedInCustomer = ParseCustomerInfo(parsedJObject.ToString());
                            // The login time is recorded only when the customer has at least one
                            // project. Otherwise LastLoginUTCDate keeps its deserialized value,
                            // DateTime.MinValue when absent, and IsAccessTokenExpired is true
                            // straight away.
                            if (LoggedInCustomer != null && LoggedInCustomer.projects != null && LoggedInCustomer.projects.Count > 0)
                            {
                                /*Token Creation Time is Recorded to obtain "Token Expired" situations*/
                                LoggedInCustomer.LastLoginUTCDate = DateTime.UtcNow;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception, including malformed JSON, is logged, and the method returns
                // LoggedInCustomer as it stands at that point.
                Console.WriteLine(exc);
            }

            return LoggedInCustomer;
        }
        public static async Task<Customer> OnlyEmailAuthentic(string tokenId)
        {
            // Cleared first, as in the password login, so a rejected token returns null.
            LoggedInCustomer = null;

            var url = MOApiUrls.RESELLER_API + "/v2/partner/" + AppDetail.Instance.PartnerID.ToString() + "/token/" + tokenId;

            try
            {
                var apiResponse = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.eGet,"", "X-Api-Key","");

                if (apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JObject jObject = JObject.Parse(apiResponse[(int)MOUtility.eResult.eData]);
                    // RootObject is the common response envelope. Only status 200 with message
                    // "Success" is accepted; any other answer leaves LoggedInCustomer null.
                    RootObject rootobject = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(jObject.ToString());

                    //To Check for Error Response
                    if (rootobject.status == 200 && rootobject.message == "Success")
                    {
                        var token = jObject["data"]["accessToken"];
                        if (token != null)
                        {
                            // Here the customer object sits under data, not in a rows array as in
                            // the password login. The login-time rule is the same.
                            LoggedInCustomer = ParseCustomerInfo(jObject["data"].ToString());
                            if (LoggedInCustomer != null && LoggedInCustomer.projects != null && LoggedInCustomer.projects.Count > 0)
                            {
                                /*Token Creation Time is Recorded to obtain "Token Expired" situations*/
                                LoggedInCustomer.LastLoginUTCDate = DateTime.UtcNow;
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }

            return LoggedInCustomer;
        }


        public static async Task<int> CheckLoginView()
        {
            // Magic-link login is the default. It is returned when no partner is configured, when
            // the request fails, or when the partner reports a sign-up type of zero or less.
            int authType = (int)(eSubscriptionPlanType.LOGINVIEW_MAGICLINK);

            // An empty PartnerID skips the request entirely.
            if (AppDetail.Instance.PartnerID != Guid.Empty)
            {
                var url = String.Format("{0}/v1/partner/{1}?scope=locale,links", MOApiUrls.RESELLER_API, AppDetail.Instance.PartnerID);

                try
                {
                    var apiResponse = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.eGet, "", "X-Api-Key", "");

                    if (apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                    {
                        JObject jObject = JObject.Parse(apiResponse[(int)MOUtility.eResult.eData]);
                        RootObject rootobject = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(jObject.ToString());

                        //To Check for Error Response
                        if (rootobject.status == 200 && rootobject.message == "Success")
                        {
                            var data = JObject.Parse(apiResponse[(int)MOUtility.eResult.eData])["data"];
                            var signupType = data["Signuptype"];

                            
                            // PartnerData and the localization are stored before the sign-up type
                            // is read, so they stay set even if converting Signuptype throws
                            // below.
                            AppDetail.Instance.PartnerData = JsonConvert.DeserializeObject<PartnerData>(data.ToString());

                            // Localization is looked up from the partner's Locale and LocaleURL. A
                            // null result is replaced by an empty LocalizationData.
                            AppDetail.Instance.LanguagePartner = await LocalizationData.GetLocalization(data["Locale"].ToString(), data["LocaleURL"].ToString());
                            if (AppDetail.Instance.LanguagePartner == null)
                                AppDetail.Instance.LanguagePartner = new LocalizationData();


                            // Example: Signuptype 2 returns 2, while 0 or -1 go back to the
                            // magic-link default.
                            authType = (Int32)signupType;
                            if (authType <= 0)
                            {
                                authType = (int)(eSubscriptionPlanType.LOGINVIEW_MAGICLINK);
                            }

                        }
                    }
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc);
                }
            }

            return authType;
        }

        public static async Task<bool> CheckEmailAuthentication(string email)
        {
            bool isSuccess = false;

            // The email is escaped because it becomes a path segment of the login URL.
            var url = MOApiUrls.RESELLER_API + "/v2/partner/" + AppDetail.Instance.PartnerID.ToString() + "/account/" + Uri.EscapeDataString(email) + "/login";

            try
            {
                var apiResponse = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.eGet, "", "X-Api-Key", "");
                

                if (apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JObject jObject = JObject.Parse(apiResponse[(int)MOUtility.eResult.eData]);
                    RootObject rootobject = Newtonsoft.Json.JsonConvert.DeserializeObject<RootObject>(jObject.ToString());

                    //To Check for Error Response
                    if (rootobject.status == 200 && rootobject.message == "Success")
                    {
                        string msg = JObject.Parse(apiResponse[(int)MOUtility.eResult.eData])["message"].ToString();
                        // Success needs both the envelope check above and a top-level message of
                        // exactly "Success". Any failure or exception gives false.
                        isSuccess = (msg.Equals("Success"));
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }

            return isSuccess;
        }


        private static Customer ParseCustomerInfo(string json)
    {
        Customer loggedInCustomer = null;
        // Null, empty and the literal text "null" all yield a null customer. Parsing into a
        // JObject first means input that isn't a JSON object throws here instead of being
        // deserialized.
        if (!string.IsNullOrEmpty(json) && json != "null")
        {
            JObject parsedJObject = JObject.Parse(json);
            loggedInCustomer = JsonConvert.DeserializeObject<Customer>(parsedJObject.ToString());
                // The raw input is kept unchanged, in the form Authentic(string) accepts.
                loggedInCustomer.JsonCustomerInfo = json;
        }
        return loggedInCustomer;
    }

        public static async Task<bool> ForgotPassword(string email)
        {
            bool isSuccess = false;

            string url = MOApiUrls.WEBSITE_OUTPUT_API + "/api/get";
            string parameters = string.Format("Email={0}", Uri.EscapeDataString(email));

            try
            {
                // The reply has the same shape as in the password login: a JSON array whose second
                // element carries rows. Here rows is an array whose first row gives status and
                // message.
                var apiResponse = await MOUtility.MakeRequest(url, "RecoverPassword", parameters, "BusObj", "websiteoutput");

                if (apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JArray jArray = JArray.Parse(apiResponse[(int)MOUtility.eResult.eData]);

                    if (jArray.Count > 1)
                    {
                        var jsonRows = jArray[1]["rows"].ToString();
                        JArray parsedJArray = JArray.Parse(jsonRows);
                        var statusValue = parsedJArray[0]["status"].ToString();
                        var message = parsedJArray[0]["message"].ToString();

                        // Success is decided only by that row's status being "OK".
                        isSuccess = (statusValue.Equals("OK"));
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
            }
            return isSuccess;
        }

        public static async Task<bool> UpdateAuthorizedProject()
        {
            bool isSuccess = false;

            try
            {
                // Asks for the first page of ten projects, with sale details included.
                string url = string.Format("{0}/api/project?pageNumber={1}&pageSize={2}&includeSale=1",
                    MOApiUrls.MELRINEX_API,
                    1,
                    10); //pagination parameters are number greater than zero, expected to be so long as #projects

                // Needs a signed-in customer. With LoggedInCustomer null, the exception is caught
                // and false is returned.
                var apiResponse = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.eGet, null, LoggedInCustomer.AuthHeader, "application/json");

                if (apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JObject parsedJObject = JObject.Parse(apiResponse[(int)MOUtility.eResult.eData]);
                    JArray projectsJArray = JArray.Parse(parsedJObject["data"].ToString());

                    // An empty list leaves the current projects untouched and returns false.
                    if(projectsJArray != null && projectsJArray.Count > 0)
                    {
                        Customer.LoggedInCustomer.projects = JsonConvert.DeserializeObject<List<Project>>(projectsJArray.ToString());
                        // Blanking the snapshot before serializing keeps the old JSON from being
                        // nested inside the new one; the result then becomes the new snapshot.
                        Customer.LoggedInCustomer.JsonCustomerInfo = "";

                        var strCustomer = JsonConvert.SerializeObject(Customer.LoggedInCustomer);
                        Customer.LoggedInCustomer.JsonCustomerInfo = strCustomer;

                        isSuccess = true;
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("UpdateAuthorizedProject:" + exc);
            }

            return isSuccess;
        }

        public static async Task<bool> GetUserProfile()
        {
            bool isSuccess = false;
            try
            {
                string url = string.Format("{0}/api/profile/{1}",
                    MOApiUrls.MELRINEX_API,
                    LoggedInCustomer.userID);

                var apiResponse = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.eGet, null, LoggedInCustomer.AuthHeader, "application/json");

                if (apiResponse[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JObject parsedJObject = JObject.Parse(apiResponse[(int)MOUtility.eResult.eData]);
                    JArray profileJArray = JArray.Parse(parsedJObject["data"].ToString());
                    if (profileJArray != null && profileJArray.Count > 0)
                    {
                        // Only the first element of the profile data array is used.
                        Customer.LoggedInCustomer.UserProfileInfo = JsonConvert.DeserializeObject<Profile>(profileJArray[0].ToString());
                        Customer.LoggedInCustomer.JsonCustomerInfo = "";

                        var strCustomer = JsonConvert.SerializeObject(Customer.LoggedInCustomer);
                        Customer.LoggedInCustomer.JsonCustomerInfo = strCustomer;

                        isSuccess = true;
                    }
                }
            }
            catch (Exception exc)
            {
                Console.WriteLine("GetUserProfile:" + exc);
            }

            return isSuccess;
        }

        public static bool CheckSiteIsLive()
        {
            bool isLiveSite = false;

            if (Customer.LoggedInCustomer != null && Customer.LoggedInCustomer.projects != null)
            {
                foreach (var project in Customer.LoggedInCustomer.projects)
                {
                    // A project counts as live when IsPublish equals 1, and the first one found
                    // ends the search. No customer or no project list gives false.
                    if(project.IsPublish == 1)
                    {
                        isLiveSite = true;
                        break;
                    }
                }
            }
            return isLiveSite;
        }

        public static int FilterLiveSite()
        {
            return Customer.LoggedInCustomer.projects.Count;
        }

        public static void SetSelectedProject()
        {
            if (Customer.LoggedInCustomer.projects.Count > 0)
            {
                var selectedProject = Customer.LoggedInCustomer.projects[0];
                for (int i = 0; i < Customer.LoggedInCustomer.projects.Count; i++)
                {
                    if (Customer.LoggedInCustomer.projects[i].Sale.SaleID == selectedProject.Sale.SaleID)
                    {
                        Customer.LoggedInCustomer.SetSelectedProject(i);
                        break;
                    }
                }
            }
        }

        public static List<Project> GetLiveSite()
        {
            var liveSiteProject = new List<Project>();
            // Copies every project into a new list, so callers can add or remove items without
            // changing LoggedInCustomer.projects.
            foreach (var project in Customer.LoggedInCustomer.projects)
            {
                    liveSiteProject.Add(project);
            }

            return liveSiteProject;
        }

        public static void LogOut()
        {
            Customer.LoggedInCustomer = null;
            // After the customer is cleared, the API base addresses are reset from
            // AppConfig.BUILD_ENVIRONMENT.
            MOApiUrls.SetURLs(AppConfig.BUILD_ENVIRONMENT);
        }
    }

    /// <summary>
    /// Profile record returned by GetUserProfile and stored in UserProfileInfo. Its property names
    /// match the JSON fields it is deserialized from.
    /// </summary>
    public class Profile
	{
		public Guid ProfileID { get; set; }
		public string UserName { get; set; }
		public int UserTypeID { get; set; }
		public string Email { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public string Description { get; set; }
		public string Company { get; set; }
		public int UserStatusTypeID { get; set; }
		public int TimeZoneTypeID { get; set; }
		public Guid PhotoFileID { get; set; }
		public Guid LogoFileID { get; set; }
		public Guid CreatedUserID { get; set; }
		public Guid ResetPasswordID { get; set; }
		public string Phone { get; set; }
		public string StaffUserKey { get; set; }
		public int CityID { get; set; }
		public string PhotoFileURL { get; set; }
		public string LogoFileURL { get; set; }
		public int IsPreDiy{ get; set; }
        public string Locale { get; set; }
    }
}
