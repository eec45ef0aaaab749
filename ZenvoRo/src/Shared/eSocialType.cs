namespace ZenvoRo.Shared
{
    /// <summary>
    /// Social network ids as the server stores them (SocialStatus.Networkid,
    /// SocialSettingsIdList.SocialMediaTypeID); SocialList also uses them as request codes.
    /// </summary>
    public enum eSocialType
    {
        eFBTypeid = 1051,
        eTwitterTypeid = 1052,
        eYelpTypeid = 1053,
        eFourSquareTypeid = 1054,
        eTripadvisorTypeid = 1055,
        eGoogleAlertTypeid = 1056,
        eLinkedinTypeid = 16699,
        eTumblrTypeid = 16824,
        eGoogleReviewTypeid = 29154,
        eInstagramTypeid = 31577,
        eInstagramOfficial = 33622
    }
}
