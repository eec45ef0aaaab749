// Stands in for the Java library antistatic.spinnerwheel (AbstractWheel, AbstractWheelView), written from the binding's names.
using Android.Graphics;
using Android.Runtime;
using Xamarin.NineOldAndroids.Animations;

namespace Antistatic.Spinnerwheel.Jar
{
    sealed class SpinnerwheelLibrary : IJavaLibrary
    {
        const int DEF_ITEMS_DIMMED_ALPHA = 50;
        const int DEF_ITEM_OFFSET_PERCENT = 10;
        const int DEF_ITEM_PADDING = 10;
        const int DEF_SELECTION_DIVIDER_ACTIVE_ALPHA = 70;
        const int DEF_SELECTION_DIVIDER_DIMMED_ALPHA = 70;
        const int DEF_SELECTION_DIVIDER_SIZE = 2;
        const string PROPERTY_SELECTOR_PAINT_COEFF = "selectorPaintCoeff";
        const string PROPERTY_SEPARATORS_PAINT_ALPHA = "separatorsPaintAlpha";

        const string Ctor = "(Landroid/content/Context;Landroid/util/AttributeSet;I)V";
        const string CanvasArg = "(Landroid/graphics/Canvas;)V";

        public void Define()
        {
            // public abstract class AbstractWheel extends View: a new size makes new assets.
            var wheel = JavaVM.DefineClass("antistatic/spinnerwheel/AbstractWheel", "android/view/View")
                .Abstract("getMaxOverScrollDimension", "()I")
                .Abstract("recreateAssets", "(II)V")
                .Method("onSizeChanged", "(IIII)V", (self, a) => self.Call("recreateAssets", "(II)V", a[0], a[1]));

            // public abstract class AbstractWheelView extends AbstractWheel
            JavaVM.DefineClass("antistatic/spinnerwheel/AbstractWheelView", "antistatic/spinnerwheel/AbstractWheel")
                .Field("mItemsDimmedAlpha", "I", DEF_ITEMS_DIMMED_ALPHA)
                .Field("mSelectionDividerActiveAlpha", "I", DEF_SELECTION_DIVIDER_ACTIVE_ALPHA)
                .Field("mSelectionDividerDimmedAlpha", "I", DEF_SELECTION_DIVIDER_DIMMED_ALPHA)
                .Field("mItemOffsetPercent", "I", DEF_ITEM_OFFSET_PERCENT)
                .Field("mItemsPadding", "I", DEF_ITEM_PADDING)
                .Field("mActiveCoeff", "F")
                .Field("mPassiveCoeff", "F")
                .Field("mSelectionDivider", "Landroid/graphics/drawable/Drawable;")
                .Field("mSelectorWheelPaint", "Landroid/graphics/Paint;")
                .Field("mSeparatorsPaint", "Landroid/graphics/Paint;")
                .Field("mSpinBitmap", "Landroid/graphics/Bitmap;")
                .Field("mSeparatorsBitmap", "Landroid/graphics/Bitmap;")
                .Field("mDimSelectorWheelAnimator", "Lcom/nineoldandroids/animation/Animator;")
                .Field("mDimSeparatorsAnimator", "Lcom/nineoldandroids/animation/Animator;")
                .Method("<init>", Ctor, (self, a) =>
                {
                    // The AttributeSet is passed on but never read here, so the alpha, offset and
                    // padding fields keep their defaults, unlike the library, which takes them
                    // from the view's styled attributes.
                    self.CallNonvirtual(wheel, "<init>", Ctor, a);
                    self.Set("mSelectorWheelPaint", new Paint());
                    self.Set("mSeparatorsPaint", new Paint { Alpha = self.Get<int>("mSelectionDividerActiveAlpha") });
                    // The selector wheel fades from full to none; the separators from active to dimmed alpha.
                    self.Set("mDimSelectorWheelAnimator", ObjectAnimator.OfFloat(self, PROPERTY_SELECTOR_PAINT_COEFF, 1f, 0f));
                    self.Set("mDimSeparatorsAnimator", ObjectAnimator.OfInt(self, PROPERTY_SEPARATORS_PAINT_ALPHA,
                        self.Get<int>("mSelectionDividerActiveAlpha"), self.Get<int>("mSelectionDividerDimmedAlpha")));
                    return null;
                })
                .Abstract("drawItems", CanvasArg)
                .Abstract("measureLayout", "()V")
                .Abstract("setSelectorPaintCoeff", "(F)V")
                .Method("setActiveCoeff", "(F)V", (self, a) => Invalidate(self, "mActiveCoeff", a[0]))
                .Method("setPassiveCoeff", "(F)V", (self, a) => Invalidate(self, "mPassiveCoeff", a[0]))
                .Method("setSelectionDivider", "(Landroid/graphics/drawable/Drawable;)V", (self, a) => Invalidate(self, "mSelectionDivider", a[0]))
                .Method("setSeparatorsPaintAlpha", "(I)V", (self, a) =>
                {
                    self.Get<Paint>("mSeparatorsPaint").Alpha = (int)a[0];
                    return self.Call("invalidate", "()V");
                })
                .Method("recreateAssets", "(II)V", (self, a) =>
                {
                    self.Set("mSpinBitmap", Bitmap.CreateBitmap((int)a[0], (int)a[1], Bitmap.Config.Argb8888));
                    self.Set("mSeparatorsBitmap", Bitmap.CreateBitmap((int)a[0], (int)a[1], Bitmap.Config.Argb8888));
                    return null;
                })
                // The stand-in lets the wheel over-scroll by at most half its height.
                .Method("getMaxOverScrollDimension", "()I", (self, a) => (int)self.Call("getHeight", "()I") / 2)
                .Method("onLayout", "(ZIIII)V", (self, a) => self.Call("measureLayout", "()V"))
                .Method("onDraw", CanvasArg, (self, a) => self.Call("drawItems", CanvasArg, a[0]));
        }

        static object Invalidate(JavaObject self, string field, object value)
        {
            self.Set(field, value);
            return self.Call("invalidate", "()V");
        }
    }
}
