/*
 * Names the kinds of diagnostic entry: counters, messages, maintenance messages, warnings, errors.
 */
namespace NorvaTro.Gfp.Hmi.Model
{
    public enum DiagnosticType
    {
        Counter,
        Message,
        MaintenanceMessage,
        Warning,
        Error
    }
}
