/*
 * Health indicator levels, from Healthy up to Locked, for display to callers.
 */
namespace NorvaTro.Gfp.Controllers
{
    public enum ErrorLevelIndicator
    {
        Healthy,
        Counter,
        Info,
        Warning,
        Error,
        Locked
    }
}
