// Stand-in for Android.Content.Res: the app's resources by id and by name, read from the R ids
// and resource files that the app's build embeds (Host/ResourceTable.cs).
using System;
using System.Linq;
using System.Reflection;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Host;
using Android.Util;

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        readonly ResourceTable table;
        internal Resources(ResourceTable table) { this.table = table; }
        public static Resources System => AppProcess.Current.Resources;

        /// <summary>
        /// Fixed values for one screen, unlike Android, which reports the device's real display.
        /// </summary>
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 2340, Density = 2.625f, DensityDpi = DisplayMetricsDensity.Xxhigh, ScaledDensity = 2.625f, Xdpi = 420, Ydpi = 420 };
        public Configuration Configuration { get; } = new Configuration();

        public string GetString(int id) => table.Value(id, "string") ?? throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
        public string GetString(int id, params Java.Lang.Object[] formatArgs) => string.Format(JavaFormat(GetString(id)), formatArgs.Select(a => (object)a?.ToString()).ToArray());
        public string[] GetStringArray(int id) => table.Array(id);
        public bool GetBoolean(int id) => bool.Parse(table.Value(id, "bool") ?? throw new NotFoundException("Boolean resource ID #0x" + id.ToString("x")));
        public int GetInteger(int id) => int.Parse(table.Value(id, "integer") ?? throw new NotFoundException("Integer resource ID #0x" + id.ToString("x")));
        public Color GetColor(int id) => Color.ParseColor(table.Value(id, "color") ?? throw new NotFoundException("Color resource ID #0x" + id.ToString("x")));
        public Color GetColor(int id, Theme theme) => GetColor(id);
        /// <summary>
        /// A missing dimension gives 0 here, whereas Android throws NotFoundException.
        /// </summary>
        public float GetDimension(int id) => ParseDimension(table.Value(id, "dimen"));
        /// <summary>
        /// Truncates, unlike Android, which rounds and keeps nonzero sizes at least one pixel:
        /// 1.5dp is 3.9375, so 3 here and 4 there.
        /// </summary>
        public int GetDimensionPixelSize(int id) => (int)GetDimension(id);
        public Drawable GetDrawable(int id) => new ResourceDrawable(table.Name(id) ?? throw new NotFoundException("Drawable resource ID #0x" + id.ToString("x")));
        public Drawable GetDrawable(int id, Theme theme) => GetDrawable(id);
        public string GetResourceEntryName(int id) => table.Name(id)?.Split('/').Last();
        public string GetResourceName(int id) => table.Name(id);

        /// <summary>Name as "@type/name", "type/name" or "name" with defType; 0 when there is no such resource.</summary>
        public int GetIdentifier(string name, string defType, string defPackage) => table.Identifier(name, defType);

        float ParseDimension(string value)
        {
            if (value == null) return 0;
            var number = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            var unit = value.Substring(number.Length);
            var f = float.Parse(number, global::System.Globalization.CultureInfo.InvariantCulture);
            // Units other than dp, dip and sp, such as pt, in and mm, are taken as plain pixels
            // here, while Android converts them.
            return unit == "dp" || unit == "dip" || unit == "sp" ? f * DisplayMetrics.Density : f;
        }

        static string JavaFormat(string format)
        {
            // %1$s, %s and %d as String.format takes them
            int next = 0;
            return global::System.Text.RegularExpressions.Regex.Replace(format, @"%(?:(\d+)\$)?[sd]", m => "{" + (m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++) + "}");
        }

        public partial class Theme : Java.Lang.Object { }

        public class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base("android.content.res.Resources$NotFoundException: " + message) { }
        }
    }

    public partial class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
        public float FontScale { get; set; } = 1f;
        public Orientation Orientation { get; set; } = Orientation.Portrait;
    }
    public enum Orientation { Undefined = 0, Portrait = 1, Landscape = 2 }

    public partial class ColorStateList : Java.Lang.Object
    {
        /// <summary>
        /// The states are ignored and DefaultColor is the last color, while Android picks its
        /// default from the states.
        /// </summary>
        public ColorStateList(int[][] states, int[] colors) { Colors = colors; }
        public int[] Colors { get; }
        public static ColorStateList ValueOf(Color color) => new ColorStateList(new[] { new int[0] }, new[] { color.ToArgb() });
        public int DefaultColor => Colors.Length > 0 ? Colors[Colors.Length - 1] : 0;
    }

    /// <summary>The app's Assets folder, as its build embeds it.</summary>
    public partial class AssetManager : Java.Lang.Object
    {
        readonly Assembly app;
        internal AssetManager(Assembly app) { this.app = app; }
        internal bool Exists(string path) => app.GetManifestResourceInfo("assets/" + path) != null;
        public global::System.IO.Stream Open(string fileName)
            => app.GetManifestResourceStream("assets/" + fileName) ?? throw new Java.IO.FileNotFoundException(fileName);
        public string[] List(string path)
            => app.GetManifestResourceNames().Where(n => n.StartsWith("assets/" + (path.Length > 0 ? path + "/" : ""))).Select(n => n.Substring(n.LastIndexOf('/') + 1)).ToArray();
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message) { }
    }
    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message) { }
    }
}
