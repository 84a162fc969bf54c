namespace NorvaTro.Gfp.Hmi
{
    /// <summary>
    /// Fire pattern ids as the fireplace numbers them (Fireplace.PatternId), in the order of the
    /// FirePattern circles.
    /// </summary>
    public enum PatternId
    {
        Constant,
        Campfire,
        Eco,
        Romantic,
        Party
    }
}
