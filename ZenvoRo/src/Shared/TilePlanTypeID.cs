namespace ZenvoRo.Shared
{
    /// <summary>
    /// Plan type ids of the dashboard tiles kept by TileList.GetTileDetail; the same ids as
    /// eSubscriptionPlanType.
    /// </summary>
    public enum TilePlanTypeID
    {
        SocialCalendar = 223,
        FiveStarReviews = 233,
        EmailMarketing = 244,
        Reputation = 245,
        SocialConnect = 250,
        EmailAddon = 257,
        Listing360 = 272,
        Conversations = 303
    }

    /// <summary>
    /// Link type of a nav tab row (TileDetail.LinkTypeID); only dashboard tabs become tiles.
    /// </summary>
    public enum TileLinkTypeID
    {
        DashboardTab = 1
    }
}
