/*
 * Holds a project's sale record and refreshes it from the API. UpdateSaleStatus reads the sale ID
 * from the logged-in customer's selected project and stores the first returned row back on that
 * project's Sale property. It has no exception handling, so request and parsing errors reach the
 * caller.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ZenvoRo.Shared
{
    public class Sale
    {
        public System.Guid SaleID { get; set; }

        public System.Guid BusinessID { get; set; }

        public System.Guid CustomerID { get; set; }

        public int StageID { get; set; }

        public string SF_OpportunityID { get; set; }

        /// <summary>
        /// Sends the user ID as a JSON body with a GET request. It returns false when no customer
        /// is logged in, when the call is not OK, or when the data array is empty. When several
        /// rows come back, only the first is kept.
        /// </summary>
        public static async Task<bool> UpdateSaleStatus()
        {
            bool isUpdated = false;
            if (Customer.LoggedInCustomer != null)
            {
                string url = string.Format("{0}/api/sale/{1}", MOApiUrls.MOPRO_API, Customer.LoggedInCustomer.SelectedProject.SaleID);

                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("userid", Customer.LoggedInCustomer.userID);
               

                var result = await HttpUtility.MakeRequest(url, HttpUtility.eRequestMethod.eGet, JsonConvert.SerializeObject(param), Customer.LoggedInCustomer.AuthHeader, "application/json");
                if (result != null && result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    // Checked again after the await, in case the customer logged out while the
                    // request was running.
                    if (Customer.LoggedInCustomer != null)
                    {
                        JObject saleResult = JObject.Parse(result[(int)MOUtility.eResult.eData]);

                        JArray saleRows = JArray.Parse(saleResult["data"].ToString());

                        if(saleRows != null && saleRows.Count > 0)
                        {
                            Customer.LoggedInCustomer.SelectedProject.Sale = JsonConvert.DeserializeObject<Sale>(saleRows[0].ToString());
                            isUpdated = true;
                        }
                        
                    }
                }
            }
            return isUpdated;
        }
    }
}
