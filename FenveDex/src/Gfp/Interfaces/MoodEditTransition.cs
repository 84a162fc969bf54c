namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// How a mood's lights change: the top and ground lights (None, Hole, Update, Shimmer), the
    /// bottom light (Montage .. Outline), the flame LED (FlameLedIndependent, LargeFlame) and the
    /// random spots.
    /// </summary>
    public enum MoodEditTransition
    {
        None,
        MoodEditTransitionHole,
        MoodEditTransitionUpdate,
        MoodEditTransitionShimmer,
        Montage,
        RotationLeft,
        RotationRight,
        SlideLeft,
        SlideRight,
        Expand,
        Collapse,
        Outline,
        FlameLedIndependent,
        LargeFlame,
        RandomSpots,
        RandomSpotsMixColor,
    }
}
