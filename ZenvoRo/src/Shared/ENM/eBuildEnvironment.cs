namespace ZenvoRo.Shared.ENM
{
    /// <summary>
    /// The server environment a build talks to. MOApiUrls.SetURLs picks the reseller address from
    /// it; the partner's own hosts follow AppDetail.Instance.Domain whatever the environment.
    /// </summary>
    public enum eBuildEnvironment
    {
        eDev,
        eProd,
        eStaging,
        eQA
    }
}
