namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Struct to convert a view to display only if it has a value.
    /// </summary>
    public struct IsTextEmpty
    {
        /// <summary>
        /// Translation value that marks a text as empty.
        /// </summary>
        public const string EMPTY_TRANSLATION = "~";
    }
}
