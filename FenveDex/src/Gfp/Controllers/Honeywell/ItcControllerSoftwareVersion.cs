/*
 * Known controller software versions. Each name spells the hex digits of its value; for example
 * V0172 is 0x170 + 2 = 0x172 (370), and V0183 is 0x183 (387). Values grow in the same order as the
 * names.
 */
namespace NorvaTro.Gfp.Controllers.Honeywell
{
    public static class ItcControllerSoftwareVersion
    {
        public static uint V0011 { get; } = 0x11;
        public static uint V0015 { get; } = 0x15;
        public static uint V0020 { get; } = 0x20;
        public static uint V0023 { get; } = 0x23;
        public static uint V0024 { get; } = 0x24;
        public static uint V0025 { get; } = 0x25;
        public static uint V0027 { get; } = 0x27;

        public static uint V0172 { get; } = 0x170 + 2;
        public static uint V0177 { get; } = 0x170 + 7;
        public static uint V0182 { get; } = 0x180 + 2;
        public static uint V0183 { get; } = 0x180 + 3;
    }
}
