/*
 * Loads Lato typefaces from the app's asset folder for body text, light text, buttons, titles and
 * overlay titles. Each call reads the font file again through Typeface.CreateFromAsset instead of
 * reusing an instance that is already loaded.
 */
using Android.Graphics;
namespace ZenvoRo.Droid
{
    public class AppFont
    {
        public static Typeface GetText(Android.Content.Context c)
        {
            return Typeface.CreateFromAsset(c.Assets, "Fonts/LatoRegular.ttf");
        }

        public static Typeface GetTextLight(Android.Content.Context c)
        {
            return Typeface.CreateFromAsset(c.Assets, "Fonts/LatoLight.ttf");
        }

        public static Typeface GetButton(Android.Content.Context c)
        {
            return Typeface.CreateFromAsset(c.Assets, "Fonts/LatoBold.ttf");
        }

        /// <summary>
        /// Titles and overlay titles use the same regular file as body text, so changing one of
        /// these paths changes only that role.
        /// </summary>
        public static Typeface GetTitle(Android.Content.Context c)
        {
            return Typeface.CreateFromAsset(c.Assets, "Fonts/LatoRegular.ttf");
        }

        public static Typeface GetOverlayTitle(Android.Content.Context c)
        {
            return Typeface.CreateFromAsset(c.Assets, "Fonts/LatoRegular.ttf");
        }
    }

    class JavaObjectWrapper<T>
    {
        public string Obj { get; set; }
    }
}
