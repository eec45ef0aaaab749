namespace ZenvoRo.Droid.Comman
{
    /// <summary>
    /// Imported by AdapterMenu; none of its types is used yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
