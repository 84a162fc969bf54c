namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// One mood record of the MoodSetting characteristic: its id followed by one control byte per
    /// glow LED module (master and three slaves).
    /// </summary>
    internal class Effects
    {
        internal int Id { get; set; }

        internal int[] GlowledControl { get; } = new int[4];
    }
}
