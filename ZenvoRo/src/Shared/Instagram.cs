/*
 * Sends the Instagram login and challenge steps to the MELRINEX API and maps each reply to
 * InstagramResponse. Each of the four methods builds a JSON body with the selected project's
 * ProjectID and the user's credentials. It posts the body through HttpUtility.MakeRequest with the
 * logged-in customer's auth header and deserializes the reply only when the status name is "OK".
 * InstagramData exposes flags that compare each data entry's Result with three fixed strings.
 */
using Newtonsoft.Json;
using ZenvoRo.Shared.ENM;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// Wraps the Instagram connect flow on the MELRINEX API: login, then take, resend or validate a
    /// challenge when the login is flagged.
    /// </summary>
    public class Instagram
    {
        public static async Task<InstagramResponse> Login(string username, string password)
        {
            InstagramResponse igResponse = null;

            string requestUrl = string.Format("{0}/api/social/ig/login", MOApiUrls.MELRINEX_API);

            // Customer.LoggedInCustomer and its SelectedProject must be set before this call.
            // Otherwise reading ProjectID throws before any request is sent, and nothing here
            // catches it.
            var dict = new Dictionary<string, object>
            {
                ["ProjectID"] = Customer.LoggedInCustomer.SelectedProject.ProjectID,
                ["username"] = username,
                ["Passwd"] = password
            };

            var dictResult = await HttpUtility.MakeRequest(requestUrl,
                HttpUtility.eRequestMethod.ePost,
                JsonConvert.SerializeObject(dict),
                Customer.LoggedInCustomer.AuthHeader,
                "application/json");

            // A null dictionary (the request threw) or any other status, such as "BadRequest",
            // leaves igResponse null.
            if (dictResult != null && dictResult[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {
                igResponse = JsonConvert.DeserializeObject<InstagramResponse>(dictResult[(int)MOUtility.eResult.eData]);
            }

            return igResponse;
        }

        /// <summary>
        /// Sends the login fields plus ChallengeType.
        /// </summary>
        public static async Task<InstagramResponse> TakeChallenge(string username, string password, string challengeType)
        {
            InstagramResponse igResponse = null;

            string requestUrl = string.Format("{0}/api/social/ig/takechallenge/{1}", MOApiUrls.MELRINEX_API, Guid.Empty);

            var dict = new Dictionary<string, object>
            {
                ["ProjectID"] = Customer.LoggedInCustomer.SelectedProject.ProjectID,
                ["username"] = username,
                ["Passwd"] = password,
                ["ChallengeType"] = challengeType
            };

            var dictResult = await HttpUtility.MakeRequest(requestUrl,
                HttpUtility.eRequestMethod.ePost,
                JsonConvert.SerializeObject(dict),
                Customer.LoggedInCustomer.AuthHeader,
                "application/json");

            if (dictResult != null && dictResult[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {
                igResponse = JsonConvert.DeserializeObject<InstagramResponse>(dictResult[(int)MOUtility.eResult.eData]);
            }

            return igResponse;
        }

        /// <summary>
        /// Uses the same body as TakeChallenge; only the endpoint path differs.
        /// </summary>
        public static async Task<InstagramResponse> ResendChallenge(string username, string password, string challengeType)
        {
            InstagramResponse igResponse = null;

            string requestUrl = string.Format("{0}/api/social/ig/resendchallenge/{1}", MOApiUrls.MELRINEX_API, Guid.Empty);

            var dict = new Dictionary<string, object>
            {
                ["ProjectID"] = Customer.LoggedInCustomer.SelectedProject.ProjectID,
                ["username"] = username,
                ["Passwd"] = password,
                ["ChallengeType"] = challengeType
            };

            var dictResult = await HttpUtility.MakeRequest(requestUrl,
                HttpUtility.eRequestMethod.ePost,
                JsonConvert.SerializeObject(dict),
                Customer.LoggedInCustomer.AuthHeader,
                "application/json");

            if (dictResult != null && dictResult[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {
                igResponse = JsonConvert.DeserializeObject<InstagramResponse>(dictResult[(int)MOUtility.eResult.eData]);
            }

            return igResponse;
        }

        /// <summary>
        /// Adds the user-entered VerifyCode to the challenge fields.
        /// </summary>
        public static async Task<InstagramResponse> ValidateChallenge(string username, string password, string verifyCode, string challengeType)
        {
            InstagramResponse igResponse = null;

            string requestUrl = string.Format("{0}/api/social/ig/validatechallenge/{1}", MOApiUrls.MELRINEX_API, Guid.Empty);

            var dict = new Dictionary<string, object>
            {
                ["ProjectID"] = Customer.LoggedInCustomer.SelectedProject.ProjectID,
                ["username"] = username,
                ["Passwd"] = password,
                ["ChallengeType"] = challengeType,
                ["VerifyCode"] = verifyCode
            };

            var dictResult = await HttpUtility.MakeRequest(requestUrl,
                HttpUtility.eRequestMethod.ePost,
                JsonConvert.SerializeObject(dict),
                Customer.LoggedInCustomer.AuthHeader,
                "application/json");

            if (dictResult != null && dictResult[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {
                igResponse = JsonConvert.DeserializeObject<InstagramResponse>(dictResult[(int)MOUtility.eResult.eData]);
            }

            return igResponse;
        }
    }

    /// <summary>
    /// With NullValueHandling.Ignore, a JSON null leaves the property at its default: an empty
    /// Guid, 0, null or DateTime.MinValue.
    /// </summary>
    public class InstagramResponse
    {
        [JsonProperty("ID", NullValueHandling = NullValueHandling.Ignore)]
        public Guid ID { get; set; }

        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)]
        public int Status { get; set; }

        [JsonProperty("message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        [JsonProperty("data", NullValueHandling = NullValueHandling.Ignore)]
        public List<InstagramData> Data { get; set; }

        [JsonProperty("RequestDate", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime RequestDate { get; set; }
    }

    /// <summary>
    /// The three constants are the Result values the flags below test for.
    /// </summary>
    public class InstagramData
    {
        public const string SUCCESS = "Success";
        public const string HANDLE_CHALLENGE = "HandleChallenge";
        public const string SEND_CHALLENGE = "SendChallenge";

        public string ChallengeType { get; set; }

        public string Result { get; set; }

        public string ChallengeMessage { get; set; }

        /// <summary>
        /// The comparisons are exact and case-sensitive. A null or unrecognised Result makes all
        /// three flags false.
        /// </summary>
        public bool IsSuccess { get { return Result == SUCCESS; } }

        public bool IsHandleChallenge { get { return Result == HANDLE_CHALLENGE; } }

        public bool IsSendChallenge { get { return Result == SEND_CHALLENGE; } }        
    }

}
