// Stand-in for android.graphics.drawable.Drawable, the base of the drawables (Drawables.cs).
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public abstract partial class Drawable : Java.Lang.Object
    {
    }
}
