using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Bits of the status flags byte (GetStatus.StatusFlags); same order as the availability bits
    /// of the identification (window, presence, glow LED).
    /// </summary>
    internal enum GET_FPSTATUS_FLAGS
    {
        WINDOW_OPEN_BIT = 0,
        PRESENCEDETECTOR_ACTIVE_BIT = 1,
        GLOWLED_IS_ON_BIT = 2,
    }

    /// <summary>
    /// Ids the Gartavan controllers send that the adapter's enums do not list; each takes a free
    /// slot in the group its item belongs to.
    /// </summary>
    internal static class ItcExtraIds
    {
        internal const IOTCM_ITCCONFIGITEMID SystemName = (IOTCM_ITCCONFIGITEMID)0x23;       // admin, string, 0-24 chars
        internal const IOTCM_ITCCONFIGITEMID MaxSystemPower = (IOTCM_ITCCONFIGITEMID)0x24;   // admin, int32, kW * 10
        internal const IOTCM_ITCRESETID ResetStatistics = (IOTCM_ITCRESETID)0x310;            // data reset: statistics
    }
}
