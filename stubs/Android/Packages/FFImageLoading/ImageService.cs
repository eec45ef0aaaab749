// Stand-in for Xamarin.FFImageLoading (FFImageLoading): ImageService.Instance.LoadUrl(url).Into(imageView) shows the URL's image in the view.
// The image is fetched through the device's network; when one comes back the view's Source becomes the URL, as the device's screen lists it.
// Offline, or when the address gives no image, the view stays as it was.
using System;
using Android.Widget;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public partial class ImageService
    {
        ImageService() { }
        public static ImageService Instance { get; } = new ImageService();

        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) => new TaskParameter(url);
    }

    public static class TaskParameterExtensions
    {
        public static IScheduledWork Into(this TaskParameter parameters, ImageView imageView)
        {
            if (imageView != null) Android.Net.DeviceNetwork.LoadImage(imageView, parameters.Path);
            return parameters;
        }
    }
}

namespace FFImageLoading.Work
{
    public interface IScheduledWork
    {
        void Cancel();
    }

    public partial class TaskParameter : IScheduledWork
    {
        internal TaskParameter(string path) { Path = path; }
        public string Path { get; }
        public void Cancel() { }
    }
}

namespace FFImageLoading.Transformations
{
    /// <summary>Crops the image to a circle; nothing is drawn here. The app only imports this namespace.</summary>
    public partial class CircleTransformation
    {
        public CircleTransformation() { }
    }
}
