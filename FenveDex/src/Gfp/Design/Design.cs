namespace NorvaTro.Gfp.Design
{
    /// <summary>
    /// Component named in a log entry.
    /// </summary>
    public enum Component : uint
    {
        Onbekend = 0,
        Gartavan,
        WpfBle,
        WpfWiFi,
    }

    /// <summary>
    /// Interface named in a log entry.
    /// </summary>
    public enum Interface : uint
    {
        UserApp,
    }

    /// <summary>
    /// Project id of a log entry; FenveDex is this project (1).
    /// </summary>
    public enum MessageIdentifier : uint
    {
        FenveDex = 1,
    }

    /// <summary>
    /// Event ids of the log entries, per project.
    /// </summary>
    public static class LogEventId
    {
        public enum FenveDex : uint
        {
            Undefined = 0,
        }
    }
}
