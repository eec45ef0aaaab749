/*
 * Describes one navigation tab: its plan type, icon name, tile layout, side-tile name, lock value
 * and an optional external URL. All of these are fixed at construction, since the setters are
 * private.
 */
namespace ZenvoRo.Shared
{
    public class NavTab
    {
        public const string NOTIFICATIONS_CENTER = "28affda2-bf88-49e5-a6a3-e60800c12444";
        public const string CONVERSATIONS = "e9c8032e-d1bf-4749-af53-81727f9df93e";

        public eSubscriptionPlanType NavTabType { get; private set; }
        public string ImageName { get; private set; }
        public bool IsFullTile { get; private set; }
        public string SideTileName { get; private set; }
        public int IsLocked { get; private set; }

        public string ExternalUrl { get; private set; }

        /// <summary>
        /// The selected icon is the normal name plus "_c", e.g. "home" becomes "home_c".
        /// </summary>
        public string ImageNameSelected { get { return ImageName + "_c"; } }

        public NavTab(eSubscriptionPlanType navTab, string imageName, bool isFullTile, string tilename, int isLocked, string externalurl)
        {
            NavTabType = navTab;
            ImageName = imageName;
            IsFullTile = isFullTile;
            SideTileName = tilename;
            IsLocked = isLocked;
            ExternalUrl = externalurl;
        }
    }
}
