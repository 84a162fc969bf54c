namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Codes of the faults the diagnostics reply (GetDiagnostics) reports.
    /// </summary>
    internal static class Diagnostics
    {
        /// <summary>
        /// A flagged fault is numbered by its bit in the reply's flag bytes 3..6 read as one
        /// big-endian value: error flags (bytes 3-4) are bits 31..16, warning flags (bytes 5-6)
        /// bits 15..0, so error and warning codes never meet. Faults with only a counter follow
        /// from 32 in counter order. No code is 0, which the readers skip.
        /// </summary>
        internal enum FAULT_CODE : ushort
        {
            WarningControllerOsError = 9,
            WarningLevelBurnerRemarks = 10,
            InfoCondensorCleaning = 11,
            InfoS2AutomaticReset = 12,
            WarningLowBattery = 13,
            WarningStopCode1 = 14,
            WarningLevelEmptyOrFault = 15,
            ErrorOpenDisplay = 16 + 11,
            ErrorFanHeater = 16 + 12,
            ErrorMainCondensorCleaning = 16 + 13,
            ErrorOperating = 16 + 14,
            ErrorThermostat = 16 + 15,
            WarningMajorIntervention = 32,
            InfoLevelService1Needed,
            ErrorResetCount,
            ErrorLevelBurnerRemarks,
            WarningHighAcuPressureCount
        }
    }
}
