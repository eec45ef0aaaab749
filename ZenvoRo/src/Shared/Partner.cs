/*
 * Creates a new partner account. When all six inputs are non-empty, it posts them as JSON along
 * with the partner's trial days and a base-plan flag, and returns the parsed ResponseData.
 * Otherwise, or on failure, it returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenvoRo.Shared
{
    public class Partner
    {
        public static async Task<ResponseData> CreateAccount(string name, string fName, string lName, string phone, string email, string password)
        {
            ResponseData apiResponse = null;

            if (!string.IsNullOrEmpty(name) &&
               !string.IsNullOrEmpty(fName) &&
               !string.IsNullOrEmpty(lName) &&
               !string.IsNullOrEmpty(phone) &&
               !string.IsNullOrEmpty(email) &&
               !string.IsNullOrEmpty(password))
            {
                var url = string.Format("{0}/v1/partner/{1}/account", MOApiUrls.RESELLER_API, AppDetail.Instance.PartnerID);
                // PartnerData must already be loaded, as CheckLoginView does. This dictionary is
                // built outside the try, so a null PartnerData throws to the caller.
                var dict = new Dictionary<string, object>()
                {
                              {"name",name},
                              {"firstName", fName },
                              {"lastName", lName },
                              {"phone",phone },
                              {"email",email },
                              {"passwd",password},
                              {"trailDays", AppDetail.Instance.PartnerData.Trail },
                              {"isBasePlan", true }
                };

                try
                {
                    var apiResponse1 = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.ePost, Newtonsoft.Json.JsonConvert.SerializeObject(dict), "X-Api-Key", "application/json");
                    // The status slot isn't checked: whenever the response has more than one
                    // entry, the data slot is parsed as ResponseData.
                    if (apiResponse1.Count > 1)
                    {
                        apiResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseData>(apiResponse1[(int)MOUtility.eResult.eData]);
                    }
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc);
                }

            }
            return apiResponse;
        }
    }
}
