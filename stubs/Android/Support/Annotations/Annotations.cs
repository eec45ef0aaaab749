// Stand-in for Xamarin.Android.Support.Annotations (Android.Support.Annotation): the app only imports the namespace.
using Android.Runtime;

namespace Android.Support.Annotation
{
    /// <summary>The @NonNull annotation, bound as an interface.</summary>
    public interface INonNull : IJavaObject { }
}
