namespace WebServicesClient.Core
{
    /// <summary>
    /// Imported by AuthenticateIDToken; none of its types is used yet. It also makes the namespace WebServicesClient exist.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
