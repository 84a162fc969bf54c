namespace NorvaTro.Gfp.Hmi.Model
{
    /// <summary>
    /// How much of a diagnostic message is shown as text.
    /// </summary>
    public enum DiagnosticMessageTextDetail
    {
        /// <summary>
        /// Only the Code.
        /// </summary>
        Code,
        /// <summary>
        /// Only the code and the Title.
        /// </summary>
        CodeTitle,
        /// <summary>
        /// Only the Title.
        /// </summary>
        Title,
        /// <summary>
        /// The last date of occurance and the count.
        /// </summary>
        LastDateOccuredAndCounts
    }
}
