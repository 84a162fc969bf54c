/*
 * Identifiers the Location service passes to Logging.Log as project and component.
 */
namespace NorvaTro.Gfp.Design
{
    static class Project
    {
        internal const uint ID = 4;
    }

    enum Component : uint
    {
        Onbekend = 0,
    }
}
