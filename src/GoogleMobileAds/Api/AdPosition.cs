namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Specifies a position for a View in an Activity.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Placed at the top of the screen, centered horizontally.
        /// </summary>
        Top,

        /// <summary>
        /// Placed at the bottom of the screen, centered horizontally.
        /// </summary>
        Bottom,

        /// <summary>
        /// Placed at the top-left of the screen.
        /// </summary>
        TopLeft,

        /// <summary>
        /// Placed at the top-right of the screen.
        /// </summary>
        TopRight,

        /// <summary>
        /// Placed at the bottom-left of the screen.
        /// </summary>
        BottomLeft,

        /// <summary>
        /// Placed at the bottom-right of the screen.
        /// </summary>
        BottomRight,

        /// <summary>
        /// Placed in the center of the screen.
        /// </summary>
        Center
    }
}
