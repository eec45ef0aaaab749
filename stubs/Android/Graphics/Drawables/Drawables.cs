// Stand-in for the drawables of Android.Graphics.Drawables the app makes (the base class is in
// Drawable.cs). They keep what they were given, for the device's screen.
using System.Collections.Generic;
using Android.Graphics;

namespace Android.Graphics.Drawables
{
    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
        public override string ToString() => "color " + Color;
    }

    public partial class StateListDrawable : Drawable
    {
        public readonly List<(int[] States, Drawable Drawable)> States = new List<(int[], Drawable)>();
        public void AddState(int[] stateSet, Drawable drawable) => States.Add((stateSet, drawable));
    }

    public partial class GradientDrawable : Drawable
    {
        public GradientDrawable() { }
        public GradientDrawable(Orientation orientation, int[] colors) { Colors = colors; }
        public int[] Colors { get; private set; }
        public void SetColor(int argb) => Colors = new[] { argb };
        public void SetColor(Color color) => Colors = new[] { color.ToArgb() };
        public void SetCornerRadius(float radius) { }
        public void SetStroke(int width, Color color) { }
        public void SetShape(ShapeType shape) { }
        public enum Orientation { TopBottom, TrBl, RightLeft, BrTl, BottomTop, BlTr, LeftRight, TlBr }
    }
    public enum ShapeType { Rectangle = 0, Oval = 1 }

    /// <summary>A drawable of the app's resources, by its name.</summary>
    public partial class ResourceDrawable : Drawable
    {
        public ResourceDrawable(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => "@" + Name;
    }
}
