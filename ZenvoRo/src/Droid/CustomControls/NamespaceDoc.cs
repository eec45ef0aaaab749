namespace ZenvoRo.Droid.CustomControls
{
    /// <summary>
    /// Imported by SignUp, PartnerListPage and PartnerListAdapter; none of its types is used yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
