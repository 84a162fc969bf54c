namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Project ids passed to Logging.Log; FenveDex is this assembly's project (1, as in the other
    /// log calls here).
    /// </summary>
    internal enum MessageIdentifier : uint
    {
        FenveDex = 1,
    }

    /// <summary>
    /// Component ids passed to Logging.Log, one enum per project.
    /// </summary>
    internal static class LogEventId
    {
        internal enum FenveDex : uint
        {
            Undefined = 0,  // Design.Component.Onbekend
        }
    }
}
