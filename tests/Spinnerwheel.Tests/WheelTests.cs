// The spinnerwheel binding as a caller uses it: a managed subclass of AbstractWheelView on the
// stand-in, which plays Java's part (layout, draw, animators, calls into the view).
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Antistatic.Spinnerwheel;
using Xamarin.NineOldAndroids.Animations;
using Xunit;

namespace Spinnerwheel.Tests
{
    /// <summary>Records what reaches each override; the overridable ones go on to Java through base.</summary>
    class TestWheel : AbstractWheelView
    {
        /// <summary>
        /// Each override adds its entry before doing anything else, so tests can compare the exact
        /// order in which calls arrived from Java.
        /// </summary>
        public readonly List<string> Calls = new List<string>();
        /// <summary>
        /// The last canvas handed to `DrawItems`, kept so a test can check it is the same object
        /// Java drew with.
        /// </summary>
        public Canvas Canvas;
        public Drawable Divider;
        /// <summary>
        /// Builds a new Java object through the base constructor, using a fresh `ContextWrapper`,
        /// no attribute set and style 0.
        /// </summary>
        public TestWheel() : base(new ContextWrapper(), null, 0) { }
        /// <summary>
        /// Wraps an existing Java object by its handle; the first test uses it to put a second
        /// managed object over the same Java peer.
        /// </summary>
        public TestWheel(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
        /// <summary>
        /// `FormattableString.Invariant` formats floats with the invariant culture, so 0.5 is
        /// logged as "0.5" even where the current culture writes "0,5".
        /// </summary>
        void Log(FormattableString call) => Calls.Add(FormattableString.Invariant(call));

        /// <summary>
        /// Nothing is passed on to base here or in `MeasureLayout` and `SetSelectorPaintCoeff`;
        /// those entries only show that Java reached the override.
        /// </summary>
        protected override void DrawItems(Canvas canvas) { Log($"drawItems"); Canvas = canvas; }
        protected override void MeasureLayout() => Log($"measureLayout");
        public override void SetSelectorPaintCoeff(float coeff) => Log($"selectorPaintCoeff {coeff}");
        public override void SetSeparatorsPaintAlpha(int alpha) { Log($"separatorsPaintAlpha {alpha}"); base.SetSeparatorsPaintAlpha(alpha); }
        protected override void RecreateAssets(int w, int h) { Log($"recreateAssets {w} {h}"); base.RecreateAssets(w, h); }
        public override void SetActiveCoeff(float coeff) { Log($"activeCoeff {coeff}"); base.SetActiveCoeff(coeff); }
        public override void SetPassiveCoeff(float coeff) { Log($"passiveCoeff {coeff}"); base.SetPassiveCoeff(coeff); }
        /// <summary>
        /// The drawable is stored before the base call, so its identity can be checked whatever
        /// Java does with it.
        /// </summary>
        public override void SetSelectionDivider(Drawable d) { Log($"selectionDivider"); Divider = d; base.SetSelectionDivider(d); }
        /// <summary>
        /// Adds 1 to Java's value so a test can tell the override ran. For example, a layout height
        /// of 200 gives 100 from Java, and 101 comes back here.
        /// </summary>
        protected override int MaxOverScrollDimension { get { Log($"maxOverScroll"); return base.MaxOverScrollDimension + 1; } }

        public int MaxOverScroll => MaxOverScrollDimension;
        public void Recreate(int w, int h) => RecreateAssets(w, h);
        /// <summary>
        /// This accessor, `SeparatorsPaint` and `SelectionDivider` are writable so tests can
        /// replace the protected fields and see the change in Java.
        /// </summary>
        public int ItemsPadding { get => MItemsPadding; set => MItemsPadding = value; }
        /// <summary>
        /// In order: dimmed item alpha, item offset percent, active alpha of the selection divider,
        /// active coefficient, passive coefficient.
        /// </summary>
        public (int, int, int, float, float) Ints => (MItemsDimmedAlpha, MItemOffsetPercent, MSelectionDividerActiveAlpha, MActiveCoeff, MPassiveCoeff);
        public Paint SelectorPaint => MSelectorWheelPaint;
        public Paint SeparatorsPaint { get => MSeparatorsPaint; set => MSeparatorsPaint = value; }
        public Drawable SelectionDivider { get => MSelectionDivider; set => MSelectionDivider = value; }
        public Bitmap SpinBitmap => MSpinBitmap;
        /// <summary>
        /// Cast to `ValueAnimator` so tests can set `CurrentPlayTime` and drive the animation by
        /// hand.
        /// </summary>
        public ValueAnimator SelectorAnimator => (ValueAnimator)MDimSelectorWheelAnimator;
        public ValueAnimator SeparatorsAnimator => (ValueAnimator)MDimSeparatorsAnimator;
    }

    public class WheelTests
    {
        [Fact]
        public void NewSubclassGetsItsOwnJavaObject_AndAWrapperSharesIt()
        {
            var wheel = new TestWheel();
            Assert.NotEqual(IntPtr.Zero, wheel.Handle);
            Assert.NotNull(wheel.SelectorPaint); // made by Java's <init>
            // `GetObject` on the new handle returns the same managed instance, not a fresh
            // wrapper.
            Assert.Same(wheel, Java.Lang.Object.GetObject<AbstractWheelView>(wheel.Handle, JniHandleOwnership.DoNotTransfer));

            var wrapper = new TestWheel(wheel.Handle, JniHandleOwnership.DoNotTransfer);
            // The write through the wrapper is visible from `wheel` because both read the same
            // Java field.
            wrapper.ItemsPadding = 4;
            Assert.Equal(4, wheel.ItemsPadding);
            Assert.Same(wheel.SelectorPaint, wrapper.SelectorPaint);
        }

        [Fact]
        public void JavaCallsReachTheOverrides()
        {
            var wheel = new TestWheel();
            var canvas = new Canvas(Bitmap.CreateBitmap(100, 200, Bitmap.Config.Argb8888));
            var divider = new ColorDrawable(Color.Red);

            // `JavaVM.Call` invokes a Java method by name and JNI signature, as Java code would.
            // Here it performs a layout of 100 by 200, which leads to `recreateAssets 100 200` and
            // then `measureLayout`.
            JavaVM.Call(wheel, "layout", "(IIII)V", 0, 0, 100, 200);
            JavaVM.Call(wheel, "draw", "(Landroid/graphics/Canvas;)V", canvas);
            // At these play times the expected log shows selector coefficient 0.5 and separators
            // alpha 70, both coming from the Java animators.
            wheel.SelectorAnimator.CurrentPlayTime = 150;
            wheel.SeparatorsAnimator.CurrentPlayTime = 300;
            JavaVM.Call(wheel, "setActiveCoeff", "(F)V", 0.25f);
            JavaVM.Call(wheel, "setPassiveCoeff", "(F)V", 0.75f);
            JavaVM.Call(wheel, "setSelectionDivider", "(Landroid/graphics/drawable/Drawable;)V", divider);
            // 100 from Java, half of the height of 200, plus the override's 1.
            Assert.Equal(101, JavaVM.Call(wheel, "getMaxOverScrollDimension", "()I"));

            Assert.Equal(new[] { "recreateAssets 100 200", "measureLayout", "drawItems", "selectorPaintCoeff 0.5", "separatorsPaintAlpha 70",
                "activeCoeff 0.25", "passiveCoeff 0.75", "selectionDivider", "maxOverScroll" }, wheel.Calls);
            Assert.Same(canvas, wheel.Canvas);
            Assert.Same(divider, wheel.Divider);
        }

        [Fact]
        public void FieldPropertiesReadAndWriteTheJavaFields()
        {
            var wheel = new TestWheel();
            // Right after construction the fields still hold the values Java set.
            Assert.Equal((50, 10, 70, 0f, 0f), wheel.Ints); // Java's defaults
            Assert.Equal(10, wheel.ItemsPadding);

            // The managed call runs the override, then base, which writes the Java field that
            // `Ints.Item5` reads.
            wheel.SetPassiveCoeff(0.4f);
            JavaVM.Call(wheel, "layout", "(IIII)V", 0, 0, 60, 80);
            Assert.Equal(0.4f, wheel.Ints.Item5);
            Assert.Equal((60, 80), (wheel.SpinBitmap.Width, wheel.SpinBitmap.Height));

            var paint = new Paint();
            var divider = new ColorDrawable(Color.Blue);
            wheel.SeparatorsPaint = paint;
            wheel.SelectionDivider = divider;
            wheel.ItemsPadding = 3;
            // Base alters the paint that the field now holds, so the managed `Paint` object
            // reports alpha 33.
            wheel.SetSeparatorsPaintAlpha(33); // Java sets the alpha of the paint it now holds
            Assert.Equal(33, paint.Alpha);
            Assert.Same(paint, wheel.SeparatorsPaint);
            Assert.Same(divider, wheel.SelectionDivider);
            Assert.Equal(3, wheel.ItemsPadding);
            // The selector animator animates the property `selectorPaintCoeff`, which is how the
            // animator reaches the `SetSelectorPaintCoeff` override.
            Assert.Equal("selectorPaintCoeff", ((ObjectAnimator)wheel.SelectorAnimator).PropertyName);
        }

        [Fact]
        public void MethodsRunTheJavaImplementation_BaseCallsDoNotLoopBack()
        {
            var wheel = new TestWheel();
            var divider = new ColorDrawable(Color.Blue);

            // Managed calls go override, then base, then Java, without Java calling back into the
            // override; each call logs only once.
            wheel.SetActiveCoeff(0.9f);
            wheel.SetSelectionDivider(divider);
            wheel.Recreate(30, 40);
            Assert.Equal(1, wheel.MaxOverScroll); // Java: half of no height, plus the override's 1

            Assert.Equal(0.9f, wheel.Ints.Item4);
            Assert.Same(divider, wheel.SelectionDivider);
            Assert.Equal((30, 40), (wheel.SpinBitmap.Width, wheel.SpinBitmap.Height));
            Assert.Equal(new[] { "activeCoeff 0.9", "selectionDivider", "recreateAssets 30 40", "maxOverScroll" }, wheel.Calls);
        }
    }
}
