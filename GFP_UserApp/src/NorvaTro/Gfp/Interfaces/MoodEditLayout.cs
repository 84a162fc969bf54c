namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Layout of a mood edit, L0 to L8; the MoodEditLayout converter gives the odd layouts
    /// L1, L3, L5 and L7 a picker index.
    /// </summary>
    public enum MoodEditLayout
    {
        L0,
        L1,
        L2,
        L3,
        L4,
        L5,
        L6,
        L7,
        L8,
    }
}
