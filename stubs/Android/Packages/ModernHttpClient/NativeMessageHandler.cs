// Stand-in for ModernHttpClient: the native HTTP handler sends through the device's network, as Xamarin's AndroidClientHandler does.
namespace ModernHttpClient
{
    public class NativeMessageHandler : Xamarin.Android.Net.AndroidClientHandler
    {
        public NativeMessageHandler() { }
    }
}
