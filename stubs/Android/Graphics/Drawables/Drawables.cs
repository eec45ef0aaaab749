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
        /// <summary>
        /// The orientation is ignored here, while Android's GradientDrawable keeps it and draws the
        /// gradient along it.
        /// </summary>
        public GradientDrawable(Orientation orientation, int[] colors) { Colors = colors; }
        public int[] Colors { get; private set; }
        public void SetColor(int argb) => Colors = new[] { argb };
        public void SetColor(Color color) => Colors = new[] { color.ToArgb() };
        /// <summary>
        /// These three bodies are empty, so corner radius, stroke and shape are dropped, while
        /// Android's GradientDrawable draws them.
        /// </summary>
        public void SetCornerRadius(float radius) { }
        public void SetStroke(int width, Color color) { }
        public void SetShape(ShapeType shape) { }
        public enum Orientation { TopBottom, TrBl, RightLeft, BrTl, BottomTop, BlTr, LeftRight, TlBr }
        public override string ToString() => "gradient " + string.Join("..", System.Array.ConvertAll(Colors ?? new int[0], c => new Color(c).ToString()));
    }
    public enum ShapeType { Rectangle = 0, Oval = 1 }

    /// <summary>A drawable of the app's resources, by its name.</summary>
    public partial class ResourceDrawable : Drawable
    {
        (int Width, int Height)? size;
        public ResourceDrawable(string name) { Name = name; }
        public string Name { get; }
        public override string ToString() => "@" + Name;

        /// <summary>An image's pixel size scaled from its folder's density to the screen's; -1 for a shape or colour.</summary>
        public override int IntrinsicWidth => (size ??= Measure()).Width;
        public override int IntrinsicHeight => (size ??= Measure()).Height;

        (int, int) Measure()
        {
            var slash = Name.IndexOf('/');
            if (slash < 0) return (-1, -1);
            var type = Name.Substring(0, slash);
            var file = Name.Substring(slash + 1);
            var app = Android.Host.AppProcess.Current.AppAssembly;
            foreach (var res in app.GetManifestResourceNames())
            {
                if (!res.StartsWith("res/" + type) || res.EndsWith(".xml")) continue;
                var parts = res.Split('/');
                if (parts.Length != 3 || System.IO.Path.GetFileNameWithoutExtension(parts[2]) != file) continue;
                using var stream = app.GetManifestResourceStream(res);
                var bitmap = BitmapFactory.DecodeStream(stream);
                if (bitmap == null) return (-1, -1);
                var folder = parts[1];
                float density = folder.Contains("-xxxhdpi") ? 640 : folder.Contains("-xxhdpi") ? 480 : folder.Contains("-xhdpi") ? 320
                    : folder.Contains("-hdpi") ? 240 : folder.Contains("-ldpi") ? 120 : 160;
                var screen = (float)Android.Host.AppProcess.Current.Resources.DisplayMetrics.DensityDpi;
                if (folder.Contains("-nodpi")) screen = density;
                return ((int)(bitmap.Width * screen / density + 0.5f), (int)(bitmap.Height * screen / density + 0.5f));
            }
            return (-1, -1);
        }
    }
}
