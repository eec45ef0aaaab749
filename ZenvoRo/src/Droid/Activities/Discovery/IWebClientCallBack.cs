namespace ZenvoRo.Droid.Activities.Discovery
{
    /// <summary>
    /// Implemented by the web screens (Help, GetAccess). Their WebViewClient calls it when the
    /// page opens an "inapp://capture" link.
    /// </summary>
    public interface IWebClientCallBack
    {
        void OnFirstPageBackClicked();
    }
}
