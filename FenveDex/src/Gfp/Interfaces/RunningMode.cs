namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// The fireplace's running mode: normal, or the test mode of the diagnostics.
    /// </summary>
    public enum RunningMode
    {
        None,
        Test,
    }
}
