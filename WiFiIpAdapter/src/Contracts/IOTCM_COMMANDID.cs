namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{
    public enum IOTCM_COMMANDID
    {
        /// <summary>
        /// Values are grouped into ranges, each bracketed by _START and _END markers that are not
        /// themselves commands.
        /// </summary>
        IOTCM_NONE          = 0x0000,   // no commands

        IOTCM_NOPIN_START   = 0x0010,   // No Pin Start
        IOTCM_NOPIN_HELLO   = 0x0020,   // Request to send Get or SetPin message
        IOTCM_NOPIN_GETPIN  = 0x0030,   // Request to get the 12 bits Pin in data field1
        IOTCM_NOPIN_SETPIN  = 0x0031,   // Request to set the 12 bits Pin in data field1
        IOTCM_NOPIN_END     = 0x00FF,   // No Pin End

        /// <summary>
        /// Connection-level commands, 0x0100..0x01FF.
        /// </summary>
        IOTCM_CNCT_START    = 0x0100,   // Connection Start
        IOTCM_GETCONNECTIONDIAGNOSTICS      = 0x0120,   // Returnes the diagnostic state of the connection
        IOTCM_SETRTC        = 0x0130,   // Set RTC, using Data1= 'day', Data2= 'time', yyyymmdd hhmmss
        IOTCM_GETTIMESTAMP  = 0x0180,   // Get local timestamp
        IOTCM_CNCT_END      = 0x01FF,   // Connection End
      
        IOTCM_SYS_START     = 0x0200,   // System Start
        // Reset commands
        IOTCM_RESET         = 0x0300,   // Reset
        IOTCM_SYS_END       = 0x03FF,   // System End

        /// <summary>
        /// System information queries, 0x0400..0x04FF.
        /// </summary>
        IOTCM_SYSINFO_START = 0x0400,   // System Information Start
        IOTCM_GETDEALERINFO = 0x0410,   // Get dealer information
        IOTCM_GETUSERINFO   = 0x0420,   // Get user information
        IOTCM_SYSINFO_END   = 0x04FF,   // System Information End

        // Application commands
        IOTCMITC_START      = 0x1000,   // ITC Start

        //IoTC commands
        IOTCMITC_GETIDENTIFICATION      = 0x1010,   // Get ITC product identification
        IOTCMITC_GETSTATUS              = 0x1030,   // Get ITC status
        IOTCMITC_SENDUSERREQUEST        = 0x1040,   // Send generic notification message to user app
        IOTCMITC_GETSTATISTICS          = 0x1050,   // Get statistics from database in Itc
        IOTCMITC_GETMAINTENANCE         = 0x1060,   // Get maintenance information for configuration reasons
        IOTCMITC_SETMAINTENANCE         = 0x1061,   // Set maintenance information for configuration reasons
        IOTCMITC_GETDIAGNOSTICS         = 0x1070,   // Get diagnostic information from ITC
        IOTCMITC_GETCONFIGURATION       = 0x1080,   // Get configuration item(s) from ITC
        IOTCMITC_SETCONFIGURATIONITEM   = 0x1081,   // Set ITC configuration item(s) in ITC
        IOTCMITC_STARTCALIBRATIONRUN    = 0x1090,   // start room temperature calibration run
        /// <summary>
        /// Application commands lie between 0x1000 and this marker.
        /// </summary>
        IOTCMITC_END                    = 0x7FFF    // ITC End
    }
}
