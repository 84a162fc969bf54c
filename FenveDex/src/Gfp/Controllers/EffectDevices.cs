/*
 * Flag set of effect devices, one bit per device, so any mix of devices fits in one integer.
 */
using System;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers
{
    [Flags]
    public enum EffectDevices
    {
        None                = 0,
        GlowLedMaster       = 1 << 0,
        GlowLedSlave1       = 1 << 1,
        GlowLedSlave2       = 1 << 2,
        GlowLedSlave3       = 1 << 3,
        BelevingBedBasic    = 1<< 4,
        BelevingSpotBasic   = 1 << 5,
        BelevingStrip1      = 1 << 6,
        BelevingStrip2      = 1 << 7,
        BelevingStrip3      = 1 << 8,
        BelevingStrip4      = 1 << 9,
        /// <summary>
        /// This is the highest bit (1 &lt;&lt; 10 = 1024), so every combination lies within 0 to
        /// 2047.
        /// </summary>
        BelevingAudio       = 1 << 10,
    }
}
