namespace NorvaTro.Gfp.Hmi
{
    /// <summary>
    /// Possible spectral color to be displayed on the user interface.
    /// </summary>
    public enum MoodId
    {
        /// <summary>
        /// Red: Deep.
        /// </summary>
        RedDark = 11,

        /// <summary>
        /// Red: Lit.
        /// </summary>
        RedRed = 12,

        /// <summary>
        /// Red: White.
        /// </summary>
        RedWhite = 20,

        /// <summary>
        /// Orange: Deep.
        /// </summary>
        OrangeDark = 21,

        /// <summary>
        /// Orange: Lit.
        /// </summary>
        OrangeOrange = 23,

        /// <summary>
        /// Orange: White.
        /// </summary>
        OrangeWhite = 30,

        /// <summary>
        /// Yellow.
        /// </summary>
        YellowYellow = 34,

        /// <summary>
        /// Green: Deep.
        /// </summary>
        GreenDark = 41,

        /// <summary>
        /// Green: Lit.
        /// </summary>
        GreenGreen = 45,

        /// <summary>
        /// Green: Blue.
        /// </summary>
        GreenBlue = 47,

        /// <summary>
        /// Cyan.
        /// </summary>
        CyanCyan = 56,

        /// <summary>
        /// Blue: Deep.
        /// </summary>
        BlueDark = 61,

        /// <summary>
        /// Blue: Lit.
        /// </summary>
        BlueBlue = 67,

        /// <summary>
        /// Blue: Purple.
        /// </summary>
        BluePurple = 68,

        /// <summary>
        /// Blue: White.
        /// </summary>
        BlueWhite = 70,

        /// <summary>
        /// Purple: Deep.
        /// </summary>
        PurpleDark = 71,

        /// <summary>
        /// Purple: Blue.
        /// </summary>
        PurpleBlue = 77,

        /// <summary>
        /// Purple: Purple.
        /// </summary>
        PurplePurple = 78,

        /// <summary>
        /// White.
        /// </summary>
        WhiteDark = 91,

        /// <summary>
        /// White: Blue.
        /// </summary>
        WhiteBlue = 97,

        /// <summary>
        /// White: Purple.
        /// </summary>
        WhitePurple = 98,

        /// <summary>
        /// White.
        /// </summary>
        WhiteWhite = 100,

        /// <summary>
        /// Pine.
        /// </summary>
        Pine = 200002,

        /// <summary>
        /// Campfire.
        /// </summary>
        Campfire = 200003,

        /// <summary>
        /// Beach: Fire.
        /// </summary>
        BeachFire = 200004,

        /// <summary>
        /// Sparky: Fire.
        /// </summary>
        SparkyFire = 200005,

        /// <summary>
        /// Relax: Zen.
        /// </summary>
        RelaxZen = 200015,

        /// <summary>
        /// SeaSide.
        /// </summary>
        SeaSide = 200031,

        /// <summary>
        /// Mountains.
        /// </summary>
        Mountains = 200032,

        /// <summary>
        /// Prairie.
        /// </summary>
        Prairie = 200033,

        /// <summary>
        /// Desert.
        /// </summary>
        Desert = 200034,

        /// <summary>
        /// Party.
        /// </summary>
        Party = 200042,

        /// <summary>
        /// Graffiti.
        /// </summary>
        Graffiti = 200043,

        /// <summary>
        /// Hypnosis.
        /// </summary>
        Hypnosis = 200048,

        /// <summary>
        /// Hallucinate.
        /// </summary>
        Hallucinate = 200049
    }
}
