namespace ZenvoRo
{
    /// <summary>
    /// App-wide helpers, imported with "using static ZenvoRo.Helper;" (SocialConnect.cs). It has
    /// no members yet: nothing that imports it uses one.
    /// </summary>
    public static class Helper
    {
    }
}
