/*
 * Bit flags for effects detected on a fireplace, so several can be combined with OR; for example
 * GlowLedMaster | BelevingAudio is 0x401.
 */
using System;

namespace NorvaTro.Gfp.Controllers
{
    [Flags]
    public enum DetectedEffects
    {
        None = 0x000,
        GlowLedMaster = 0x001,
        GlowLedSlave1 = 0x002,
        GlowLedSlave2 = 0x004,
        GlowLedSlave3 = 0x008,
        BelevingBedBasic = 0x010,
        BelevingSpotBasic = 0x020,
        BelevingStrip1 = 0x040,
        BelevingStrip2 = 0x080,
        BelevingStrip3 = 0x100,
        BelevingStrip4 = 0x200,
        BelevingAudio = 0x400,

        FireLedRgb = 0x800
    }
}
