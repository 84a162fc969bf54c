/*
 * Numbers the fireplace commands. Codes one to eight come in pairs, odd for the decrease and even
 * for the increase, matching the signed values in their comments.
 */
namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    public enum IOTCM_FPCMD
    {
        ITC_FPCMD_None = 0,
        ITC_FPCMD_SystemOff = 1, //-1
        ITC_FPCMD_SystemOn = 2, // +1
        ITC_FPCMD_FireLower = 3, // -2, 
        ITC_FPCMD_FireHigher = 4, // +2
        ITC_FPCMD_FireNarrow  =5, // -3
        ITC_FPCMD_FireWide = 6, // +3
        ITC_FPCMD_WindowClose = 7, // -4
        ITC_FPCMD_WindowOpen = 8, // +4
        ITC_FPCMD_FireSetVolume = 9,     // Relative change with ratio 1:11
        ITC_FPCMD_FireSetWidth = 10,      // Relative change with ratio 1:301
        ITC_FPCMD_FireSet = 11,           // Normal Absolute fire set value
        ITC_FPCMD_GlowEffectOff = 12,
        ITC_FPCMD_GlowEffectOn = 13,
        /// <summary>
        /// Mode activation codes start at 0x20 (32), leaving a gap after the effect codes that end
        /// at 13.
        /// </summary>
        ITC_FPCMD_ActivateManualMode = 0x20,
        ITC_FPCMD_ActivateEcoMode = 0x21,
        ITC_FPCMD_ActivateThermostatMode = 0x22,
        ITC_FPCMD_ActivateWeekProgram = 0x23
    }
}
