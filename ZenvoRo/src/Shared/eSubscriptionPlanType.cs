namespace ZenvoRo.Shared
{
    /// <summary>
    /// Plan type ids as the server sends them (TileDetail.PlanTypeID, Project.PlanTypeList), plus
    /// the login view type that Customer.CheckLoginView falls back to. Never renumber them.
    /// </summary>
    public enum eSubscriptionPlanType
    {
        eSocial365 = 223,
        eTestimonialCollector = 233,
        eCompetitionTracker = 244,
        eReputationManager = 245,
        eSocialConnect = 250,
        emailAddon = 257,
        elisting360 = 272,
        eConversations = 303,
        eNotificationsCenter = 305,

        eEnterprise = 211,
        eUnlimitedSupport = 212,
        eLegacyEnterprise = 213,
        eDIYPlan = 214,

        /// <summary>
        /// Sign in by an emailed login link (the password view is 31412).
        /// </summary>
        LOGINVIEW_MAGICLINK = 31413
    }
}
