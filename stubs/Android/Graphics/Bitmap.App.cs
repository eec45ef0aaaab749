// Members of the Bitmap stand-in that the app's callers need: a bitmap decoded from an image.
namespace Android.Graphics
{
    public partial class Bitmap
    {
        internal static Bitmap Decoded(int width, int height) => new Bitmap(width, height, Config.Argb8888);
    }
}
