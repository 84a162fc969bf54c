/*
 * Declares the diagnostics and service contract for a fireplace system and its attached devices.
 * It covers measurements from the effect module and E-Fire master and slave, switchable diagnostic
 * outputs, maintenance and message lists, device identity blocks, and statistics requests. Several
 * groups pair a settable AutoUpdate switch with read-only readings and an Is...Actual flag.
 * Requests return an int or a Task<int>, while results arrive through the read-only properties,
 * which INotifyPropertyChanged lets an implementation announce. The enums at the end type the
 * effect configuration, E-Fire buttons, water level and LED driver, and name temperature bounds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Nearly every member is read-only. Callers change state only through the AutoUpdate and
    /// status setters, the request and test methods, and the GfpProperty outputs.
    /// </summary>
    public interface IFenveDex : INotifyPropertyChanged
    {
        bool IsDevelopmentVersion { get; }

        // Diagnose Ashbed
        bool IsDiagnoseAsbedAutoUpdate { get; set; }

        // Diagnose Belevings-module measurements
        double DiagnoseBelevingsModuleV5 { get; }
        /// <summary>
        /// Voltages are doubles, while the temperatures below are ints.
        /// </summary>
        double DiagnoseBelevingsModuleVprot { get; }
        double DiagnoseBelevingsModuleVlin { get; }
        double DiagnoseBelevingsModuleV33 { get; }
        /// <summary>
        /// DiagnoseBelevingsModuleTemp at the end names -40 and 125 as Min and Max for this group's
        /// kind of value.
        /// </summary>
        int DiagnoseBelevingsModuleInternalTemp { get; }
        int DiagnoseBelevingsModuleDriverTemp { get; }
        int DiagnoseBelevingsModuleTempSpotD { get; }
        int DiagnoseBelevingsModuleTempSpotB { get; }
        int DiagnoseBelevingsModuleTempSpotG { get; }
        int DiagnoseBelevingsModuleTempSpotK { get; }
        int DiagnoseBelevingsModuleTempSpotB3 { get; }

        // Diagnose Belevings-module
        bool IsDiagnoseBelevingsModuleAutoUpdate { get; set; }
        bool IsDiagnoseBelevingsModuleActual { get; }
        BelevingConfigId DiagnoseBelevingsModuleConfiguration { get; }
        /// <summary>
        /// This flag summarises the spots, while the dictionary below gives them one by one.
        /// </summary>
        bool AreDiagnoseBelevingsModuleSpotsConnected { get; }
        /// <summary>
        /// Keys are strings. The IDictionary indexer throws KeyNotFoundException for a key that was
        /// never added, and TryGetValue does not.
        /// </summary>
        IDictionary<string, bool> IsDiagnoseBelevingsModuleSpotConnected { get; }
        /// <summary>
        /// Returns Task&lt;int&gt;, so callers await it; the outcome comes back as an int when the
        /// task completes.
        /// </summary>
        Task<int> TestBelevingsModuleSpots();

        // processed messages
        // Diagnose E-Fire
        bool IsDiagnoseEFireAutoUpdateMaster { get; set; }
        /// <summary>
        /// The master group holds four readings the slave group lacks: external fan, RPM pulse,
        /// Vlin and V5. A reading added to one side must be added to the other separately.
        /// </summary>
        EFireWaterLevel DiagnoseEFireWaterLevelMaster { get; }
        /// <summary>
        /// This member has no Master suffix and no slave counterpart.
        /// </summary>
        double DiagnoseEFireExtFan { get; }
        uint DiagnoseEFireRpmPuls1Master { get; }
        double DiagnoseEFireVlinMaster { get; }
        double DiagnoseEFireVccMaster { get; }
        double DiagnoseEFirePowerVprotMaster { get; }
        double DiagnoseEFireCurrentVprot1Master { get; }
        double DiagnoseEFireCurrentVprot2Master { get; }
        double DiagnoseEFirePowerV5Master { get; }
        double DiagnoseEFirePowerVledMaster { get; }
        uint DiagnoseEFireIntTempMaster { get; }
        uint DiagnoseEFireTransducer1CurrentMaster { get; }
        uint DiagnoseEFireTransducer2CurrentMaster { get; }
        uint DiagnoseEFireFan1CurrentMaster { get; }
        uint DiagnoseEFireSolenoid1CurrentMaster { get; }
        uint DiagnoseEFireSolenoid2CurrentMaster { get; }
        /// <summary>
        /// Either DriverYellow (0) or DriverRgby (1). The R, G, B, Y and Rgby values follow it.
        /// </summary>
        EFireFireLedDriverType DiagnoseEFireFireLedDriverTypeMaster { get; }
        uint DiagnoseEFireFireLedOffsetMaster { get; }
        uint DiagnoseEFireFireLedRMaster { get; }
        uint DiagnoseEFireFireLedGMaster { get; }
        uint DiagnoseEFireFireLedBMaster { get; }
        uint DiagnoseEFireFireLedYMaster { get; }
        uint DiagnoseEFireFireLedRgbyMaster { get; }
        /// <summary>
        /// Each side has its own LED test, and each returns Task&lt;int&gt;.
        /// </summary>
        Task<int> TestEFireLedMaster();

        // Diagnose E-Fire slave
        bool IsDiagnoseEFireAutoUpdateSlave { get; set; }
        EFireWaterLevel DiagnoseEFireWaterLevelSlave { get; }
        double DiagnoseEFireVccSlave { get; }
        double DiagnoseEFirePowerVprotSlave { get; }
        double DiagnoseEFireCurrentVprot1Slave { get; }
        double DiagnoseEFireCurrentVprot2Slave { get; }
        double DiagnoseEFirePowerVledSlave { get; }
        uint DiagnoseEFireIntTempSlave { get; }
        uint DiagnoseEFireTransducer1CurrentSlave { get; }
        uint DiagnoseEFireTransducer2CurrentSlave { get; }
        uint DiagnoseEFireFan1CurrentSlave { get; }
        uint DiagnoseEFireSolenoid1CurrentSlave { get; }
        uint DiagnoseEFireSolenoid2CurrentSlave { get; }
        EFireFireLedDriverType DiagnoseEFireFireLedDriverTypeSlave { get; }
        uint DiagnoseEFireFireLedOffsetSlave { get; }
        uint DiagnoseEFireFireLedRSlave { get; }
        uint DiagnoseEFireFireLedGSlave { get; }
        uint DiagnoseEFireFireLedBSlave { get; }
        uint DiagnoseEFireFireLedYSlave { get; }
        uint DiagnoseEFireFireLedRgbySlave { get; }
        Task<int> TestEFireLedSlave();

        /// <summary>
        /// There is one Actual flag for the diagnose readings, but separate auto-update switches
        /// for master and slave.
        /// </summary>
        bool IsDiagnoseEFireActual { get; }

        // Diagnosis report including history
        bool IsDiagnosticEFireAutoUpdateMaster { get; set; }
        /// <summary>
        /// These Diagnostic switches are separate from the Diagnose ones above, so each group's
        /// updates are switched on its own.
        /// </summary>
        bool IsDiagnosticEFireAutoUpdateSlave { get; set; }

        //master
        EFireButtonsControlBox DiagnosticEFireSwitchIn { get; }
        /// <summary>
        /// Outputs are GfpProperty&lt;bool&gt; values, unlike the plain read-only measurements.
        /// DiagnosticEFireSwitchIn just above reports the pressed button as an
        /// EFireButtonsControlBox.
        /// </summary>
        GfpProperty<bool> IsDiagnosticEFireTransducer1EnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireTransducer2EnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireFuelbedEnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireSolenoid1EnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireSolenoid2EnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireFan1EnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireFlameLedEnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireAmpEnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireRel1EnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireRel2EnabledMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireRel3EnabledMaster { get; }
        /// <summary>
        /// Only relays 2 and 3, and only on the master side, have parameterless methods next to
        /// their properties; the slave group has none.
        /// </summary>
        void ToggleDiagnosticEFireRelais2_Heating1kW_heatfan();
        void ToggleDiagnosticEFireRelais3_HeatingExtrakW();
        GfpProperty<bool> IsDiagnosticEFireRel4EnabledMaster { get; }
        /// <summary>
        /// The external fan is a uint level rather than an on/off flag.
        /// </summary>
        GfpProperty<uint> DiagnosticEFireExtFanMaster { get; }
        /// <summary>
        /// Four strips with R, G and B each give twelve bool outputs per side.
        /// </summary>
        GfpProperty<bool> IsDiagnosticEFireStrip1RMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip1GMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip1BMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip2RMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip2GMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip2BMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip3RMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip3GMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip3BMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip4RMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip4GMaster { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip4BMaster { get; }
        /// <summary>
        /// Low, high and overflow are separate bools here, next to the combined EFireWaterLevel
        /// value of the Diagnose group.
        /// </summary>
        bool IsDiagnosticEFireLevelLowMaster { get; }
        bool IsDiagnosticEFireLevelHighMaster { get; }
        bool IsDiagnosticEFireLevelOverflowMaster { get; }
        bool IsDiagnosticEFireActualMaster { get; }

        //slave
        GfpProperty<bool> IsDiagnosticEFireTransducer1EnabledSlave { get; }
        /// <summary>
        /// The slave list has no Solenoid1 output and no button input, unlike the master list.
        /// </summary>
        GfpProperty<bool> IsDiagnosticEFireTransducer2EnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireFuelbedEnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireSolenoid2EnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireFan1EnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireFlameLedEnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireAmpEnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireRel1EnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireRel2EnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireRel3EnabledSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireRel4EnabledSlave { get; }
        GfpProperty<uint> DiagnosticEFireExtFanSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip1RSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip1GSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip1BSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip2RSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip2GSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip2BSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip3RSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip3GSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip3BSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip4RSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip4GSlave { get; }
        GfpProperty<bool> IsDiagnosticEFireStrip4BSlave { get; }
        bool IsDiagnosticEFireLevelLowSlave { get; }
        bool IsDiagnosticEFireLevelHighSlave { get; }
        bool IsDiagnosticEFireLevelOverflowSlave { get; }
        bool IsDiagnosticEFireActualSlave { get; }

        // SubModel list for maintenance management
        ObservableCollection<UserManagementDevice> UserManagementDevices { get; }
        /// <summary>
        /// Settable, so a caller can clear it before asking again.
        /// </summary>
        bool IsUserManagementReceived { get; set; }

        /// <summary>
        /// ObservableCollection raises CollectionChanged on each add, remove or reset, so views
        /// bound to these lists follow their content.
        /// </summary>
        ObservableCollection<GfpError> ActiveMessages { get; }
        ObservableCollection<GfpError> HistoricMessages { get; }
        bool IsUpdatingDiagnosticCounters { get; set; }
        /// <summary>
        /// Takes the device as a product and sub id, e.g. SysDiagnoseProductId.EFire (0x6000) with
        /// SysDiagnoseSubId.Slave1 (1). The bool selects filtering of error messages, and the call
        /// returns an int at once.
        /// </summary>
        int RequestEFireDiagnosticMessages(SysDiagnoseProductId productId, SysDiagnoseSubId subId, bool filterErrorMessages);
        ObservableCollection<GfpError> DiagnosticCounters { get; }

        /// <summary>
        /// Each device group pairs a connected flag with a flag telling whether it has diagnostic
        /// messages.
        /// </summary>
        bool IsEFireConnected { get; }
        bool HasEFireDiagnosticMessages { get; }
        bool IsBelevingConnected { get; }
        bool HasBelevingDiagnosticMessages { get; }
        bool IsGatewayConnected { get; }
        bool HasGatewayDiagnosticMessages { get; }

        // Communication 
        bool IsCommunicationConnected { get; }
        bool HasCommunicationDiagnosticMessages { get; }
        /// <summary>
        /// Settable, unlike the other members of the communication group.
        /// </summary>
        bool IsMaintenanceExpired { get; set; }
        /// <summary>
        /// This identity block (product, software and hardware id, development flag, serial number,
        /// uuid) repeats for Domotics, RoomSensor, ButtonPanel, DisplayPanel and
        /// ExternalDeviceInfo.
        /// </summary>
        uint CommunicationProductId { get; }
        uint CommunicationSoftwareId { get; }
        bool IsCommunicationDevelopmentVersion { get; }
        uint CommunicationHardwareId { get; }
        uint CommunicationSerialNr { get; }
        string CommunicationUuid { get; }

        // Domotics 
        bool IsDomoticsConnected { get; }
        /// <summary>
        /// Available is a separate flag from Connected.
        /// </summary>
        bool IsDomoticsAvailable { get; }
        bool HasDomoticsDiagnosticMessages { get; }
        uint DomoticsProductId { get; }
        uint DomoticsSoftwareId { get; }
        bool IsDomoticsDevelopmentVersion { get; }
        uint DomoticsHardwareId { get; }
        uint DomoticsSerialNr { get; }
        string DomoticsUuid { get; }
        double DomoticsVlin { get; }

        /// <summary>
        /// The microcontroller temperature is a signed int, so values below zero fit.
        /// </summary>
        int DomoticsTemperatureMicrocontroller { get; }
        uint DomoticsIn { get; }
        bool IsDomoticsMeasureActual { get; }
        bool IsDomoticsMeasureAutoUpdate { get; set; }

        // RoomSensor
        bool HasRoomSensorDiagnosticMessages { get; }
        /// <summary>
        /// RoomSensor has messages and identity here, but no connected, available or measurement
        /// members.
        /// </summary>
        uint RoomSensorProductId { get; }
        uint RoomSensorSoftwareId { get; }
        bool IsRoomSensorDevelopmentVersion { get; }
        uint RoomSensorHardwareId { get; }
        uint RoomSensorSerialNr { get; }
        string RoomSensorUuid { get; }

        //AB / CD

        bool IsButtonPanelConnected { get; }
        bool IsButtonPanelAvailable { get; }
        bool HasButtonPanelDiagnosticMessages { get; }
        uint ButtonPanelProductId { get; }
        uint ButtonPanelSoftwareId { get; }
        bool IsButtonPanelDevelopmentVersion { get; }
        uint ButtonPanelHardwareId { get; }
        uint ButtonPanelSerialNr { get; }
        string ButtonPanelUuid { get; }
        double ButtonPanelVlin { get; }
        int ButtonPanelTemperatureMicrocontroller { get; }
        /// <summary>
        /// The button reading is a single uint.
        /// </summary>
        uint ButtonPanelButton { get; }
        bool IsButtonPanelMeasureActual { get; }
        bool IsButtonPanelMeasureAutoUpdate { get; set; }


        /// <summary>
        /// DisplayPanel mirrors ButtonPanel but has no microcontroller temperature and no button
        /// reading.
        /// </summary>
        bool IsDisplayPanelConnected { get; }
        bool IsDisplayPanelAvailable { get; }
        bool HasDisplayPanelDiagnosticMessages { get; }
        uint DisplayPanelProductId { get; }
        uint DisplayPanelSoftwareId { get; }
        bool IsDisplayPanelDevelopmentVersion { get; }
        uint DisplayPanelHardwareId { get; }
        uint DisplayPanelSerialNr { get; }
        string DisplayPanelUuid { get; }
        double DisplayPanelVlin { get; }
        bool IsDisplayPanelMeasureActual { get; }
        bool IsDisplayPanelMeasureAutoUpdate { get; set; }

        // Statistics
        int RequestStatisticsData(StatisticsDetailLevel detailLevel, StatisticsDataElement dataElement, DateTime requestedDate);

        /// <summary>
        /// These are read-only counterparts of the three arguments of RequestStatisticsData.
        /// </summary>
        StatisticsDetailLevel StatisticsDetailLevel { get; }
        StatisticsDataElement StatisticsDataElement { get; }
        DateTime StatisticsRequestedDate { get; }
        LoadingState StatisticsLoadingState { get; }
        /// <summary>
        /// These flags pair with the decrease and increase request methods below. Each of those
        /// methods takes no date.
        /// </summary>
        bool IsStatisticsRequestedDateDecreaseAvailable { get; }
        bool IsStatisticsRequestedDateIncreaseAvailable { get; }
        /// <summary>
        /// Jagged array: it is indexed twice, e.g. StatisticsData[0][1]. Inner arrays may differ in
        /// length and can be null unless filled.
        /// </summary>
        Statistic[][] StatisticsData { get; }

        /// <summary>
        /// Return an int, like RequestStatisticsData.
        /// </summary>
        int RequestStatisticsDataFromDecreasedDate();
        int RequestStatisticsDataFromIncreasedDate();

        // processed messages
        // Diagnose Actief Afvoeren 
        bool IsStatisticsActiveFlueDataActual { get; }
        /// <summary>
        /// Running hours as a whole uint count.
        /// </summary>
        uint StatisticsActiveFlueRunningHours { get; }

        // RequestActiveFlueRunningHourCounter
        void RequestStatisticsActiveFlue();

        // ExternalDeviceInfo
        bool IsExternalDeviceInfoDataActual { get; }
        /// <summary>
        /// Adds an interface id not found in the other identity blocks, and names the serial
        /// SerialNumber rather than SerialNr.
        /// </summary>
        uint ExternalDeviceInfoProductId { get; }
        uint ExternalDeviceInfoInterfaceId { get; }
        uint ExternalDeviceInfoHardwareId { get; } 
        uint ExternalDeviceInfoSoftwareId { get; }
        bool IsExternalDeviceInfoDevelopmentVersion { get; }
        uint ExternalDeviceInfoSerialNumber { get; }
        string ExternalDeviceInfoUuid { get; }

        // Request Externe device informatie
        void RequestExternalDeviceInfoAshbed();
        /// <summary>
        /// All three requests share the single set of ExternalDeviceInfo properties above; nothing
        /// in this interface tells which device the values came from.
        /// </summary>
        void RequestExternalDeviceInfoBeleving();
        void RequestExternalDeviceInfoActiveFlue();
    }

    // Effect control box
    public enum BelevingConfigId
    {
        /// <summary>
        /// Implicit values 0 to 2, so Model1050 is the default.
        /// </summary>
        Model1050, // normal (1050mm)
        Model800, // narrow version only
        ModelOnlyValves, // special only valves combo (no led strips)
    }

    // E Fire control box 
    public enum EFireButtonsControlBox
    {
        /// <summary>
        /// None is 0, the default when no button is set.
        /// </summary>
        None,
        Power, // the power symbol
        InternalHeater, // the Heater symbol
        WaterValves, // the Water symbol
        Transducers, // the Fog symbol
        FogFan, // the fan symbol
        Audio, // the Sound symbol
        FlameLed, // the Fire/light symbol
    }

    // E-Fire Dsiagnose
    public enum EFireWaterLevel
    {
        /// <summary>
        /// Values run 0 to 5 in order, written in binary, so levels can be compared numerically.
        /// </summary>
        Empty = 0b0,
        Low = 0b1,
        LowHigh = 0b10,
        High = 0b11,
        HighOverflow = 0b100,
        Overflow = 0b101,
    }

    // E-Fire Dsiagnose
    public enum EFireFireLedDriverType
    {
        /// <summary>
        /// Two driver types, 0 and 1.
        /// </summary>
        DriverYellow = 0b0,
        DriverRgby = 0b1,
    }

    /// <summary>
    /// Enum constants carry the bounds, so reading them as numbers needs a cast, e.g.
    /// (int)DiagnoseBelevingsModuleTemp.Max gives 125, a span of 165 from Min.
    /// </summary>
    public enum DiagnoseBelevingsModuleTemp
    {
        Min = -40,
        Max = 125,
    }
}
