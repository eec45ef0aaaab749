using Android.Content;
using Android.Util;

namespace ZenvoRo.Droid.Helper
{
    public static class AppValidation
    {
        /// <summary>
        /// Converts density-independent pixels to pixels on this device, e.g. 24dp is 72px at
        /// density 3.
        /// </summary>
        public static int ToPixels(Context context, int dp)
        {
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, dp, context.Resources.DisplayMetrics);
        }
    }
}
