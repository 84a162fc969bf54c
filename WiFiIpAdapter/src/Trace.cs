/*
 * Trace sink whose Message method has an empty body, so tracing calls have no effect.
 */
namespace NorvaTro.NetworkDrivers.WiFiIpAdapter
{
    public static class Trace
    {
        public static void Message(TraceLevel level, string format, params object[] e)
        {
        }
    }

    public enum TraceLevel
    {
        Info, Warning, Error, Critical
    }
}
