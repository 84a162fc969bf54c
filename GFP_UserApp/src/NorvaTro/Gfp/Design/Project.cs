/*
 * Holds the project number and component code that logging calls pass along.
 */
namespace NorvaTro.Gfp.Design
{
    internal static class Project
    {
        internal const uint ID = 2;
    }

    internal enum Component : uint
    {
        Onbekend
    }
}
