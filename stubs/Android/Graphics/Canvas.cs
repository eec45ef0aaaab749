// Stand-in for android.graphics.Canvas: it draws into a bitmap, whose size it reports. Nothing is rendered.
using Android.Runtime;

namespace Android.Graphics
{
    [Register("android/graphics/Canvas", DoNotGenerateAcw = true)]
    public partial class Canvas : Java.Lang.Object
    {
        readonly Bitmap bitmap;
        public Canvas() { }
        public Canvas(Bitmap bitmap) { this.bitmap = bitmap; }
        public virtual int Width => bitmap?.Width ?? 0;
        public virtual int Height => bitmap?.Height ?? 0;
    }
}
