namespace ZenvoRo.Droid.Portable
{
    /// <summary>
    /// Imported by AuthenticateIDToken and AdapterMenu; none of its types is used yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
