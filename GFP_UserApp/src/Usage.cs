namespace NorvaTro.Gfp.Hmi
{
    /// <summary>
    /// Types of energy measured by a fireplace.
    /// </summary>
    internal enum Usage
    {
        /// <summary>
        /// Energy used since the installation of the fireplace.
        /// </summary>
        Power,

        /// <summary>
        /// Time the fireplace has been used since the installation of the fireplace.
        /// </summary>
        Hours
    }
}
