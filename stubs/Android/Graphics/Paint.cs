// Stand-in for android.graphics.Paint: keeps its alpha (opaque by default).
using Android.Runtime;

namespace Android.Graphics
{
    [Register("android/graphics/Paint", DoNotGenerateAcw = true)]
    public partial class Paint : Java.Lang.Object
    {
        public Paint() { }
        public virtual int Alpha { get; set; } = 255;
    }
}
