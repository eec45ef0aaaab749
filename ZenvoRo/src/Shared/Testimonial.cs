/*
 * Asks the content delivery service for a project's surveys and reduces the answer to one status
 * word. GetTestimonialStatus sends a GetSurveyByProjectID call through MOUtility.MakeRequest, then
 * reads the body as a two-element JSON array. Element 0 is deserialised into Testimonial to check
 * its inner Status, and element 1's "rows" into a list of TestimonialList. The caller gets a
 * dictionary whose only key, "Status", holds the outcome.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenvoRo.Shared
{
    /// <summary>
    /// Binds the status element of the survey response. With no JsonProperty attributes, Json.NET
    /// matches these properties to JSON keys by name, ignoring case.
    /// </summary>
    public class Testimonial
    {
        public string Status { get; set; }

        public string Message { get; set; }

        public string TotalCount { get; set; }

        public List<TestimonialList> List { get; set; }
    }

    [Serializable]
    public class TestimonialList
    {
        [JsonProperty("surveyid")]
        public string SurveyID { get; set; }

        [JsonProperty("projectid")]
        public string ProjectID { get; set; }

        [JsonProperty("isautosyndicate")]
        public int IsAutoSyndicate { get; set; }

        [JsonProperty("autosyndicaterating")]
        public int AutoSyndicateRating { get; set; }

        /// <summary>
        /// Excluded from JSON, so deserialised rows always leave it at DateTime.MinValue until code
        /// sets it.
        /// </summary>
        [JsonIgnore]
        public DateTime PublishedDate { get; set; }

        [JsonProperty("tryoutphone")]
        public string TryoutPhone { get; set; }

        [JsonProperty("ispublishednow")]
        public int IsPublishedNow { get; set; }

        [JsonProperty("socialsettings")]
        public string SocialSettings { get; set; }

        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("isnew")]
        public bool IsNew { get; set; }

        [JsonProperty("totalcount")]
        public string TotalCount { get; set; }

        /// <summary>
        /// Returns Status as "Addrecipient" when the project has surveys, "Testimonial" when it has
        /// none, and "Fail" on any error.
        /// </summary>
        public static async Task<Dictionary<string,string>> GetTestimonialStatus(string Projectid)
        {
            Dictionary<string, string> status = new Dictionary<string, string>();
            // Seeded so the key exists from the start. Every branch below then overwrites it
            // through the indexer rather than Add, which would throw on the duplicate key.
            status.Add("Status", "");
            string requestUrl = MOApiUrls.CONTENT_DELIVERY_API + "/api/get";
            // Only the first page of 20 surveys is requested; one row is enough to decide the
            // status.
            string parameters = string.Format("ProjectID={0}&SurveyID=&StatusTypeID=0&SearchText=&PageNo=1&PageSize=20&SortBy=&SortDirection=0", Projectid);

            var dictResult = await MOUtility.MakeRequest(requestUrl, "GetSurveyByProjectID",
                                                          parameters, "Social.Survey.SurveyRow", "dashboard");
            // Key 1 holds the HTTP status name, so only an HTTP 200 reaches parsing; a null result
            // from a failed request drops to Fail.
            if (dictResult != null && dictResult[(int)MOUtility.eResult.eStatus].Equals("OK"))
            {
                // Malformed JSON, a missing element 1 or a missing "rows" key is not caught here;
                // each faults the returned task instead of producing Fail.
                var jsonJtoken = JToken.Parse(dictResult[(int)MOUtility.eResult.eData]);
                // The response is expected as an array: element 0 carries status, element 1
                // carries "rows".
                if ((jsonJtoken is JArray))
                {
                    var JarrayList = JArray.Parse(dictResult[(int)MOUtility.eResult.eData]);
                    var jObj = JObject.Parse(JarrayList[0].ToString());
                    Testimonial Obj = JsonConvert.DeserializeObject<Testimonial>(jObj.ToString());

                    // A 200 response with an inner status other than "OK" still counts as failure.
                    if(Obj.Status == "OK")
                    {
                        var rowsArray = JArray.Parse(JarrayList[1]["rows"].ToString());
                        var _tList = JsonConvert.DeserializeObject<List<TestimonialList>>(rowsArray.ToString());
                             // Example: one survey row gives Count 1 and Addrecipient; an empty
                             // rows array gives Count 0 and Testimonial.
                             if(_tList.Count > 0 )
                        {
                            status["Status"] = "Addrecipient";
                        } else
                        {
                            status["Status"] = "Testimonial";
                        }
                        

                    } else
                    {
                        status["Status"] = "Fail";
                    }

                }else
                {
                    status["Status"] = "Fail";
                }
            } else
            {
                status["Status"] = "Fail";
            }
            return status;

        }
    }

}
