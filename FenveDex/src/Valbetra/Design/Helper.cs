/*
 * Holds a component enum with one reserved member and a project id.
 */
namespace NorvaTro.Valbetra.Design
{
    internal enum Component : uint
    {
        Onbekend = 0, // Reserved
    };

    internal static class Project
    {
        internal const uint ID = 1;
    }
}
