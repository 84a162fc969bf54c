namespace NorvaTro.Gfp.Hmi.ViewModels
{
    /// <summary>
    /// MoodSettings class, dit verwijst naar patternId. Samen om het makkelijk te maken.
    /// </summary>
    public static class Mood
    {
        #region Properties

        /// <summary>
        /// Gets the index of the my1 mood.
        /// </summary>
        public static int MyMood1Index { get; } = 0;

        /// <summary>
        /// Gets the index of the my2 mood.
        /// </summary>
        public static int MyMood2Index { get; } = 1;

        /// <summary>
        /// Gets the index of the my3 mood.
        /// </summary>
        public static int MyMood3Index { get; } = 2;

        #endregion
    }
}
