/*
 * Reads a project's social profile links and asks the builder service to scrape images from a
 * social page URL. Both methods send a filtered request through MOUtility.MakeRequest and read the
 * rows element from the second item of the returned JSON array.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenvoRo.Shared
{
    public class SocialLink
    {
        /// <summary>
        /// Values are service-side type IDs, not a sequence, so their declaration order does not
        /// follow their numbers.
        /// </summary>
        public enum eSocialLinkType
        {
            eNone  = 0,
            eFacebook = 5,
            eTwitter = 6,
            ePinterest = 11,
            eInstagram = 10,
            eMyspace = 14,
            eLinkedin = 13,
            eGoogleplaces = 18,
            eGoogleplus = 12,
            eFlickr = 2,
            eYelp = 3,
            eYoutube = 17,
            eTripadvisor = 15,
            eWeibo = 16,
            eHouzz = 7
        }

        public string URL { get; set; }

        /// <summary>
        /// Holds a numeric ID that matches the values of eSocialLinkType.
        /// </summary>
        public int SocialTypeID { get; set; }

        /// <summary>
        /// Returns null, not an empty list, when the request fails, throws, or has no rows element;
        /// callers must check for null.
        /// </summary>
        public static async Task<List<SocialLink>> GetSocial()
        {
            List<SocialLink> socialList = null;
            string url = MOApiUrls.CONTENT_DELIVERY_API + "/api/get";
            string filter = string.Format("ProjectID={0}", Customer.LoggedInCustomer.SelectedProject.ProjectID);
            try
            {
                var result = await MOUtility.MakeRequest(url, "GetSocial", filter, "ArticleRow", "websiteoutput");

                if (result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JArray resultArray = JArray.Parse(result[(int)MOUtility.eResult.eData]);
                    if (resultArray.Count > 1)
                    {
                        JArray resultObject = JArray.Parse(resultArray[1]["rows"].ToString());

                        socialList = JsonConvert.DeserializeObject<List<SocialLink>>(resultObject.ToString());
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            return socialList;
        }

        /// <summary>
        /// Asks for the first 10 images starting at index 1.
        /// </summary>
        public static async Task<List<string>> GetImageFromSocialURL(int socialMediaTypeID, string socialURL)
        {
            // Starts as an empty list, so unlike GetSocial this method never returns null.
            List<string> imageUrls = new List<string>();

            string url = MOApiUrls.BUILDER_API + "/api/get";
            // The social URL is escaped because it is placed inside the filter query string.
            string filter = string.Format("intSocialMediaType={0}&strURL={1}&strPageToken=&intStartIndex=1&intCount=10&yelpPageFlag=false", socialMediaTypeID, System.Uri.EscapeDataString(socialURL));
            try
            {
                var result = await MOUtility.MakeRequest(url, "_ScrapImages", filter, "BusObj", "builder");

                if (result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    JArray resultArray = JArray.Parse(result[(int)MOUtility.eResult.eData]);

                    if (resultArray.Count > 1)
                    {
                        JArray resultObject = JArray.Parse(resultArray[1]["rows"].ToString());
                        foreach (var item in resultObject)
                        {
                            // Each row must have an imageUrl field; if one is missing, the
                            // exception is caught below, and only the URLs collected up to that
                            // point are returned.
                            imageUrls.Add(item["imageUrl"].ToString());
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                System.Console.WriteLine(e);
            }
            return imageUrls;
        }
    }
}
