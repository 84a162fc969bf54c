namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    /// <summary>
    /// The high bits of each value choose the reset group and the lower bits choose the target
    /// within it.
    /// </summary>
    public enum IOTCM_ITCRESETID
    {
        // predefined reset groups: First byte = group id
        // target specific subgroups
        ITC_RESET_SYSTEM            = 0x10,	// resets ITC uC only (SWAN + Comm modules)
        ITC_RESET_SS_WIFI           = 0x110,	// IEEE 802.11b/g/n (2.4 GHz) WLAN module (Itc<=10-80-03)
        ITC_RESET_SS_RF868          = 0x120,	// Radio Frequency (868 MHz) module
        ITC_RESET_EXTDEVICES        = 0x1A0,	// clear external device list
        /// <summary>
        /// 0x2xx covers settings groups; 0x3xx covers data resets.
        /// </summary>
        ITC_RESET_SETTINGS_USER     = 0x210,	// clear all user settings only
        ITC_RESET_SETTINGS_DEALER   = 0x220,	// clear all dealer settings only
        ITC_RESET_SETTINGS_OEM      = 0x230,	// clear all OEM settings only
        ITC_RESET_DATA_USER         = 0x300,	// clear user data (fire positions, favorites)
        ITC_RESET_DIAGNOSTICS	    = 0x350	// diagnostics NV data
    }
}
