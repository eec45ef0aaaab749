// Stand-in for Xamarin.Android.Glide (Com.Bumptech.Glide): With(context).Load(url).Into(imageView) shows the URL's image in the view.
// The image is fetched through the device's network; when one comes back the view's Source becomes the URL, as the device's screen lists it.
// Offline, or when the address gives no image, the view stays as it was.
using Android.App;
using Android.Content;
using Android.Widget;

namespace Com.Bumptech.Glide
{
    public partial class Glide : Java.Lang.Object
    {
        Glide() { }

        public static RequestManager With(Context context)
        {
            if (context == null) throw new Java.Lang.Exception("java.lang.NullPointerException: You cannot start a load on a not yet attached View or a Fragment where getActivity() returns null (which usually occurs when getActivity() is called before the Fragment is attached or after the Fragment is destroyed).");
            if (context is Activity activity && activity.IsDestroyed)
                throw new Java.Lang.Exception("java.lang.IllegalArgumentException: You cannot start a load for a destroyed activity");
            return new RequestManager();
        }
    }

    public partial class RequestManager : Java.Lang.Object
    {
        internal RequestManager() { }
        public RequestBuilder Load(string url) => new RequestBuilder(url);
    }

    public partial class RequestBuilder : Java.Lang.Object
    {
        readonly string url;
        internal RequestBuilder(string url) { this.url = url; }

        public Request.Target.ViewTarget Into(ImageView view)
        {
            if (view == null) throw new Java.Lang.Exception("java.lang.NullPointerException: Argument must not be null");
            Android.Net.DeviceNetwork.LoadImage(view, url);
            return new Request.Target.ViewTarget(view);
        }
    }
}

namespace Com.Bumptech.Glide.Request.Target
{
    public partial class ViewTarget : Java.Lang.Object
    {
        internal ViewTarget(Android.Views.View view) { View = view; }
        public Android.Views.View View { get; }
    }
}

namespace Com.Bumptech.Glide.Load.Engine
{
    /// <summary>Which data Glide keeps on disk; the app only imports this namespace.</summary>
    public partial class DiskCacheStrategy : Java.Lang.Object
    {
        DiskCacheStrategy() { }
    }
}
