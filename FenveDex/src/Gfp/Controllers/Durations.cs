namespace NorvaTro.Gfp.Controllers
{
    /// <summary>
    /// Time constants in milliseconds.
    /// </summary>
    public static class Durations
    {
        public const int OneSecondInMs = 1000;
    }
}
