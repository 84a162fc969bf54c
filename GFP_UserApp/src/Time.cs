namespace NorvaTro.Gfp.Hmi
{
    /// <summary>
    /// Frequency for measuring energy.
    /// </summary>
    internal enum Time
    {
        /// <summary>
        /// Unknown time base.
        /// </summary>
        Unknown,

        /// <summary>
        /// 24 hour time base.
        /// </summary>
        Day,

        /// <summary>
        /// 7 day time base.
        /// </summary>
        Week,

        /// <summary>
        /// 30 day time base.
        /// </summary>
        Month,

        /// <summary>
        /// 360 day time base.
        /// </summary>
        Year
    }
}
