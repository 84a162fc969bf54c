namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// Class to store global fog balance values
    /// </summary>
    public static class FogBalance
    {
        /// <summary>
        /// Gets or sets value for when fog balance needs improvement below position
        /// Fog Balance Enclosure
        /// </summary>
        public static int ImproveBelow { get; internal set; }

        /// <summary>
        /// Gets or sets value for when fog balance needs improvement above position
        /// Fog Balance Enclosure
        /// </summary>
        public static int ImproveAbove { get; internal set; }
    }
}
