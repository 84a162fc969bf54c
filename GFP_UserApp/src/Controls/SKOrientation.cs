namespace NorvaTro.Gfp.Hmi.Controls
{
    /// <summary>
    /// Orientation of an SkiaSharp control.
    /// </summary>
    internal enum SKOrientation
    {
        /// <summary>
        /// Unknown orientation.
        /// </summary>
        Unknown,

        /// <summary>
        /// Horizontal orientation.
        /// </summary>
        Horizontal,

        /// <summary>
        /// Vertical orientation.
        /// </summary>
        Vertical
    }
}
