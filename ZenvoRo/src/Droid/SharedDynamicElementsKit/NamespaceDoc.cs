namespace ZenvoRo.SharedDynamicElementsKit
{
    /// <summary>
    /// Imported by AdapterMenu under the alias SDEK; none of its types is used yet.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
