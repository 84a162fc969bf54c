namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Progress of a data request, e.g. the statistics.
    /// </summary>
    public enum LoadingState
    {
        Loading,
        Loaded,
        Error,
    }
}
