/*
 * Declares the shared value types for fireplace control: flame, link and scan states, fireplace
 * and fuel kinds, reset kinds, and a long uint error-code table. It also declares IGfpProperty<T>,
 * which pairs a value with its limits and access metadata. There are no methods and no shared
 * state, so the code depends only on the numeric values. Those values must stay stable, because
 * any value that is stored or compared keeps its meaning only while its number is unchanged.
 * Models and ScanState have internal access. Every other type here is public.
 */
using System;
using System.ComponentModel;

namespace NorvaTro.Gfp.Controllers
{
    /// <summary>
    /// Flame states
    /// </summary>
    public enum FlameState
    {
        /// <summary>
        /// No member has an explicit value, so the values run from 0 to 9 in the order listed (Off
        /// 0, Standby 1, … Blocked 9). default(FlameState) is therefore Off. Inserting a member
        /// would renumber every member after it.
        /// </summary>
        Off,
        Standby,
        Starting,
        On,
        Stopping,
        Flushing,
        CoolDown,
        Waiting,
        Locked,
        Blocked,
    }

    /// <summary>
    /// Favorite/Nearby/Known/Paired states for a fireplace. The id changes depending on the state.
    /// </summary>
    [Flags]
    public enum FpState
    {
        /// <summary>
        /// Unknown is 0, the value with no bit set, and every other member is a single bit. One
        /// fireplace can carry several at once, for example Favorite | Known | Nearby = 0x7. Test a
        /// member with HasFlag or a bitwise AND, because a plain equality check fails as soon as a
        /// second bit is set.
        /// </summary>
        Unknown,
        Favorite = 0x1,
        Known = 0x2,
        Nearby = 0x4,
        PairingMode = 0x8,
        Paired = 0x10
    }

    /// <summary>
    /// Fireplace BLE/WiFi type
    /// </summary>
    [Flags]
    public enum FpType
    {
        /// <summary>
        /// Unknown is 0, and Bluetooth | WiFi combine to 0x3. The remaining members take bits 0x04
        /// to 0x20, so masking with 0x3 leaves only the link bits and masking with 0x3C leaves only
        /// the line bits.
        /// </summary>
        Unknown,
        Bluetooth = 0x1,
        WiFi = 0x2,
        /// <summary>
        /// Fireplace lines whose fire pattern page has its own layout (FirePattern); neither scan
        /// reports them, so only a stored fireplace can carry them.
        /// </summary>
        Romantic = 0x4,
        /// <summary>
        /// Constant (0x08) sits between Romantic (0x04) and Sf (0x10), so each of the four line
        /// members owns its own bit and can be combined with the link bits. For example, WiFi |
        /// Closed = 0x22.
        /// </summary>
        Constant = 0x8,
        /// <summary>
        /// Fireplace lines for which the settings pages show an extra message: Sf after a name
        /// change (SettingsTextFireplaceName), Closed after a power change (SettingsRotaryNominalPower).
        /// </summary>
        Sf = 0x10,
        Closed = 0x20
    }

    /// <summary>
    /// Fireplace fuel type
    /// </summary>
    public enum GasType
    {
        /// <summary>
        /// Unknown is 0, so an unset GasType reads as Unknown. LhGas gets 1 and Propane gets 2 from
        /// their declaration order.
        /// </summary>
        Unknown,
        /// <summary>
        /// Natural gas
        /// </summary>
        LhGas,
        /// <summary>
        /// Propane gas
        /// </summary>
        Propane
    }

    /// <summary>
    /// The enum is backed by uint, and the codes fall into blocks of 0x40. A block starts at a base
    /// value such as EWDC_Climate 0x0140, and its details follow, here 0x0141 to 0x0148. Several
    /// blocks place NotConnected at base + 0x3F, for example 0x0780 + 0x3F = 0x07BF. Casting a raw
    /// number that no member declares still gives a GfpErrorCode, but one whose ToString is just
    /// the number.
    /// </summary>
    public enum GfpErrorCode : uint
    {
        //System errors
        EWDC_System = 0x0000,
        EWDC_System_InterHwErr = 0x0001,
        EWDC_System_BusUART_BLE = 0x0002,
        EWDC_System_BusUART_Wifi = 0x0003,
        EWDC_System_BusSPI = 0x0004,
        EWDC_System_RCBatteryLow = 0x0005,
        EWDC_System_ResetLPWR = 0x0006,
        EWDC_System_ResetWWDG = 0x0007,
        EWDC_System_ResetIWDG = 0x0008,
        EWDC_System_ResetSW = 0x0009,
        EWDC_System_ResetPOR = 0x000A,
        EWDC_System_ResetPIN = 0x000B,
        EWDC_System_ResetOBL = 0x000C,
        EWDC_System_ResetV18 = 0x000D,
        EWDC_System_ResetHardFault = 0x000E,
        EWDC_System_EEPROM = 0x000F,
        EWDC_System_Flash = 0x0010,
        EWDC_System_TransferNotEmpty = 0x0011,
        EWDC_System_MemoryFail = 0x0012,
        /// <summary>
        /// The value jumps from 0x0012 to 0x001F, and the numbers in between have no member.
        /// </summary>
        EWDC_System_BurnerReset = 0x001F,
        /// <summary>
        /// The gas valve codes use two blocks, 0x0040 for volume and 0x0080 for width. Each has a
        /// bare base member and then numbered details.
        /// </summary>
        EWDC_GasValveVolume = 0x0040,
        EWDC_GasValveVolume_OverVoltage = 0x0041,
        EWDC_GasValveVolume_UnderVoltage = 0x0042,
        EWDC_GasValveVolume_NotConnected = 0x0043,
        EWDC_GasValveVolume_Short = 0x0044,
        EWDC_GasValveVolume_NotSafe = 0x0045,
        EWDC_GasValveVolume_SettingsNotOk = 0x0046,
        EWDC_GasValveVolume_CalibrationNotOk = 0x0047,
        EWDC_GasValveVolume_Voltage = 0x0048,
        /// <summary>
        /// At 0x0049, this member falls inside the volume block (0x0040 to 0x007F) even though its
        /// name lacks the Volume part.
        /// </summary>
        EWDC_GasValveOutOfRange = 0x0049,
        EWDC_GasValveWidth = 0x0080,
        EWDC_GasValveWidth_OverVoltage = 0x0081,
        EWDC_GasValveWidth_UnderVoltage = 0x0082,
        EWDC_GasValveWidth_NotConnected = 0x0083,
        EWDC_GasValveWidth_Short = 0x0084,

        //Honeywell
        EWDC_Honeywell = 0x00C0,
        EWDC_Honeywell_NotConnected = 0x00C1,
        EWDC_Honeywell_Blocked = 0x00C2,
        EWDC_Honeywell_IgnitionLockout = 0x00C3,
        EWDC_Honeywell_FalseFlame = 0x00C4,
        EWDC_Honeywell_SafetySwitch = 0x00C5,
        EWDC_Honeywell_APS = 0x00C6,
        EWDC_Honeywell_FlameCurcuit = 0x00C7,
        EWDC_Honeywell_ValveDrive = 0x00C8,
        EWDC_Honeywell_EEPROM = 0x00C9,
        EWDC_Honeywell_RemoteReset = 0x00CA,
        EWDC_Honeywell_ADCErr = 0x00CB,
        /// <summary>
        /// Every value here is explicit, so the listing order has no effect. This member is 0x00DA
        /// even though it sits between 0x00CB and 0x00CC. Checked one by one, each value from
        /// 0x00C1 to 0x00DC has exactly one member in this group.
        /// </summary>
        EWDC_Honeywell_MatchingError = 0x00DA,
        EWDC_Honeywell_FlameLost = 0x00CC,
        EWDC_Honeywell_ManyHeatDemands = 0x00D7,
        EWDC_Honeywell_EnableInputs = 0x00D9,
        EWDC_Honeywell_Wiring = 0x00CD,
        EWDC_Honeywell_FireIn1Starts = 0x00CE,
        EWDC_Honeywell_FireIn2Starts = 0x00CF,
        EWDC_Honeywell_FireIn3Starts = 0x00D0,
        EWDC_Honeywell_AutoReset = 0x00D1,
        EWDC_Honeywell_Aborted = 0x00D2,
        EWDC_Honeywell_IonisationHigh = 0x00D3,
        EWDC_Honeywell_IonisationLow = 0x00D4,
        EWDC_Honeywell_Restart = 0x00D5,
        EWDC_Honeywell_SafetyCheckFailed = 0x00D6,
        EWDC_Honeywell_Locked = 0x00D8,
        EWDC_Honeywell_IgnitionFailed = 0x00DB,
        EWDC_Honeywell_AbortedByController = 0x00DC,
        /// <summary>
        /// 0x00FF is 0x00C0 + 0x3F, the last slot of the block that starts at 0x00C0.
        /// </summary>
        EWDC_ITC_Blocked = 0x00FF,

        /// <summary>
        /// The block at 0x0100 has only sparse details: 0x0103, 0x0110 and 0x0111.
        /// </summary>
        EWDC_Fireplace = 0x0100,
        EWDC_Fireplace_ManualReset = 0x0103,
        EWDC_Fireplace_ThermocoupleVoltageHigh = 0x0110,
        EWDC_Fireplace_ThermocoupleVoltageLow = 0x0111,

        //Climate = 0x140,
        EWDC_Climate = 0x0140,
        EWDC_Climate_CtrlAbove85 = 0x0141,
        EWDC_Climate_MaxOperatingTemp = 0x0142,
        EWDC_Climate_MaxRoomTemp = 0x0143,
        EWDC_Climate_RoomTempNotUpdated = 0x0144,
        EWDC_Climate_NoClimateSensor = 0x0145,
        EWDC_Climate_CanNotCheck = 0x0146,
        EWDC_Climate_OpenWindow = 0x0147,
        EWDC_Climate_MinOperatingTemp = 0x0148,

        //Thermostat 0x180
        EWDC_Thermostat = 0x0180,
        EWDC_Thermostat_FullPowerTooLong = 0x0181,
        EWDC_Thermostat_NoFireTimeout = 0x0182,
        EWDC_Thermostat_NoTemperatureAvailable = 0x0183,

        //PresenceDetection 0x1C0
        EWDC_PresenceDetection = 0x01C0,
        EWDC_PresenceDetection_NoPresenceTimeout = 0x01C1,
        EWDC_PresenceDetection_NoUserInteractionTimeout = 0x01C2,

        //Maintenance = 0x0200,
        EWDC_Maintenance = 0x0200,
        EWDC_Maintenance_TimeElapsed = 0x0201,
        EWDC_Maintenance_BurningHoursElapsed = 0x0202,

        //Remote Control = 0x240,
        EWDC_RemoteControl = 0x0240,
        EWDC_RemoteControl_NotConnected = 0x0241,
        EWDC_RemoteControl_BatteryLow = 0x0242,
        EWDC_RemoteControl_Overheat = 0x0243,
        EWDC_RemoteControl_ButtonStuck = 0x0244,

        //Reset = 0x2C0
        EWDC_Reset = 0x02C0,
        EWDC_Reset_User = 0x02C1,
        EWDC_Reset_SuperUser = 0x02C2,
        EWDC_Reset_Statistics = 0x02C3,

        //Power = 0x300
        EWDC_Power = 0x0300,
        EWDC_Power_V24_OverVoltage = 0x0301,
        EWDC_Power_V24_UnderVoltage = 0x0302,
        EWDC_Power_V24_NotConnected = 0x0303,
        EWDC_Power_V6_OverVoltage = 0x0304,
        EWDC_Power_V6_UnderVoltage = 0x0305,
        EWDC_Power_V5_OverVoltage = 0x0306,
        EWDC_Power_V5_UnderVoltage = 0x0307,
        EWDC_Power_Icomm_OverCurrent = 0x0308,
        EWDC_Power_LIN_Short = 0x0309,
        EWDC_Power_VLIN_OverVoltage = 0x030A,
        EWDC_Power_VLIN_UnderVoltage = 0x030B,
        EWDC_Power_Vpower_UnderVoltage = 0x030C,
        EWDC_Power_Vpower_OverVoltage = 0x030D,
        EWDC_Power_Vstep_OverVoltage = 0x030E,
        EWDC_Power_Vstep_UnderVoltage = 0x030F,
        EWDC_Power_VExt_OverVoltage = 0x0310,
        EWDC_Power_VExt_UnderVoltage = 0x0311,
        EWDC_Power_VExt_NotConnected = 0x0312,
        EWDC_Power_V5_Short = 0x0313,
        EWDC_Power_EFuse_OverTemp = 0x0314,

        //Statistics = 0x340
        EWDC_Statistics = 0x0340,
        EWDC_Statistics_WriteFailed = 0x0341,

        //ButtonActive = 0x380,
        EWDC_Button = 0x0380,
        EWDC_Button_FPStuck = 0x0381,
        EWDC_Button_ComStuck = 0x0382,

        //cyclic Monitor_StartTimeout 0x3C1
        EWDC_Monitor_StartTimeout = 0x03C1,

        //GlowLed = 0x540,
        EWDC_GlowLed = 0x0540,
        EWDC_GlowLed_NotConnected = 0x0541,
        EWDC_GlowLed_OverTemperature = 0x0542,
        EWDC_GlowLed_OverVoltage = 0x0543,
        EWDC_GlowLed_UnderVoltage = 0x0544,

        //Domotics = 0x0580,
        EWDC_Domotics = 0x0580,
        EWDC_Domotics_NotConnected = 0x0581,
        EWDC_Domotics_DIO_Wiring = 0x0582,
        EWDC_Domotics_InternHwErr = 0x0590,
        EWDC_Domotics_VLinOverVoltage = 0x0592,
        EWDC_Domotics_VLinUnderVoltage = 0x0593,
        EWDC_Domotics_MaxOperatingTemp = 0x0594,

        //Communication = 0x05c0,
        EWDC_Communication = 0x05C0,
        EWDC_Communication_ConnectionTimeout = 0x05C1,
        EWDC_Communication_ResetPor = 0x05C2,
        EWDC_Communication_ResetBor = 0x05C3,
        EWDC_Communication_ResetPin = 0x05C4,
        EWDC_Communication_ResetSW = 0x05C5,
        EWDC_Communication_ResetLock = 0x05C6,
        EWDC_Communication_ResetWDog = 0x05C7,
        EWDC_Communication_EM4 = 0x05C8,
        EWDC_Communication_MessageTimeout = 0x05C9,
        EWDC_Communication_LifeSignTimeout = 0x05CA,
        EWDC_Communication_NoConnections = 0x05CB,
        /// <summary>
        /// 0x05FF is 0x05C0 + 0x3F, the same last-slot NotConnected pattern as the other blocks.
        /// </summary>
        EWDC_Communication_NotConnected = 0x05FF,

        //ModeControl = 0x600,
        EWDC_Beleving = 0x0600,
        EWDC_BelevingsModule_NotConnected = 0x0601,
        EWDC_BelevingsModule_DriverOverTemperature = 0x0602,
        EWDC_BelevingsModule_OverVoltage = 0x0603,
        EWDC_BelevingsModule_UnderVoltage = 0x0604,
        EWDC_BelevingsModule_Valve1Error = 0x0605,
        EWDC_BelevingsModule_Valve2Error = 0x0606,
        EWDC_BelevingsModule_Valve3Error = 0x0607,
        EWDC_BelevingsModule_Valve4Error = 0x0608,
        EWDC_Beleving_LedError = 0x0609,
        EWDC_Beleving_AshbedOverTemp = 0x060A,
        EWDC_Beleving_SpotOverTemp = 0x060B,
        EWDC_Beleving_NtcError = 0x060C,

        //Water Control = 0x640,
        EWDC_WaterControl_Low = 0x0640,
        EWDC_WaterControl_Fill = 0x0641,
        EWDC_WaterControl_Leak = 0x0642,
        EWDC_WaterControl_Overflow = 0x0643,
        EWDC_WaterControl_MultipleHallActive = 0x0644,
        EWDC_WaterControl_Valve_1Short = 0x0645,
        EWDC_WaterControl_Valve_1Open = 0x0646,
        EWDC_WaterControl_Valve_2Short = 0x0647,
        EWDC_WaterControl_Valve_2Open = 0x0648,

        //BasicControl = 0x680,
        EWDC_BasicControl_ButtonStuck = 0x0680,

        //ControlPanel = 0x6C0,
        EWDC_ControlPanel_ButtonStuck = 0x06C0,

        //Flame-effect (wind-driver) = 0x700,
        EWDC_FlameEffect_Transducer_1Short = 0x0700,
        EWDC_FlameEffect_Transducer_1Open = 0x0701,
        EWDC_FlameEffect_Transducer_2Short = 0x0702,
        EWDC_FlameEffect_Transducer_2Open = 0x0703,
        EWDC_FlameEffect_Transducer_AllBroken = 0x0704,
        EWDC_FlameEffect_Fan_1Short = 0x0705,
        EWDC_FlameEffect_Fan_1Open = 0x0706,
        EWDC_FlameEffect_Fan_2Short = 0x0707,
        EWDC_FlameEffect_Fan_2Open = 0x0708,
        EWDC_FlameEffect_Fan_3Short = 0x0709,
        EWDC_FlameEffect_Fan_3Open = 0x070A,
        EWDC_FlameEffect_ExtractionOpen = 0x070B,
        EWDC_FlameEffect_ExtractionStuck = 0x070C,

        EWDC_Audio = 0x0740,
        EWDC_Audio_Speaker = 0x0741,
        EWDC_Audio_Amplifier = 0x0742,
        EWDC_Audio_Sample = 0x0743,

        //E-fire = 0x780,
        EWDC_Efire = 0x0780,
        /// <summary>
        /// These members have no explicit values, so they count up from 0x0780. Slave n timeout
        /// equals 0x0780 + n, for example Slave1Timeout 0x0781 and Slave16Timeout 0x0790. That run
        /// ends well below NotConnected at 0x07BF.
        /// </summary>
        EWDC_Efire_Slave1Timeout,
        EWDC_Efire_Slave2Timeout,
        EWDC_Efire_Slave3Timeout,
        EWDC_Efire_Slave4Timeout,
        EWDC_Efire_Slave5Timeout,
        EWDC_Efire_Slave6Timeout,
        EWDC_Efire_Slave7Timeout,
        EWDC_Efire_Slave8Timeout,
        EWDC_Efire_Slave9Timeout,
        EWDC_Efire_Slave10Timeout,
        EWDC_Efire_Slave11Timeout,
        EWDC_Efire_Slave12Timeout,
        EWDC_Efire_Slave13Timeout,
        EWDC_Efire_Slave14Timeout,
        EWDC_Efire_Slave15Timeout,
        EWDC_Efire_Slave16Timeout,
        EWDC_Efire_NotConnected = 0x07BF,

        //Gateway = 0x0800,
        EWDC_Gateway = 0x0800,

        //Effect = 0x0880
        EWDC_Effect = 0x0880,
        EWDC_Effect_NotConnected = 0x08BF,

        //GasValve = 0x900,
        EWDC_GasValve = 0x0900,
        EWDC_GasValve_NotConnected = 0x093F,

        //Active flue

        //Supply and Return = 0x0980
        EWDC_ActiveFlue_PressureZeroCheck = 0x0980,
        /// <summary>
        /// These are implicit values after 0x0980: PressureNotReachedInTime 0x0981, then on through
        /// FanNotNeeded at 0x0986.
        /// </summary>
        EWDC_ActiveFlue_PressureNotReachedInTime,
        EWDC_ActiveFlue_BoostActivated,
        EWDC_ActiveFlue_MaxPressureIncreaseReached,
        EWDC_ActiveFlue_FanError,
        EWDC_ActiveFlue_PressureNotReachedOnMax,
        EWDC_ActiveFlue_FanNotNeeded,
        /// <summary>
        /// The value 0x0998 is explicit, and it is also the next number after the implicit run that
        /// ends at Vsensor_OverVoltage 0x0997. A member appended to that run would get 0x0998 and
        /// share this value.
        /// </summary>
        EWDC_ActiveFlue_PressureCutOff = 0x0998,

        /// <summary>
        /// This restarts the numbering at 0x0990. MemoryFail follows at 0x0991, and so on up to
        /// Vsensor_OverVoltage at 0x0997.
        /// </summary>
        EWDC_ActiveFlue_InternHwErr = 0x0990,
        EWDC_ActiveFlue_MemoryFail,
        EWDC_ActiveFlue_VLinOverVoltage,
        EWDC_ActiveFlue_VLinUnderVoltage,
        EWDC_ActiveFlue_MaxOperatingTemp,
        EWDC_ActiveFlue_Vsensor_Short,
        EWDC_ActiveFlue_Vsensor_UnderVoltage,
        EWDC_ActiveFlue_Vsensor_OverVoltage,

        /// <summary>
        /// This value (0x09B8) is listed ahead of 0x0999 to 0x099B. Those later members are all
        /// explicit, so the order changes nothing.
        /// </summary>
        EWDC_ActiveFlue_APSCheckNotEnabled = 0x09B8,
        EWDC_ActiveFlue_PressureSwitchOpen = 0x0999,
        EWDC_ActiveFlue_PressureSwitchClosed = 0x099A,
        EWDC_ActiveFlue_PressureMatchErr = 0x099B,
        EWDC_ActiveFlue_NotConnected = 0x09BF,

        //RoomSensor = 0x0A00,
        EWDC_RoomSensor_VCoreOverVoltage = 0x0A00,
        /// <summary>
        /// These are implicit values from 0x0A01 to 0x0A04. No member uses 0x0A05, and BsecReset
        /// then restarts explicitly at 0x0A06, with BmeReset at 0x0A07.
        /// </summary>
        EWDC_RoomSensor_VCoreUnderVoltage,
        EWDC_RoomSensor_VLinOverVoltage,
        EWDC_RoomSensor_VLinUnderVoltage,
        EWDC_RoomSensor_MaxOperatingTemp,

        EWDC_RoomSensor_BsecReset = 0x0A06,
        EWDC_RoomSensor_BmeReset,
        EWDC_RoomSensor_NotConnected = 0x0A3F,

        //12 = 0xA80,
        EWDC_12 = 0x0A80,
        EWDC_12_NotConnected = 0x0ABF,

        //13 = 0xB00,
        EWDC_13 = 0x0B00,
        EWDC_13_NotConnected = 0x0B3F,

        //14 = 0xB80,
        EWDC_14 = 0x0B80,
        EWDC_14_NotConnected = 0x0BBF,

        //15 = 0xC00,
        EWDC_15 = 0x0C00,
        EWDC_15_NotConnected = 0x0C3F,

        //16 = 0xC80,
        EWDC_16 = 0x0C80,
        EWDC_16_NotConnected = 0x0CBF,

        //17 = 0xD00,
        EWDC_17 = 0x0D00,
        EWDC_17_NotConnected = 0x0D3F,

        //18 = 0xD80,
        EWDC_18 = 0x0D80,
        EWDC_18_NotConnected = 0x0DBF,

        //ButtonPanel = 0xE00,
        EWDC_ButtonPanel_VLinOverVoltage = 0x0E02,
        EWDC_ButtonPanel_VLinUnderVoltage = 0x0E03,
        EWDC_ButtonPanel_MaxOperatingTemp = 0x0E04,
        EWDC_ButtonPanel_MemoryFail = 0x0E05,
        EWDC_ButtonPanel_ButtonStuck = 0x0E06,
        EWDC_ButtonPanel_NotConnected = 0x0E3F,

        //DisplayPanel = 0xE80,
        EWDC_DisplayPanel_NotConnected = 0x0EBF,

        //App errors
        EWDC_App_Start = 0x10000,
        EWDC_App_IssuesUpToSoftwareV0015 = 0x10001,
        EWDC_App_VirtualCommChannel_TimeOut = 0x10010,
    }

    /// <summary>
    /// Fireplace states
    /// </summary>
    public enum ValbetraState
    {
        /// <summary>
        /// The values run from 0 to 4. Disconnecting is 3 and Disconnected is 4 here, which differs
        /// from ValbetraHoneywellState. A cast between the two enums therefore does not map members
        /// by name.
        /// </summary>
        Unknown,
        Connecting,
        Connected,
        Disconnecting,
        Disconnected
    }

    /// <summary>
    /// The interface extends INotifyPropertyChanged, so each implementer also exposes the
    /// PropertyChanged event. Min, Max and Presizion are fixed as double and int whatever T is.
    /// Access is described by three separate members: Available, ReadOnly and Enabled.
    /// </summary>
    public interface IGfpProperty<T> : INotifyPropertyChanged
    {
        /// <summary>
        /// Tells if the property can be read or changed
        /// </summary>
        bool Available { get; }

        /// <summary>
        /// The default property value
        /// </summary>
        T DefaultValue { get; }

        /// <summary>
        /// Checking if the property is enabled to send write commands on this property
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// true if the property has a value
        /// </summary>
        bool HasValue { get; }

        /// <summary>
        /// The number of decimals for the property
        /// </summary>
        int Presizion { get; }

        /// <summary>
        /// Max numbers of this property
        /// </summary>
        double Max { get; }

        /// <summary>
        /// Min number of this property
        /// </summary>
        double Min { get; }

        /// <summary>
        /// The name of the property for database reference
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Checking if the property is read-only
        /// </summary>
        bool ReadOnly { get; }

        /// <summary>
        /// The value of the property
        /// </summary>
        T Value { get; set; }
    }

    /// <summary>
    /// The enum is internal, and each model is one bit. A set of models can be combined into one
    /// value, for example Fireplace | Room = 0x3 and Dealer | EndUser = 0x18.
    /// </summary>
    [Flags]
    enum Models
    {
        Unknown,
        Fireplace = 0x1,
        Room = 0x2,
        Effect = 0x4,
        Dealer = 0x8,
        EndUser = 0x10,
        Statistics = 0x20,
    }

    /// <summary>
    /// Type of device that is paired
    /// </summary>
    public enum PairedDeviceType
    {
        /// <summary>
        /// Unknown is set to 0, so SmartDevice and RcBle take 1 and 2.
        /// </summary>
        Unknown = 0,
        SmartDevice,
        RcBle,
    }

    /// <summary>
    /// Remote configuration values.
    /// </summary>
    public enum RemoteConfiguration
    {
        /// <summary>
        /// OneButton is 1 and TwoButton is 2, so each value matches the count in its name.
        /// </summary>
        Unknown = 0,
        OneButton,
        TwoButton,
    }

    /// <summary>
    /// Types of reset
    /// </summary>
    public enum ResetFlags
    {
        /// <summary>
        /// The enum has no [Flags] attribute, and its values run in sequence from Unknown 0 to
        /// FireplaceMode 16. Each member is a distinct code, not a bit. For example, Burner |
        /// DealerPlusSettings gives 3, which is DealerSettings.
        /// </summary>
        Unknown,
        Burner,
        DealerPlusSettings,
        DealerSettings,
        DiagnosticDataDealer,
        DiagnosticDataOdm,
        DiagnosticDataOem,
        ExternalDevices,
        Itc,
        OdmAll,
        OdmSettings,
        OemSettings,
        Thermostat,
        UserSettings,
        Statistics,
        Factory,
        /// <summary>
        /// Not a data reset: switches the fireplace off (the HMI sets FireplaceMode to Off).
        /// </summary>
        FireplaceMode,
    }

    /// <summary>
    /// The enum is internal, and its values run from 0 to 4 in the order listed. Unknown is the
    /// default.
    /// </summary>
    internal enum ScanState
    {
        Unknown,
        Stopped,
        Starting,
        Scanning,
        Stopping
    }

    /// <summary>
    /// Bluetooth/WiFi connection states
    /// </summary>
    public enum State
    {
        /// <summary>
        /// The values follow declaration order: Unknown 0, Stopping 1, Stopped 2, Sleeping 3,
        /// Running 4. Running has the highest value.
        /// </summary>
        Unknown,
        Stopping,
        Stopped,
        Sleeping,
        Running
    }
}
