namespace NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts
{

    /// <summary>
    /// Enumerations with error codes reported by the fire controller.
    /// </summary>
    public enum IOTCM_ERRORCODES
    {
        /// <summary>
        ///  0 = OK, command action succeeded.Detail data may be valid dependent of command ID.
        /// </summary>
        IOTCMERR_OK,   
        /// <summary>
        /// 1 = UnknownCommandID
        /// </summary>
        IOTCMERR_UNKOWNCOMMANDID,  
        /// <summary>
        /// 2 = GeneralError
        /// </summary>
        IOTCMERR_GENERALERROR,  
        /// <summary>
        /// 3 = ControllerError
        /// </summary>
        IOTCMERR_CONTROLLER,   
        /// <summary>
        /// 4 = Parameter error, the parameters supplied, incorrect
        /// </summary>
        IOTCMERR_PARAMETERINVALID,    
        /// <summary>
        /// 5 = InterfaceID error. The Interface ID, supplied incorrect.
        /// </summary>
        IOTCMERR_INTERFACEIDINCORRECT,    
        /// <summary>
        /// 6 = InterfaceVersion error. The Interface version, supplied incorrect.
        /// </summary>
        IOTCMERR_INTERFACEVERSIONINCORRECT,  
        /// <summary>
        /// 7 = Message timeout waiting for response.
        /// </summary>
        IOTCMERR_MESSAGETIMEOUT,    
        /// <summary>
        /// 8 = Firecontroller 2.0 used, ErrorCode 1. Error retrieving manufacturing data.
        /// </summary>
        IOTCMERR_RETRIEVINGCUSTOMERPRODUCTDATA,     
        /// <summary>
        /// 9 = Firecontroller 2.0 used, ErrorCode 2. Per today, no pairing mode available, on system switch-on only.
        /// This is valid until the second acqualisation process has finished, ie until Connected state.
        /// </summary>
        IOTCMERR_PAIRINGMODENOTACTIVE,    
        /// <summary>
        /// 10 = Firecontroller 2.0 used, ErrorCode 3. Per today, not used.
        /// </summary>
        IOTCMERR_SERVICETEMPNOTAVAILALBLE, 
        /// <summary>
        /// 11 = The supplied UUID is empty or too long.
        /// </summary>
        IOTCMERR_UUIDINVALLID,
        /// <summary>
        /// 12 = The supplied UUID is on the blacklist.
        /// </summary>
        IOTCMERR_UUIDBLACKLISTED,
        /// <summary>
        /// 13 = The supplied SecurityPin is incorrect, ie unequal to the actual pin.
        /// </summary>
        IOTCMERR_PININCORRECT,
        /// <summary>
        /// 14 = Real time clock not available
        /// </summary>
        IOTCMERR_RTCNOTAVAILABLE,
        /// <summary>
        /// 15 = An unknown Fireplace command was issued, 
        /// refer to enum eITCMFpCmd_t for valid command codes.
        /// </summary>
        IOTCMERR_UNKNOWNFPCOMMAND,
        /// <summary>
        /// 16 = An Unexpected Fireplace execution error occurred.
        /// </summary>
        IOTCMERR_FPCOMMANDEXECUTIONERROR,
        /// <summary>
        /// 17 = Unknown reset Id.
        /// </summary>
        IOTCMERR_UNKNOWNRESETID,
        /// <summary>
        /// 18 = Unknown statistics Id.
        /// </summary>
        IOTCMERR_UNKNOWNSTATID,
        /// <summary>
        /// 19 feature not supported
        /// </summary>
        IOTCMERR_NOTSUPPORTED,
        /// <summary>
        /// 20 Room Temp sensor not valid
        /// </summary>
        IOTCMERR_ROOMTEMPERATURENOTAVAILABLE,
        /// <summary>
        /// 21 room control blocked in network / connectivity (ap) mode
        /// </summary>
        IOTCMERR_CONTROLBLOCKEDINACCESSPOINTMODE,
        
        /// <summary>
        ///  0xxx = Reserved value from the fire controller.
        /// </summary>
        IOTCMERR_APPERRID =0x0FFF                  // 0xxx = Reserved value from the fire controller.
    }
}
