/*
 * Holds the result keys shared with HttpUtility.MakeRequest, an email format check, and a wrapper
 * that posts a method-call envelope through HttpUtility.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZenvoRo.Shared;
using System.Threading.Tasks;

namespace ZenvoRo.Shared
{
    public class MOUtility
    {
        /// <summary>
        /// These are the keys of the dictionary HttpUtility.MakeRequest returns: 1 is the status
        /// name and 2 is the body.
        /// </summary>
        public enum eResult { eStatus = 1, eData = 2 }
        public static bool IsEmailValid(string email)
        {
            Regex regex = new Regex(@"^([0-9a-zA-Z]([-\.\w]*[0-9a-zA-Z])*@([0-9a-zA-Z][-\w]*[0-9a-zA-Z]\.)+[a-zA-Z]{2,9})$");
            return regex.IsMatch(email);
        }

        public static async Task<Dictionary<int, string>> MakeRequest(string requestURL, string methodName, string parameters, string dataType, string host)
        {
            // The same parameters string is sent under both "parameters" and "params". The
            // typefields list holds one entry asking for all columns of dataType.
            var dict = new Dictionary<string, object>
            {
                ["method"] = methodName,
                ["format"] = "json",
                ["parameters"] = parameters,
                ["params"] = parameters,
                ["host"] = host,
                ["typefields"] = new List<Dictionary<string, object>>
                {
                    new Dictionary<string, object>
                    {
                        ["DataType"] = dataType,
                        ["Columns"] = "*"
                    }
                },
            };

            // With no logged-in customer, the auth string is empty, so HttpUtility adds no auth
            // header.
            string authHeader = Customer.LoggedInCustomer == null ? string.Empty : Customer.LoggedInCustomer.AuthHeader;

            try
            {
                return await HttpUtility.MakeRequest(requestURL, HttpUtility.eRequestMethod.ePost,
                                                      JsonConvert.SerializeObject(dict), authHeader,
                                                      "application/json");
            }
            catch (Exception exc)
            {
                Console.WriteLine(exc);
                // A null result also comes back when HttpUtility itself caught an error, so
                // callers see one null for both cases.
                return null;
            }
        }
    }
}
