// Stand-in for android.graphics.drawable.Drawable, the base of the drawables (Drawables.cs): tints and
// bounds are kept as values; the intrinsic size is -1 (no size) unless a drawable has one, as Android's are.
using Android.Runtime;

namespace Android.Graphics.Drawables
{
    [Register("android/graphics/drawable/Drawable", DoNotGenerateAcw = true)]
    public abstract class Drawable : Java.Lang.Object
    {
        public ColorFilter AppColorFilter { get; private set; }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => AppColorFilter = new PorterDuffColorFilter(color, mode);
        public void SetColorFilter(ColorFilter colorFilter) => AppColorFilter = colorFilter;
        public void ClearColorFilter() => AppColorFilter = null;
        public Drawable Mutate() => this;
        public void SetTint(int tintColor) => AppColorFilter = new PorterDuffColorFilter(new Color(tintColor), PorterDuff.Mode.SrcIn);
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
    }
}
