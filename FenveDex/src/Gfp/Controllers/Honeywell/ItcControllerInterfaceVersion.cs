/*
 * Known controller interface version numbers, given as unsigned integers.
 */
namespace NorvaTro.Gfp.Controllers.Honeywell
{
    public static class ItcControllerInterfaceVersion
    {
        public static uint V005 { get; } = 5;
    }
}
