namespace ZenvoRo.Droid
{
    /// <summary>
    /// Status bar heights in pixels for low, medium and high density screens (25dp each).
    /// </summary>
    public static class ImageHandler
    {
        public const int LOW_DPI_STATUS_BAR_HEIGHT = 19;
        public const int MEDIUM_DPI_STATUS_BAR_HEIGHT = 25;
        public const int HIGH_DPI_STATUS_BAR_HEIGHT = 38;
    }
}
