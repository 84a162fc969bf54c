/*
 * Flags for five effect outputs, one bit each, combined with OR; for example, Strip1 | Audio is
 * 17. No member is zero.
 */
using System;
using NorvaTro.Gfp.Services;
using static NorvaTro.Gfp.Controllers.Shared;
using UpdateType = NorvaTro.NetworkDrivers.BleAdapter.Contracts.UpdateType;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    [Flags]
    internal enum EhFpconfigSettingEffects
    {
        Strip1                  = 1 << 0,
        Strip2                  = 1 << 1,
        Strip3                  = 1 << 2,
        Strip4                  = 1 << 3,
        Audio                   = 1 << 4,
    }
}
