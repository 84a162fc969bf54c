/*
 * Declares the numeric vocabulary of a device protocol and holds no behaviour or state. It covers
 * characteristic ids, request and response command ids, single-bit write masks, status flags, and
 * byte offsets for strip and notification buffers. The values only mean something when they match
 * the bytes sent and received, so renumbering any member changes what goes over the wire.
 * BelevingStripData, CharacteristicNotificationType and CharacteristicNotificationData are public,
 * and every other type here is internal by default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using NorvaTro.Valbetra.Controllers;

namespace NorvaTro.Valbetra.Controllers.Honeywell
{
    /// <summary>
    /// Access control flags gathered from LIN byte
    /// </summary>
    [Flags]
    enum AccessControlFlags
    {
        UserType = 0,
        FlushSetting = 1,
    }

    /// <summary>
    /// User types for access control
    /// </summary>
    enum AccessControlUserType
    {
        NormalUser,
        SuperUser
    }

    [Flags]
    enum BelevingCheck
    {
        Startup = 0,
        Force = 1
    }

    [Flags]
    enum BelevingConfigWriteFlags
    {
        /// <summary>
        /// Each member is one bit, so both together give 0x3.
        /// </summary>
        MaskEffect = 1 << 0,
        MaskFpType = 1 << 1
    }

    /// <summary>
    /// Flags for written beleving enabled command
    /// </summary>
    [Flags]
    enum BelevingEnabledFlags
    {
        /// <summary>
        /// OnOff is 0x1 and LiveEdit is 0x2, so setting both gives 0x3.
        /// </summary>
        OnOff = 1 << 0,
        LiveEdit = 1 << 1
    }

    [Flags]
    enum BelevingFirepatternWriteFlags
    {
        MaskPatternId = 1 << 0,
    }

    [Flags]
    enum BelevingWriteFlags
    {
        /// <summary>
        /// ReadOnly is 0, the value with no mask bit set. The M_ members take bits 0 to 6, so all
        /// of them together give 0x7F. For example, M_On | M_Pattern is 0x09.
        /// </summary>
        ReadOnly = 0,
        M_On = 1 << 0,
        M_Intensity = 1 << 1,
        M_AppShared = 1 << 2,
        M_Pattern = 1 << 3,
        M_Color_1 = 1 << 4,
        M_Color_2 = 1 << 5,
        M_Color_3 = 1 << 6,
    }

    /// <summary>
    /// List of states to check
    /// </summary>
    [Flags]
    enum BusstateFlags
    {
        Lin = 0,
        Ble = 1,
        Honeywell = 2,
    }

    /// <summary>
    /// Return codes for busstate
    /// </summary>
    enum BusstateFoutCode
    {
        /// <summary>
        /// Success is 0 and BufferFull is set to 2, so no member takes the value 1. NoAccess and
        /// Timeout follow as 3 and 4.
        /// </summary>
        Success,
        BufferFull = 2,
        NoAccess,
        Timeout
    }

    enum Characteristic
    {
        /// <summary>
        /// Id is 0xF001 and VirtualCommChannel is 0x8001, and both sit outside the grouped range.
        /// Apart from them and BleChannel 0x01, the upper byte marks the group, from 0x01 (0x0101
        /// to 0x0109) up to 0x08 (0x0801 and 0x0802).
        /// </summary>
        Id = 0x0000F001,
        BleChannel = 0x01,
        FireplaceName = 0x0101,
        Manufacturer = 0x0102,
        ProductionInstallDate = 0x0103,
        DeviceInfo1 = 0x0104,
        DeviceInfo2 = 0x0105,
        DeviceInfoRes1 = 0x0106,
        DeviceInfoRes2 = 0x0107,
        DeviceInfoRes3 = 0x0108,
        DeviceInfoRes4 = 0x0109,
        Identification = 0x0201,
        ConfigStatus = 0x0202,
        Rtc = 0x0203,
        ItcConfigSafety = 0x0204,
        ExceptionHandling = 0x0205,
        ActiveAndHistoryErrors = 0x0206,
        EndUser = 0x0301,
        Dealer = 0x0401,
        FireplaceConfig = 0x0501,
        MaintenanceDateRunninghours = 0x0502,
        StartFlushConfig = 0x0503,
        EnergySavingSettings = 0x0504,
        ModeControlAppSharedVars = 0x0601,
        FlameStatus = 0x0602,
        ClockthermostatProg = 0x0603,
        Climate = 0x0701,
        ClimateCalibration = 0x0702,
        MinMaxRoomTemperature = 0x0703,
        Control = 0x0801,
        MoodSetting = 0x0802,
        VirtualCommChannel = 0x00008001,
    }

    /// <summary>
    /// The struct declares no instance fields, only constants. LENGTH 63 equals
    /// GENERAL_MOOD_PROPERTIES_LENGTH 15 plus COLOR_BLOCK_LENGTH 48.
    /// </summary>
    public readonly struct BelevingStripData
    {
        public const int LENGTH = 63;
        public const int GENERAL_MOOD_PROPERTIES_LENGTH = 15;
        public const int COLOR_BLOCK_LENGTH = 48;

        /// <summary>
        /// Indices 0 to 3 each hold a single byte. The 16-bit transition id at index 4 covers bytes
        /// 4 and 5. Speed is at 8 and the move id at 9.
        /// </summary>
        public const int UINT8_M_INDEX = 0;
        public const int UINT8_ENABLED_INDEX = 1;
        public const int UINT8_INTENSITY_BASE_INDEX = 2;
        public const int UINT8_COLOR_TABLE_ID_INDEX = 3;
        public const int UINT16_TRANSITION_ID_INDEX = 4;
        public const int UINT8_SPEED_INDEX = 8;
        public const int UINT8_MOVE_ID_INDEX = 9;
        /// <summary>
        /// The color entries sit on every second byte. Pn is at 16 + 2 × (n − 1), so P10 is at 34.
        /// P24 is at 62, which is LENGTH − 1 and the last byte of the buffer.
        /// </summary>
        public const int UINT8_P1_COLOR_INDEX = 16;
        public const int UINT8_P2_COLOR_INDEX = 18;
        public const int UINT8_P3_COLOR_INDEX = 20;
        public const int UINT8_P4_COLOR_INDEX = 22;
        public const int UINT8_P5_COLOR_INDEX = 24;
        public const int UINT8_P6_COLOR_INDEX = 26;
        public const int UINT8_P7_COLOR_INDEX = 28;
        public const int UINT8_P8_COLOR_INDEX = 30;
        public const int UINT8_P9_COLOR_INDEX = 32;
        public const int UINT8_P10_COLOR_INDEX = 34;
        public const int UINT8_P11_COLOR_INDEX = 36;
        public const int UINT8_P12_COLOR_INDEX = 38;
        public const int UINT8_P13_COLOR_INDEX = 40;
        public const int UINT8_P14_COLOR_INDEX = 42;
        public const int UINT8_P15_COLOR_INDEX = 44;
        public const int UINT8_P16_COLOR_INDEX = 46;
        public const int UINT8_P17_COLOR_INDEX = 48;
        public const int UINT8_P18_COLOR_INDEX = 50;
        public const int UINT8_P19_COLOR_INDEX = 52;
        public const int UINT8_P20_COLOR_INDEX = 54;
        public const int UINT8_P21_COLOR_INDEX = 56;
        public const int UINT8_P22_COLOR_INDEX = 58;
        public const int UINT8_P23_COLOR_INDEX = 60;
        public const int UINT8_P24_COLOR_INDEX = 62;
    }

    public enum CharacteristicNotificationType
    {
        /// <summary>
        /// Only 0x02 and 0x03 are named, so no member takes 0 or 1.
        /// </summary>
        Notification = 0x02,
        Interrupt = 0x03,
    }
    /// <summary>
    /// The struct has four one-byte fields at indices 0 to 3. LENGTH equals INDEX_CRC + 1, so the
    /// CRC is the last byte.
    /// </summary>
    public struct CharacteristicNotificationData
    {
        public const int LENGTH = 4;

        public const int INDEX_TYPE = 0;
        public const int INDEX_RANDOM = 1;
        public const int INDEX_DATA = 2;
        public const int INDEX_CRC = 3;
    }

    /// <summary>
    /// Responses are written as their request value + 1, so each request here is even and its
    /// response is odd. For example, CMD_CTRL_RESET_DATA 0x40F2 answers as 0x40F3. The largest
    /// value, 0x6033, fits in short, which tops out at 0x7FFF.
    /// </summary>
    enum CommandId : short
    {
        NoRequest = 0x0000,
        SYSBC_RUNNINGMODE = 0x0010,
        SYSBC_RESET = 0x0020,
        SYSBC_MAX_WO_RESPONSE = 0xFF,
        SYS_DIAGNOSE = 0x0184,
        SYS_DIAGNOSE_RSP = SYS_DIAGNOSE + 1,
        SYS_DATARESET = 0x0186,
        SYS_DATARESET_RSP = SYS_DATARESET + 1,
        DOMOTICA_MEASURE = 0x0C34,
        DOMOTICA_MEASURE_RSP = DOMOTICA_MEASURE + 1,
        CMD_CTRL_ACTIVEFLUE_SETTINGS = 0x1014,
        CMD_CTRL_ACTIVEFLUE_SETTINGS_RSP = CMD_CTRL_ACTIVEFLUE_SETTINGS + 1,
        CMD_CTRL_ACTIVEFLUE_TEST = 0x1016,
        CMD_CTRL_ACTIVEFLUE_TEST_RSP = CMD_CTRL_ACTIVEFLUE_TEST + 1,
        CMD_CTRL_ACTIVEFLUE_MEASURE = 0x1020,
        CMD_CTRL_ACTIVEFLUE_MEASURE_RSP = CMD_CTRL_ACTIVEFLUE_MEASURE + 1,
        CMD_CTRL_ACTIVEFLUE_MAINTENANCE = 0x1030,
        CMD_CTRL_ACTIVEFLUE_MAINTENANCE_RSP = CMD_CTRL_ACTIVEFLUE_MAINTENANCE + 1,
        ROOMSENSOR_ACTUALDATA = 0x1120,
        ROOMSENSOR_ACTUALDATA_RSP = ROOMSENSOR_ACTUALDATA + 1,
        ROOMSENSOR_STATISTICS = 0x1122,
        ROOMSENSOR_STATISTICS_RSP = ROOMSENSOR_STATISTICS + 1,
        ROOMSENSOR_DIAGNOSE = 0x1130,
        ROOMSENSOR_DIAGNOSE_RSP = ROOMSENSOR_DIAGNOSE + 1,
        BUTTONPANEL_MEASURE = 0x1920,
        BUTTONPANEL_MEASURE_RSP = BUTTONPANEL_MEASURE + 1,
        CMD_CTRL_ACCESSCONTROL = 0x4012,
        CMD_CTRL_ACCESSCONTROL_RSP = CMD_CTRL_ACCESSCONTROL + 1,
        CMD_CTRL_EXTDEVICE_INFO = 0x4020,
        CMD_CTRL_EXTDEVICE_INFO_RSP = CMD_CTRL_EXTDEVICE_INFO + 1,
        CMD_CTRL_DIAG_COUNTER = 0x4024,
        CMD_CTRL_DIAG_COUNTER_RSP = CMD_CTRL_DIAG_COUNTER + 1,
        CMD_CTRL_FPCONFIG_FLUE = 0x4088,
        CMD_CTRL_FPCONFIG_FLUE_RSP = CMD_CTRL_FPCONFIG_FLUE + 1,
        CMD_CTRL_STATISTICS_SUMMARY = 0x40E0,
        CMD_CTRL_STATISTICS_SUMMARY_RSP = CMD_CTRL_STATISTICS_SUMMARY + 1,
        CMD_CTRL_STATISTICS_DAY = 0x40E2,
        CMD_CTRL_STATISTICS_DAY_RSP = CMD_CTRL_STATISTICS_DAY + 1,
        CMD_CTRL_STATISTICS_MONTH = 0x40E4,
        CMD_CTRL_STATISTICS_MONTH_RSP = CMD_CTRL_STATISTICS_MONTH + 1,
        CMD_CTRL_STATISTICS_YEAR = 0x40E6,
        CMD_CTRL_STATISTICS_YEAR_RSP = CMD_CTRL_STATISTICS_YEAR + 1,
        CMD_CTRL_STATISTICS_10YEAR = 0x40E8,
        CMD_CTRL_STATISTICS_10YEAR_RSP = CMD_CTRL_STATISTICS_10YEAR + 1,
        CMD_CTRL_RESET_DATA = 0x40F2,
        CMD_CTRL_RESET_DATA_RSP = CMD_CTRL_RESET_DATA + 1,
        CMD_CTRL_POWER_DIAGNOSE = 0x4122,
        CMD_CTRL_POWER_DIAGNOSE_RSP = CMD_CTRL_POWER_DIAGNOSE + 1,
        CMD_CTRL_GLOWLED_DIAGNOSE = 0x0B20,
        CMD_CTRL_GLOWLED_DIAGNOSE_RSP = CMD_CTRL_GLOWLED_DIAGNOSE + 1,
        CMD_CTRL_BELEVING_DIAGMEAS = 0x0E20,
        CMD_CTRL_BELEVING_DIAGMEAS_RSP = CMD_CTRL_BELEVING_DIAGMEAS + 1,
        CMD_CTRL_BELEVING_LED_DIAG = 0x0E22,
        CMD_CTRL_BELEVING_LED_DIAG_RSP = CMD_CTRL_BELEVING_LED_DIAG + 1,
        CMD_CTRL_BELEVING_GLOBALSETTING = 0x0E30,
        CMD_CTRL_BELEVING_GLOBALSETTING_RSP = CMD_CTRL_BELEVING_GLOBALSETTING + 1,
        CMD_CTRL_BELEVING_EDIT = 0x0E3E,
        CMD_CTRL_BELEVING_EDIT_RSP = CMD_CTRL_BELEVING_EDIT + 1,
        CMD_CTRL_BELEVING_STRIP1 = 0x0E44,
        CMD_CTRL_BELEVING_STRIP1_RSP = CMD_CTRL_BELEVING_STRIP1 + 1,
        CMD_CTRL_BELEVING_STRIP2 = 0x0E46,
        CMD_CTRL_BELEVING_STRIP2_RSP = CMD_CTRL_BELEVING_STRIP2 + 1,
        BELEVING_STRIP3 = 0x0E48,
        BELEVING_STRIP3_RSP = BELEVING_STRIP3 + 1,
        CMD_CTRL_BELEVING_FIREPATTERN = 0x0E4E,
        CMD_CTRL_BELEVING_FIREPATTERN_RSP = CMD_CTRL_BELEVING_FIREPATTERN + 1,
        CMD_CTRL_BELEVING_CONFIG = 0x0E50,
        CMD_CTRL_BELEVING_CONFIG_RSP = CMD_CTRL_BELEVING_CONFIG + 1,
        CMD_CTRL_BELEVING_FIRELED = 0x0E60,
        CMD_CTRL_BELEVING_FIRELED_RSP = CMD_CTRL_BELEVING_FIRELED + 1,
        CMD_COMM_SECURITY_INCREASE = 0x4430,
        CMD_COMM_SECURITY_INCREASE_RSP = CMD_COMM_SECURITY_INCREASE + 1,
        CMD_COMM_SECURITY_EXCHANGE = 0x4432,
        CMD_COMM_SECURITY_EXCHANGE_RSP = CMD_COMM_SECURITY_EXCHANGE + 1,
        CTRL_COMM_PAIRED = 0x4130,
        CTRL_COMM_PAIRED_RSP = CTRL_COMM_PAIRED + 1,
        /// <summary>
        /// This response is set directly to 0x5013, and no member holds the matching request
        /// 0x5012.
        /// </summary>
        GATEWAY_BUSSTATE_RSP = 0x5013,
        GATEWAY_DEVICES_STATE = 0x5020,
        GATEWAY_DEVICES_STATE_RSP = GATEWAY_DEVICES_STATE + 1,
        GATEWAY_DEVICES_INFO = 0x5022,
        GATEWAY_DEVICES_INFO_RSP = GATEWAY_DEVICES_INFO + 1,
        GATEWAY_EVENT_RESET = 0x5024,
        GATEWAY_EVENT_RESET_RSP = GATEWAY_EVENT_RESET + 1,
        GATEWAY_CHANGE_IRQ = 0x50F0,
        EH_DIAGNOSTIC = 0x6020,
        EH_DIAGNOSTIC_RSP = EH_DIAGNOSTIC + 1,
        CMD_CTRL_EH_DIAGNOSE_LIVE = 0x6022,
        CMD_CTRL_EH_DIAGNOSE_LIVE_RSP = CMD_CTRL_EH_DIAGNOSE_LIVE + 1,
        EH_DIAGNOSE_EXT = 0x6024,
        EH_DIAGNOSE_EXT_RSP = EH_DIAGNOSE_EXT + 1,
        EH_FPCONFIG_SETTING = 0x6030,
        EH_FPCONFIG_SETTING_RSP = EH_FPCONFIG_SETTING + 1,
        EH_FPCONFIG_TRANSDUCER = 0x6032,
        EH_FPCONFIG_TRANSDUCER_RSP = EH_FPCONFIG_TRANSDUCER + 1,
    }

    /// <summary>
    /// Each effect is one bit from bit 0 to bit 4, so all of them together give 0x1F.
    /// </summary>
    [Flags]
    enum ConfiguredEffects
    {
        Strip1 = 1 << 0,
        Strip2 = 1 << 1,
        Strip3 = 1 << 2,
        Strip4 = 1 << 3,
        Audio = 1 << 4,
    }

    /// <summary>
    /// The enum is backed by byte, and the access levels are 0x00 to 0x04 in the order listed.
    /// </summary>
    enum ControlAccess : byte
    {
        User = 0x00,
        Dealer = 0x01,
        Maintenance = 0x02,
        OEM = 0x03,
        ODM = 0x04
    }

    /// <summary>
    /// The enum has no [Flags] attribute, but each member is a single bit: bits 0, 1, 2 and 7. Bits
    /// 3 to 6 have no member, and a combined value such as SettingsChanged | StateChanged = 0x81
    /// has no name.
    /// </summary>
    enum DeviceChange
    {
        SettingsChanged = 1 << 0,
        DiagnosticChanged = 1 << 1,
        StatisticsChanged = 1 << 2,
        StateChanged = 1 << 7,
    }

    [Flags]
    enum EffectWriteFlags
    {
        /// <summary>
        /// None is 0 and All ORs the eight single bits, so All is 0xFF, a full byte.
        /// </summary>
        None = 0,
        M_Mood_IO = 1 << 0,
        M_Mood_Id = 1 << 1,
        M_Intensity = 1 << 2,
        M_IntensitySteps = 1 << 3,
        M_Flags = 1 << 4,
        M_Name = 1 << 5,
        M_Res1 = 1 << 6,
        M_Res2 = 1 << 7,
        All = M_Mood_IO | M_Mood_Id | M_Intensity | M_IntensitySteps | M_Flags | M_Name | M_Res1 | M_Res2,
    }

    [Flags]
    enum EhDiagnosticLevel
    {
        /// <summary>
        /// The levels are bits 0x1, 0x2 and 0x4, so Level1 | Level3 is 0x5.
        /// </summary>
        Level1 = 1,
        Level2 = 2,
        Level3 = 4,
    }

    enum EhFpconfigSettingFpType
    {
        /// <summary>
        /// Each value is the member's position, not the number in its name. FpType1050 is 0,
        /// FpType1300 is 1 and FpType800 is 2.
        /// </summary>
        FpType1050 = 0,
        FpType1300,
        FpType800,
    }

    [Flags]
    enum EhFpconfigSettingWriteFlags
    {
        /// <summary>
        /// The masks are bits 0 to 6, so all seven together give 0x7F. For example, MaskFanSpeed |
        /// MaskFpType is 0x41.
        /// </summary>
        MaskFanSpeed = 1 << 0,
        MaskRcHeat = 1 << 1,
        MaskTransducers = 1 << 2,
        MaskEffects = 1 << 3,
        MaskHeatAutoOn = 1 << 4,
        MaskSlaves = 1 << 5,
        MaskFpType = 1 << 6
    }

    enum EhFpconfigTransducerSubId
    {
        /// <summary>
        /// Master is 0 and Slave is 1.
        /// </summary>
        Master = 0,
        Slave = 1
    }

    [Flags]
    enum EhFpconfigTransducerWriteFlags
    {
        /// <summary>
        /// ForceMask is 0x1 and CalibMask is 0x2, so both together give 0x3.
        /// </summary>
        ForceMask = 1 << 0,
        CalibMask = 1 << 1,
    }

    enum EncryptionVersion
    {
        /// <summary>
        /// Unknown is 0 and Version1 is 1. A default EncryptionVersion is therefore Unknown.
        /// </summary>
        Unknown = 0x00,
        Version1 = 0x01
    }

    enum GatewayEventResetFlags
    {
        /// <summary>
        /// The single member is bit 0, value 0x1, and the enum has no [Flags] attribute.
        /// </summary>
        ResetEvent = 1 << 0,
    }

    /// <summary>
    /// Fireplace BLE states
    /// </summary>
    enum ValbetraHoneywellState
    {
        /// <summary>
        /// Like ValbetraState, but it adds Pairing and ConnectionLost.
        /// </summary>
        Unknown,
        Connecting,
        Connected,
        /// <summary>
        /// Pairing takes 3, so Disconnecting is 4, Disconnected is 5 and ConnectionLost is 6. In
        /// ValbetraState, Disconnecting is 3 and Disconnected is 4, so convert between the two by
        /// name, not by casting.
        /// </summary>
        Pairing,
        Disconnecting,
        Disconnected,
        ConnectionLost
    }

    [Flags]
    enum GlobalSettingWriteFlags
    {
        /// <summary>
        /// AshbedMask and SpotMask take bits 0 and 1. The strip and audio masks sit two bits above
        /// their ConfiguredEffects members: ConfiguredEffects.Strip1 0x01 shifted left by 2 gives
        /// Strip1Mask 0x04, and Audio 0x10 gives AudioMask 0x40.
        /// </summary>
        AshbedMask = 1 << 0,
        SpotMask = 1 << 1,
        Strip1Mask = 1 << 2,
        Strip2Mask = 1 << 3,
        Strip3Mask = 1 << 4,
        Strip4Mask = 1 << 5,
        AudioMask = 1 << 6,
    }

    [Flags]
    enum GlowLedDiagnoseRspFlags
    {
        /// <summary>
        /// The flags are bits 0 to 3, so all four together give 0x0F.
        /// </summary>
        D_In0 = 1 << 0,
        D_In1 = 1 << 1,
        D_Out = 1 << 2,
        LdoAvailable = 1 << 3,
    }
}
