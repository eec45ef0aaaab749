/*
 * Describes one site page and turns a flat page list into a parent-child tree. GetSiteList links
 * each page to its parent through ParentSitePageID and ChildList, then removes the linked pages
 * from the top level of the list, which it changes in place.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace ZenvoRo.Shared
{
    [System.Serializable]
    public class SitePage: ICloneable
    {
        /// <summary>
        /// Filled by GetSiteList. Project.GetSitePages resets it on cached pages.
        /// </summary>
        public List<SitePage> ChildList = new List<SitePage>();

        public List<SitePage> SubList = new List<SitePage>();

        public string PageType { get; set; }

        public string PhotoURL { get; set; }

        public string SEOURL { get; set; }

        public string SitePageTypeDescription { get; set; }

        public int level { get; set; }

        public int BlockCount { get; set; }

        public int IsImported { get; set; }

        public System.Guid SitePageID { get; set; }

        public string SiteID { get; set; }

        public System.Guid ParentSitePageID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Title { get; set; }

        public int SeqNo { get; set; }

        public string MetaTags { get; set; }

        public string BodyCode { get; set; }

        public string StageCode { get; set; }

        public int IsPublic { get; set; }

        public int isSiteHeaderOn { get; set; }

        public int isSiteFooterOn { get; set; }

        public int IsLocked { get; set; }

        public int IsSearchable { get; set; }

        public int IsFooterVisible { get; set; }

        public int AccessTypeID { get; set; }

        public string PermanentLink { get; set; }

        public int SitePageTypeID { get; set; }

        public int LinkTypeID { get; set; }

        public string ExternalLink { get; set; }

        public string Redirects { get; set; }

        public int IsClientDeleted { get; set; }

        public int IsAdminDeleted { get; set; }

        public System.Guid SitePageContainerID { get; set; }

        public string ID { get; set; }

        public string Type { get; set; }

        public bool IsNew { get; set; }

        /// <summary>
        /// Shallow copy: the clone shares the same ChildList and SubList instances with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
        /// <summary>
        /// Every page whose ParentSitePageID is not Guid.Empty is removed from the top level, even
        /// when its parent is not in the list, so orphaned pages are dropped. The parent search
        /// covers the whole list, including pages that are children themselves, so grandchildren
        /// attach to their parent's ChildList and deeper trees form. The same list object is
        /// changed in place and returned.
        /// </summary>
        public static List<SitePage> GetSiteList(List<SitePage> sitePageList)
        {
            SitePage sitePage = null;
            List<SitePage> removeSitepageList = new List<SitePage>();

            foreach (var item in sitePageList)
            {
                if (item.ParentSitePageID != System.Guid.Empty)
                {
                    sitePage = sitePageList.Find(obj => obj.SitePageID == item.ParentSitePageID);
                    if (sitePage != null)
                    {
                        sitePage.ChildList.Add(item);
                    }

                    removeSitepageList.Add(item);
                }
            }

            sitePageList.RemoveAll(obj => removeSitepageList.Contains(obj));

            return sitePageList;
        }

    }
}
