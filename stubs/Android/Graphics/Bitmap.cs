// Stand-in for android.graphics.Bitmap: a size and a pixel configuration, no pixels.
using System;
using Android.Runtime;

namespace Android.Graphics
{
    [Register("android/graphics/Bitmap", DoNotGenerateAcw = true)]
    public class Bitmap : Java.Lang.Object
    {
        readonly Config config;
        Bitmap(int width, int height, Config config) { Width = width; Height = height; this.config = config; }
        internal static Bitmap Decoded(int width, int height) => new Bitmap(width, height, Config.Argb8888);

        public int Width { get; }
        public int Height { get; }
        public Config GetConfig() => config;

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            // Android throws IllegalArgumentException here; this stub throws a plain
            // Java.Lang.Exception that carries that name in its message.
            if (width <= 0 || height <= 0) throw new Java.Lang.Exception("java.lang.IllegalArgumentException: width and height must be > 0");
            return new Bitmap(width, height, config);
        }

        [Register("android/graphics/Bitmap$Config", DoNotGenerateAcw = true)]
        public sealed partial class Config : Java.Lang.Object
        {
            readonly string name;
            Config(string name) { this.name = name; }
            public static Config Argb8888 { get; } = new Config("ARGB_8888");
            public override string ToString() => name;
        }
    }
}
