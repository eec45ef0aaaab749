// Members of the Drawable stand-in that the app calls: tints and bounds are kept as values; the
// intrinsic size is -1 (no size) unless a drawable has one, as Android's are.
namespace Android.Graphics.Drawables
{
    public partial class Drawable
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
