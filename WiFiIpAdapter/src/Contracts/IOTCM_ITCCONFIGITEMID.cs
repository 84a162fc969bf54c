namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    public enum IOTCM_ITCCONFIGITEMID
    {
        // read-only group ID's. Set values will be ignored
        ITCCFG_FPTYPE		= 1,	// read-only, int32, 0=not available
        /// <summary>
        /// IDs 1..6 are read-only; values sent for them are ignored by the controller.
        /// </summary>
        ITCCFG_FPARTICLENBR	= 2,	// read-only, int32, 0=not available
        ITCCFG_FPFAMCODE	= 3,	// read-only, int32, 0=not available
        ITCCFG_FPSRNR		= 4,	// read-only, string, empty=not available
        ITCCFG_FPCNTTYPE    	= 5,	// read-only, int32, 0=not available
        ITCCFG_FPPWR           	= 6,	// read-only, int32, 0= OFF, 1 = ON
        
        // calendar item(s)
        ITCCFG_TIMEZONE = 0x10, // string, "CET-1CEST,M3.5.0/02:00:00,M10.5.0/03:00:00"

        // admin item(s)
        ITCCFG_MAXROOMTMP = 0x20,  // int32 
        /// <summary>
        /// Stored as an offset of 20 °C below the maximum control temperature.
        /// </summary>
        ITCCFG_MAXCNTRTMP = 0x21,  // unit8, int32 (MAXCNTTMP - 20)°C  
        ITCCFG_AUTOSWOFF = 0x22,   // int32 on/off 

        // dealer item(s)
        ITCCFG_DEALERNAME			= 0x30,	// string, 0-64 chars
        /// <summary>
        /// Dealer and user strings are limited to 64 characters each.
        /// </summary>
        ITCCFG_DEALERURL			= 0x31,	// string, 0-64 chars
        ITCCFG_DEALEREMAIL			= 0x32,	// string, 0-64 chars
        ITCCFG_DEALERPHONE			= 0x33,	// string, 0-64 chars
        ITCCFG_DEALERSERVICEENGINEER	= 0x34,	// string, 0-64 chars
        
        // user item(s)
        ITCCFG_USERGIVENNAME		= 0x40,	// string, 0-64 chars
        ITCCFG_USERFAMILYNAME		= 0x41,	// string, 0-64 chars
        ITCCFG_USEREMAIL			= 0x42,	// string, 0-64 chars
        ITCCFG_USERPHONE			= 0x43,	// string, 0-64 chars
        
        // performance item(s)
        ITCCFG_ECOMODE			= 0x60,	// int32
        /// <summary>
        /// A value of 0 means the brightness follows the motor temperature.
        /// </summary>
        ITCCFG_LEDBRIGHTNESS    = 0x70, // int8: 0..15 (0=depending on motor temp)
    }
}
