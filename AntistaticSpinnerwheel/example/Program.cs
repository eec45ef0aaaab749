// A managed wheel over the Java AbstractWheelView, on the stand-in: the stand-in lays it out and
// draws it, one animator step runs, and Java's calls reach the overrides below.
// Run: dotnet run --project AntistaticSpinnerwheel/example
using System;
using System.Globalization;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Antistatic.Spinnerwheel;
using Xamarin.NineOldAndroids.Animations;

/// <summary>
/// Fills in the abstract drawing hooks by printing what each one receives, so the output shows
/// which Java callbacks fired and which protected field values they saw.
/// </summary>
class DemoWheel : AbstractWheelView
{
    /// <summary>
    /// The base constructor gets null attributes and style 0.
    /// </summary>
    public DemoWheel(Context context) : base(context, null, 0) { }

    protected override void MeasureLayout() =>
        Console.WriteLine($"MeasureLayout()  items padding {MItemsPadding}, item offset {MItemOffsetPercent}%");

    protected override void DrawItems(Canvas canvas) =>
        Console.WriteLine($"DrawItems(canvas {canvas.Width}x{canvas.Height})  spin bitmap {MSpinBitmap.Width}x{MSpinBitmap.Height}");

    public override void SetSelectorPaintCoeff(float coeff)
    {
        // Maps the 0 to 1 coefficient onto 0 to 255 alpha, truncating toward zero. For example,
        // 0.5 gives (int)127.5 = 127, and 1 gives 255.
        MSelectorWheelPaint.Alpha = (int)(255 * coeff);
        Console.WriteLine($"SetSelectorPaintCoeff({coeff})  selector paint alpha {MSelectorWheelPaint.Alpha}");
    }

    protected override void RecreateAssets(int width, int height)
    {
        Console.WriteLine($"RecreateAssets({width}, {height})");
        // The override logs first and then lets the base implementation do its own asset work.
        base.RecreateAssets(width, height);
    }

    /// <summary>One step of the dimming animation, at the given play time.</summary>
    public void DimStep(long playTime) => ((ValueAnimator)MDimSelectorWheelAnimator).CurrentPlayTime = playTime;

    /// <summary>
    /// Makes the protected padding field settable from Main, which then reads it back.
    /// </summary>
    public int ItemsPadding { get => MItemsPadding; set => MItemsPadding = value; }

    public void PrintFields() => Console.WriteLine(
        $"fields: mActiveCoeff {MActiveCoeff}, mPassiveCoeff {MPassiveCoeff}, mItemsPadding {MItemsPadding}, mItemsDimmedAlpha {MItemsDimmedAlpha}, " +
        $"mSelectionDividerActiveAlpha {MSelectionDividerActiveAlpha}, mSeparatorsPaint alpha {MSeparatorsPaint.Alpha}, " +
        $"mSpinBitmap {MSpinBitmap.Width}x{MSpinBitmap.Height}, max over-scroll {MaxOverScrollDimension}");
}

static class Program
{
    static void Main()
    {
        // With the invariant culture, floats print with a dot (0.8) on every machine.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var wheel = new DemoWheel(new ContextWrapper());

        Console.WriteLine("-- the stand-in lays the wheel out at 240x400 and draws it");
        // Java layout is called by its JNI signature with left, top, right and bottom of 0, 0, 240
        // and 400. Any overrides it triggers are therefore reached through the registered
        // callbacks.
        JavaVM.Call(wheel, "layout", "(IIII)V", 0, 0, 240, 400);
        // The canvas bitmap matches the 240x400 layout, so DrawItems reports the same size.
        JavaVM.Call(wheel, "draw", "(Landroid/graphics/Canvas;)V", new Canvas(Bitmap.CreateBitmap(240, 400, Bitmap.Config.Argb8888)));

        Console.WriteLine("-- one step of the dimming animator, at 150 of 300 ms");
        // Setting the play time moves the animator straight to that point of its run.
        wheel.DimStep(150);

        Console.WriteLine("-- SetActiveCoeff(0.8), SetPassiveCoeff(0.3), SetSeparatorsPaintAlpha(40), items padding := 12");
        // These setters belong to the base class, and PrintFields below shows what they stored.
        wheel.SetActiveCoeff(0.8f);
        wheel.SetPassiveCoeff(0.3f);
        wheel.SetSeparatorsPaintAlpha(40);
        wheel.ItemsPadding = 12;
        Console.WriteLine($"items padding reads back {wheel.ItemsPadding}");
        wheel.PrintFields();
    }
}
