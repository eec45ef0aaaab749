/*
 * Defines TileDetail, one dashboard navigation tab as the administration API sends it, and
 * TileList, a response envelope with status, message and rows. TileList.GetTileDetail sends the
 * logged-in customer's project and user ids to that API. It expects a JSON array whose first
 * element is a status header and whose second holds the rows. It keeps the dashboard tabs of
 * chosen plan types, applies localized tab names, and returns the kept tiles serialized back to a
 * JSON string. It reads shared state from Customer.LoggedInCustomer, so a customer with a selected
 * project must be set before the call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenvoRo.Shared
{
    [Serializable]
    public class TileDetail
    {
        #region -------------dashbord Params-------------

        /// <summary>
        /// NullValueHandling.Ignore leaves null properties out when serializing, and skips a JSON
        /// null when reading, so the property keeps its default; for the int properties this means
        /// a null becomes 0 instead of failing the read.
        /// </summary>
        [JsonProperty("SaleID", NullValueHandling = NullValueHandling.Ignore)]
        public string SaleID { get; set; }

        [JsonProperty("ParentNavTabID", NullValueHandling = NullValueHandling.Ignore)]
        public string ParentNavTabID { get; set; }

        /// <summary>
        /// GetTileDetail may overwrite this server-supplied name with a localized one.
        /// </summary>
        [JsonProperty("TabName", NullValueHandling = NullValueHandling.Ignore)]
        public string TabName { get; set; }

        [JsonProperty("TourDescription", NullValueHandling = NullValueHandling.Ignore)]
        public string TourDescription { get; set; }

        /// <summary>
        /// Dashboard tiles are sorted by this value in ascending order.
        /// </summary>
        [JsonProperty("SeqNo", NullValueHandling = NullValueHandling.Ignore)]
        public int SeqNo { get; set; }

        [JsonProperty("SeoUrlParam", NullValueHandling = NullValueHandling.Ignore)]
        public string SeoUrlParam { get; set; }

        [JsonProperty("IconCls", NullValueHandling = NullValueHandling.Ignore)]
        public string IconCls { get; set; }

        [JsonProperty("RingCls", NullValueHandling = NullValueHandling.Ignore)]
        public string RingCls { get; set; }

        [JsonProperty("Url", NullValueHandling = NullValueHandling.Ignore)]
        public string Url { get; set; }

        /// <summary>
        /// A value of exactly "External" admits a dashboard tab whatever its PlanTypeID.
        /// </summary>
        [JsonProperty("Host", NullValueHandling = NullValueHandling.Ignore)]
        public string Host { get; set; }

        [JsonProperty("RenderAction", NullValueHandling = NullValueHandling.Ignore)]
        public string RenderAction { get; set; }

        [JsonProperty("RequireAlias", NullValueHandling = NullValueHandling.Ignore)]
        public string RequireAlias { get; set; }

        [JsonProperty("ContentTypeID", NullValueHandling = NullValueHandling.Ignore)]
        public int ContentTypeID { get; set; }

        [JsonProperty("ContentID", NullValueHandling = NullValueHandling.Ignore)]
        public string ContentID { get; set; }

        [JsonProperty("KeywordContentID", NullValueHandling = NullValueHandling.Ignore)]
        public string KeywordContentID { get; set; }

        [JsonProperty("ImageContentID", NullValueHandling = NullValueHandling.Ignore)]
        public string ImageContentID { get; set; }

        [JsonProperty("BgUrl", NullValueHandling = NullValueHandling.Ignore)]
        public string BgUrl { get; set; }

        [JsonProperty("Pattern", NullValueHandling = NullValueHandling.Ignore)]
        public string Pattern { get; set; }

        [JsonProperty("GroupNavTabID", NullValueHandling = NullValueHandling.Ignore)]
        public string GroupNavTabID { get; set; }

        /// <summary>
        /// Only tiles whose value equals TileLinkTypeID.DashboardTab survive the filters in
        /// GetTileDetail.
        /// </summary>
        [JsonProperty("LinkTypeID", NullValueHandling = NullValueHandling.Ignore)]
        public int LinkTypeID { get; set; }

        [JsonProperty("ContainerCls", NullValueHandling = NullValueHandling.Ignore)]
        public string ContainerCls { get; set; }

        [JsonProperty("ContainerTypeID", NullValueHandling = NullValueHandling.Ignore)]
        public int ContainerTypeID { get; set; }

        /// <summary>
        /// Compared against TilePlanTypeID values; it decides both which tiles are kept and which
        /// localized name is applied.
        /// </summary>
        [JsonProperty("PlanTypeID", NullValueHandling = NullValueHandling.Ignore)]
        public int PlanTypeID { get; set; }

        [JsonProperty("ProjectNavTabMapID", NullValueHandling = NullValueHandling.Ignore)]
        public string ProjectNavTabMapID { get; set; }

        [JsonProperty("ProjectID", NullValueHandling = NullValueHandling.Ignore)]
        public string ProjectID { get; set; }

        [JsonProperty("NavTabID", NullValueHandling = NullValueHandling.Ignore)]
        public string NavTabID { get; set; }

        [JsonProperty("IsLocked", NullValueHandling = NullValueHandling.Ignore)]
        public int IsLocked { get; set; }

        [JsonProperty("LockedReason", NullValueHandling = NullValueHandling.Ignore)]
        public string LockedReason { get; set; }

        /// <summary>
        /// GetTileDetail drops dashboard tiles where this equals 1; any other value keeps them.
        /// </summary>
        [JsonProperty("IsHidden", NullValueHandling = NullValueHandling.Ignore)]
        public int IsHidden { get; set; }

        [JsonProperty("ID", NullValueHandling = NullValueHandling.Ignore)]
        public string ID { get; set; }

        [JsonProperty("Type", NullValueHandling = NullValueHandling.Ignore)]
        public string Type { get; set; }
        #endregion

        [JsonProperty("IsNew", NullValueHandling = NullValueHandling.Ignore)]
        public bool IsNew { get; set; }
    }

    [Serializable]
    public class TileList
    {
        /// <summary>
        /// In the header element both Status and Message must match exact strings, or GetTileDetail
        /// returns an empty string.
        /// </summary>
        [JsonProperty("Status", NullValueHandling = NullValueHandling.Ignore)]
        public string Status { get; set; }

        [JsonProperty("Message", NullValueHandling = NullValueHandling.Ignore)]
        public string Message { get; set; }

        /// <summary>
        /// GetTileDetail does not fill this property; it reads the "rows" member of the second
        /// array element directly.
        /// </summary>
        [JsonProperty("rows", NullValueHandling = NullValueHandling.Ignore)]
        public List<TileDetail> Rows { get; set; }

        /// <summary>
        /// Yields the filtered tiles as a JSON array string, "[]" when every row is filtered out,
        /// or "" when the response is not usable.
        /// </summary>
        public static async Task<string> GetTileDetail()
        {
            List<TileDetail> allTiles = new List<TileDetail>();
            string tilesJson = "";
            // Every call goes to the same get endpoint; the service is chosen by the "GetNavTabs"
            // argument passed below.
            string tileAPIUrl = MOApiUrls.ADMINISTRATION_API + "/api/get";
            // This runs before the try block, so a missing customer or selected project throws out
            // of the method instead of producing an empty string.
            var dataToSend = string.Format("ProjectID={0}&UserID={1}&IsPhone=flase", Customer.LoggedInCustomer.SelectedProject.ProjectID, Customer.LoggedInCustomer.userID);
            try
            {
                Dictionary<int, string> result;
                result = await MOUtility.MakeRequest(tileAPIUrl, "GetNavTabs", dataToSend, "ProjectNavTabMapRow", "administration");
                // The Dictionary indexer throws if the eStatus key is absent, and the catch below
                // turns that into an empty result.
                if (result[(int)MOUtility.eResult.eStatus].Equals("OK"))
                {
                    // The first parse only checks the shape; an object or any other non-array
                    // response leaves tilesJson empty, and invalid JSON throws into the catch.
                    var responses = JToken.Parse(result[(int)MOUtility.eResult.eData]);
                    if (responses is JArray)
                    {
                        var jResult = JArray.Parse(result[(int)MOUtility.eResult.eData]);
                        // At least two elements are needed: index 0 is the header and index 1
                        // carries the rows.
                        if (jResult.Count > 1)
                        {
                            var header = JsonConvert.DeserializeObject<TileList>(jResult[0].ToString());
                            // A null Status or Message throws here and is caught, so it also ends
                            // with an empty string.
                            if (header.Status.Equals("OK") && header.Message.Equals("Good Job."))
                            {
                                // If the second element has no "rows" member, the ToString call
                                // fails and the catch handles it.
                                allTiles = JsonConvert.DeserializeObject<List<TileDetail>>(jResult[1]["rows"].ToString());
                                // The parentheses group the plan-type and External-host tests, so
                                // LinkTypeID must still be DashboardTab; an External tile with
                                // another LinkTypeID is dropped.
                                List<TileDetail> lstDashboardTiles = (from tile in allTiles
                                                                      where (tile.PlanTypeID == (int)TilePlanTypeID.FiveStarReviews || tile.PlanTypeID == (int)TilePlanTypeID.EmailMarketing || tile.PlanTypeID == (int)TilePlanTypeID.SocialConnect ||
                                                                     tile.PlanTypeID == (int)TilePlanTypeID.SocialCalendar || tile.PlanTypeID == (int)TilePlanTypeID.Listing360 || tile.PlanTypeID == (int)TilePlanTypeID.Reputation ||
                                                                     tile.PlanTypeID == (int)TilePlanTypeID.EmailAddon || tile.PlanTypeID == (int)TilePlanTypeID.Conversations || "External".Equals(tile.Host)) && tile.LinkTypeID == (int)TileLinkTypeID.DashboardTab
                                                                      orderby tile.SeqNo
                                                                      select tile).ToList();
                                // This list covers six of the eight plan types, leaving out
                                // SocialConnect, Conversations and External hosts, and is only
                                // used to test whether it is empty; it is built before hidden
                                // tiles are removed, so a hidden FiveStarReviews tile still
                                // counts.
                                List<TileDetail> lstScrollableDashboardTiles = (from tile in allTiles
                                                                                where (tile.PlanTypeID == (int)TilePlanTypeID.FiveStarReviews || tile.PlanTypeID == (int)TilePlanTypeID.EmailMarketing ||
                                                                               tile.PlanTypeID == (int)TilePlanTypeID.SocialCalendar || tile.PlanTypeID == (int)TilePlanTypeID.Listing360 || tile.PlanTypeID == (int)TilePlanTypeID.Reputation ||
                                                                               tile.PlanTypeID == (int)TilePlanTypeID.EmailAddon) && tile.LinkTypeID == (int)TileLinkTypeID.DashboardTab
                                                                                orderby tile.SeqNo
                                                                                select tile).ToList();
                                // Hidden tiles are removed only from the list that gets returned.
                                lstDashboardTiles.RemoveAll(t => t.IsHidden == 1);
                                // With none of the six scrollable types present, the SocialConnect
                                // tile is dropped; if there are two, only the first goes.
                                if (lstScrollableDashboardTiles.Count <= 0)
                                {
                                    var socialConnect = lstDashboardTiles.FirstOrDefault(de => de.PlanTypeID == (int)TilePlanTypeID.SocialConnect);
                                    // When no SocialConnect tile exists, FirstOrDefault gives null
                                    // and List.Remove(null) finds nothing, so the list is
                                    // unchanged.
                                    lstDashboardTiles.Remove(socialConnect);
                                }
                                // Without a language project, tiles keep the TabName the server
                                // sent.
                                if (Customer.LoggedInCustomer.SelectedProject.LanguageProject != null)
                                {
                                    LocalizationData languageProject = Customer.LoggedInCustomer.SelectedProject.LanguageProject;
                                    foreach (TileDetail detailTile in lstDashboardTiles)
                                    {
                                        // Each case replaces TabName only when its localized
                                        // string is non-empty; tiles admitted only through an
                                        // External host with another plan type match no case and
                                        // keep their name.
                                        switch (detailTile.PlanTypeID)
                                        {
                                            case (int)TilePlanTypeID.FiveStarReviews:
                                                if (!string.IsNullOrEmpty(languageProject.fivestar_reviews))
                                                {
                                                    detailTile.TabName = languageProject.fivestar_reviews;
                                                }
                                                break;
                                            // EmailMarketing tiles take their name from the
                                            // competition field, not from an email-named one.
                                            case (int)TilePlanTypeID.EmailMarketing:
                                                if (!string.IsNullOrEmpty(languageProject.competition))
                                                {
                                                    detailTile.TabName = languageProject.competition;
                                                }
                                                break;
                                            case (int)TilePlanTypeID.SocialConnect:
                                                if (!string.IsNullOrEmpty(languageProject.social_connect))
                                                {
                                                    detailTile.TabName = languageProject.social_connect;
                                                }
                                                break;
                                            case (int)TilePlanTypeID.SocialCalendar:
                                                if (!string.IsNullOrEmpty(languageProject.social_calendar))
                                                {
                                                    detailTile.TabName = languageProject.social_calendar;
                                                }
                                                break;
                                            case (int)TilePlanTypeID.Listing360:
                                                if (!string.IsNullOrEmpty(languageProject.listing_360))
                                                {
                                                    detailTile.TabName = languageProject.listing_360;
                                                }
                                                break;
                                            case (int)TilePlanTypeID.Reputation:
                                                if (!string.IsNullOrEmpty(languageProject.reputation))
                                                {
                                                    detailTile.TabName = languageProject.reputation;
                                                }
                                                break;
                                            case (int)TilePlanTypeID.EmailAddon:
                                                if (!string.IsNullOrEmpty(languageProject.email_addon))
                                                {
                                                    detailTile.TabName = languageProject.email_addon;
                                                }
                                                break;
                                            case (int)TilePlanTypeID.Conversations:
                                                if (!string.IsNullOrEmpty(languageProject.conversations))
                                                {
                                                    detailTile.TabName = languageProject.conversations;
                                                }
                                                break;
                                        }
                                    }
                                }
                                // tilesJson is assigned only here, so a failure anywhere earlier
                                // never returns a partial list.
                                tilesJson = JsonConvert.SerializeObject(lstDashboardTiles);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only written to the console; because tilesJson is assigned
                // last, the method then returns "".
                Console.WriteLine(ex);
            }
            // Callers can tell no matching tiles ("[]") apart from a failed or rejected request
            // ("").
            return tilesJson;
        }
    }
}
