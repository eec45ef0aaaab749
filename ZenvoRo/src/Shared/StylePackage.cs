/*
 * Applies a style package with primary and secondary colors to the site through the builder
 * service. The request is fire-and-forget: the result is not read, and errors are only written to
 * the console.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
namespace ZenvoRo.Shared
{
    public class StylePackage
    {
        /// <summary>
        /// Declared async void, so callers cannot await it or learn whether the request worked.
        /// Null colors are sent as empty strings.
        /// </summary>
        public static async void SetStylePackage(System.Guid stylePackageID, string primaryColor, string secondaryColor)
        {
            string url = MOApiUrls.BUILDER_API + "/api/get";
            string filter = string.Format("StylePackageID={0}&HexPrimaryColor={1}&HexSecondaryColor={2}",stylePackageID, primaryColor ?? string.Empty, secondaryColor ?? string.Empty);
            try
            {
                var result = await MOUtility.MakeRequest(url, "ApplyStylePackageToSiteFromPulse", filter, "BusObj", "builder");

            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }

        }
    }
}
