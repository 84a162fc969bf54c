/*
 * Collects diagnosis readings, device information, message lists and statistics, which are written
 * through internal setters, and turns the screens' requests into calls on the controllers of the
 * current Gfp instance. The public auto-update flags all feed one shared switch on the FenveDex
 * controller through SetAutoUpdate. A statistics request first stores its level, element and date
 * here and then asks the Statistics controller. The step requests derive the next date from those
 * stored values through StepDate. Requests with no controller counterpart go through NotSupported,
 * which logs them and yields -1.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Middleware.Interfaces.FenveDex: diagnosis, device information, messages and statistics
    /// the FenveDex and Statistics controllers hand in, and the requests to those controllers.
    /// </summary>
    public class FenveDexInterface : InterfaceBase, IFenveDex
    {
        /// <summary>
        /// Each value goes into its own backing field through InterfaceBase.Set. The internal
        /// setters leave writing to this assembly.
        /// </summary>
        public bool IsDevelopmentVersion { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The auto-update flags have public setters and go through SetAutoUpdate instead, so
        /// setting one also switches the FenveDex controller's diagnostics.
        /// </summary>
        public bool IsDiagnoseAsbedAutoUpdate { get; set => SetAutoUpdate(ref field, value); }
        /// <summary>
        /// The V-named module readings are doubles. The Temp readings below are ints, so they carry
        /// no fraction.
        /// </summary>
        public double DiagnoseBelevingsModuleV5 { get; internal set => Set(ref field, value); }
        public double DiagnoseBelevingsModuleVprot { get; internal set => Set(ref field, value); }
        public double DiagnoseBelevingsModuleVlin { get; internal set => Set(ref field, value); }
        public double DiagnoseBelevingsModuleV33 { get; internal set => Set(ref field, value); }
        public int DiagnoseBelevingsModuleInternalTemp { get; internal set => Set(ref field, value); }
        public int DiagnoseBelevingsModuleDriverTemp { get; internal set => Set(ref field, value); }
        public int DiagnoseBelevingsModuleTempSpotD { get; internal set => Set(ref field, value); }
        public int DiagnoseBelevingsModuleTempSpotB { get; internal set => Set(ref field, value); }
        public int DiagnoseBelevingsModuleTempSpotG { get; internal set => Set(ref field, value); }
        public int DiagnoseBelevingsModuleTempSpotK { get; internal set => Set(ref field, value); }
        public int DiagnoseBelevingsModuleTempSpotB3 { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Like every auto-update flag in this class, this writes the same single controller
        /// switch, so the flag set last decides for all of them.
        /// </summary>
        public bool IsDiagnoseBelevingsModuleAutoUpdate { get; set => SetAutoUpdate(ref field, value); }
        public bool IsDiagnoseBelevingsModuleActual { get; internal set => Set(ref field, value); }
        public BelevingConfigId DiagnoseBelevingsModuleConfiguration { get; internal set => Set(ref field, value); }
        public bool AreDiagnoseBelevingsModuleSpotsConnected { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Holds spot states keyed by string. The setter runs only when a whole dictionary is
        /// assigned, so changing an entry in place bypasses Set.
        /// </summary>
        public IDictionary<string, bool> IsDiagnoseBelevingsModuleSpotConnected { get; internal set => Set(ref field, value); }
        public bool IsDiagnoseEFireAutoUpdateMaster { get; set => SetAutoUpdate(ref field, value); }
        /// <summary>
        /// The Master values and the Slave values after them are two separate sets of properties,
        /// each with its own auto-update flag.
        /// </summary>
        public EFireWaterLevel DiagnoseEFireWaterLevelMaster { get; internal set => Set(ref field, value); }
        public double DiagnoseEFireExtFan { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireRpmPuls1Master { get; internal set => Set(ref field, value); }
        public double DiagnoseEFireVlinMaster { get; internal set => Set(ref field, value); }
        public double DiagnoseEFireVccMaster { get; internal set => Set(ref field, value); }
        public double DiagnoseEFirePowerVprotMaster { get; internal set => Set(ref field, value); }
        public double DiagnoseEFireCurrentVprot1Master { get; internal set => Set(ref field, value); }
        public double DiagnoseEFireCurrentVprot2Master { get; internal set => Set(ref field, value); }
        public double DiagnoseEFirePowerV5Master { get; internal set => Set(ref field, value); }
        public double DiagnoseEFirePowerVledMaster { get; internal set => Set(ref field, value); }
        /// <summary>
        /// These EFire readings are uint, so unlike the module's int Temp readings they cannot hold
        /// a negative value.
        /// </summary>
        public uint DiagnoseEFireIntTempMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireTransducer1CurrentMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireTransducer2CurrentMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFan1CurrentMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireSolenoid1CurrentMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireSolenoid2CurrentMaster { get; internal set => Set(ref field, value); }
        public EFireFireLedDriverType DiagnoseEFireFireLedDriverTypeMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedOffsetMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedRMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedGMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedBMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedYMaster { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedRgbyMaster { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Slave readings. Their auto-update flag still feeds the shared controller switch.
        /// </summary>
        public bool IsDiagnoseEFireAutoUpdateSlave { get; set => SetAutoUpdate(ref field, value); }
        public EFireWaterLevel DiagnoseEFireWaterLevelSlave { get; internal set => Set(ref field, value); }
        public double DiagnoseEFireVccSlave { get; internal set => Set(ref field, value); }
        public double DiagnoseEFirePowerVprotSlave { get; internal set => Set(ref field, value); }
        public double DiagnoseEFireCurrentVprot1Slave { get; internal set => Set(ref field, value); }
        public double DiagnoseEFireCurrentVprot2Slave { get; internal set => Set(ref field, value); }
        public double DiagnoseEFirePowerVledSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireIntTempSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireTransducer1CurrentSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireTransducer2CurrentSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFan1CurrentSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireSolenoid1CurrentSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireSolenoid2CurrentSlave { get; internal set => Set(ref field, value); }
        public EFireFireLedDriverType DiagnoseEFireFireLedDriverTypeSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedOffsetSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedRSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedGSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedBSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedYSlave { get; internal set => Set(ref field, value); }
        public uint DiagnoseEFireFireLedRgbySlave { get; internal set => Set(ref field, value); }
        /// <summary>
        /// One Actual flag covers the Diagnose readings of both sets, while the Diagnostic states
        /// below have one each.
        /// </summary>
        public bool IsDiagnoseEFireActual { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The Diagnostic flags are separate properties from the Diagnose flags above, yet they
        /// write the same controller switch.
        /// </summary>
        public bool IsDiagnosticEFireAutoUpdateMaster { get; set => SetAutoUpdate(ref field, value); }
        public bool IsDiagnosticEFireAutoUpdateSlave { get; set => SetAutoUpdate(ref field, value); }
        public EFireButtonsControlBox DiagnosticEFireSwitchIn { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The output states are GfpProperty wrappers whose Value is written directly, as the
        /// Toggle methods do. Set runs only when a wrapper is replaced.
        /// </summary>
        public GfpProperty<bool> IsDiagnosticEFireTransducer1EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireTransducer2EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireFuelbedEnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireSolenoid1EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireSolenoid2EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireFan1EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireFlameLedEnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireAmpEnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireRel1EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireRel2EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireRel3EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireRel4EnabledMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> DiagnosticEFireExtFanMaster { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The strip outputs come as one wrapper per strip and letter: four strips times R, G and
        /// B, twelve wrappers per set.
        /// </summary>
        public GfpProperty<bool> IsDiagnosticEFireStrip1RMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip1GMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip1BMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip2RMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip2GMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip2BMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip3RMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip3GMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip3BMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip4RMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip4GMaster { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip4BMaster { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Plain bools with internal setters, so unlike the wrappers above they cannot be written
        /// from outside this assembly.
        /// </summary>
        public bool IsDiagnosticEFireLevelLowMaster { get; internal set => Set(ref field, value); }
        public bool IsDiagnosticEFireLevelHighMaster { get; internal set => Set(ref field, value); }
        public bool IsDiagnosticEFireLevelOverflowMaster { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The Master output states have their own Actual flag, separate from
        /// IsDiagnoseEFireActual.
        /// </summary>
        public bool IsDiagnosticEFireActualMaster { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Slave output wrappers. The Toggle methods below touch only the Master ones.
        /// </summary>
        public GfpProperty<bool> IsDiagnosticEFireTransducer1EnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireTransducer2EnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireFuelbedEnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireSolenoid2EnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireFan1EnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireFlameLedEnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireAmpEnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireRel1EnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireRel2EnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireRel3EnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireRel4EnabledSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> DiagnosticEFireExtFanSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip1RSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip1GSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip1BSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip2RSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip2GSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip2BSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip3RSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip3GSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip3BSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip4RSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip4GSlave { get; internal set => Set(ref field, value); }
        public GfpProperty<bool> IsDiagnosticEFireStrip4BSlave { get; internal set => Set(ref field, value); }
        public bool IsDiagnosticEFireLevelLowSlave { get; internal set => Set(ref field, value); }
        public bool IsDiagnosticEFireLevelHighSlave { get; internal set => Set(ref field, value); }
        public bool IsDiagnosticEFireLevelOverflowSlave { get; internal set => Set(ref field, value); }
        public bool IsDiagnosticEFireActualSlave { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Created once with the interface and never replaced. Bindings therefore keep one instance
        /// and learn of added or removed devices through the collection's own change events.
        /// </summary>
        public ObservableCollection<UserManagementDevice> UserManagementDevices { get; } = new ObservableCollection<UserManagementDevice>();
        /// <summary>
        /// Has a public setter, like IsUpdatingDiagnosticCounters and IsMaintenanceExpired, so code
        /// outside this assembly may set it too. It still goes through Set.
        /// </summary>
        public bool IsUserManagementReceived { get; set => Set(ref field, value); }
        /// <summary>
        /// Active and historic messages are separate fixed collections. Entries are added and
        /// removed, but the collections themselves stay.
        /// </summary>
        public ObservableCollection<GfpError> ActiveMessages { get; } = new ObservableCollection<GfpError>();
        public ObservableCollection<GfpError> HistoricMessages { get; } = new ObservableCollection<GfpError>();
        /// <summary>
        /// A public flag beside the counters collection, which is fixed like the message lists.
        /// </summary>
        public bool IsUpdatingDiagnosticCounters { get; set => Set(ref field, value); }
        public ObservableCollection<GfpError> DiagnosticCounters { get; } = new ObservableCollection<GfpError>();
        /// <summary>
        /// Each part has a Connected flag next to a flag for its diagnostic messages, and the two
        /// are set independently.
        /// </summary>
        public bool IsEFireConnected { get; internal set => Set(ref field, value); }
        public bool HasEFireDiagnosticMessages { get; internal set => Set(ref field, value); }
        public bool IsBelevingConnected { get; internal set => Set(ref field, value); }
        public bool HasBelevingDiagnosticMessages { get; internal set => Set(ref field, value); }
        public bool IsGatewayConnected { get; internal set => Set(ref field, value); }
        public bool HasGatewayDiagnosticMessages { get; internal set => Set(ref field, value); }
        public bool IsCommunicationConnected { get; internal set => Set(ref field, value); }
        public bool HasCommunicationDiagnosticMessages { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Public setter, so code outside this assembly can mark maintenance expired directly.
        /// </summary>
        public bool IsMaintenanceExpired { get; set => Set(ref field, value); }
        /// <summary>
        /// Device information per part: the product, software and hardware ids and the serial
        /// number as uint, and the UUID as a string.
        /// </summary>
        public uint CommunicationProductId { get; internal set => Set(ref field, value); }
        public uint CommunicationSoftwareId { get; internal set => Set(ref field, value); }
        public bool IsCommunicationDevelopmentVersion { get; internal set => Set(ref field, value); }
        public uint CommunicationHardwareId { get; internal set => Set(ref field, value); }
        public uint CommunicationSerialNr { get; internal set => Set(ref field, value); }
        public string CommunicationUuid { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Domotics, the button panel and the display panel each have both a Connected flag and an
        /// Available flag.
        /// </summary>
        public bool IsDomoticsConnected { get; internal set => Set(ref field, value); }
        public bool IsDomoticsAvailable { get; internal set => Set(ref field, value); }
        public bool HasDomoticsDiagnosticMessages { get; internal set => Set(ref field, value); }
        public uint DomoticsProductId { get; internal set => Set(ref field, value); }
        public uint DomoticsSoftwareId { get; internal set => Set(ref field, value); }
        public bool IsDomoticsDevelopmentVersion { get; internal set => Set(ref field, value); }
        public uint DomoticsHardwareId { get; internal set => Set(ref field, value); }
        public uint DomoticsSerialNr { get; internal set => Set(ref field, value); }
        public string DomoticsUuid { get; internal set => Set(ref field, value); }
        public double DomoticsVlin { get; internal set => Set(ref field, value); }
        public int DomoticsTemperatureMicrocontroller { get; internal set => Set(ref field, value); }
        public uint DomoticsIn { get; internal set => Set(ref field, value); }
        public bool IsDomoticsMeasureActual { get; internal set => Set(ref field, value); }
        /// <summary>
        /// The Measure auto-update flags share the same controller switch as the Diagnose flags.
        /// </summary>
        public bool IsDomoticsMeasureAutoUpdate { get; set => SetAutoUpdate(ref field, value); }
        public bool HasRoomSensorDiagnosticMessages { get; internal set => Set(ref field, value); }
        public uint RoomSensorProductId { get; internal set => Set(ref field, value); }
        public uint RoomSensorSoftwareId { get; internal set => Set(ref field, value); }
        public bool IsRoomSensorDevelopmentVersion { get; internal set => Set(ref field, value); }
        public uint RoomSensorHardwareId { get; internal set => Set(ref field, value); }
        public uint RoomSensorSerialNr { get; internal set => Set(ref field, value); }
        public string RoomSensorUuid { get; internal set => Set(ref field, value); }
        public bool IsButtonPanelConnected { get; internal set => Set(ref field, value); }
        public bool IsButtonPanelAvailable { get; internal set => Set(ref field, value); }
        public bool HasButtonPanelDiagnosticMessages { get; internal set => Set(ref field, value); }
        public uint ButtonPanelProductId { get; internal set => Set(ref field, value); }
        public uint ButtonPanelSoftwareId { get; internal set => Set(ref field, value); }
        public bool IsButtonPanelDevelopmentVersion { get; internal set => Set(ref field, value); }
        public uint ButtonPanelHardwareId { get; internal set => Set(ref field, value); }
        public uint ButtonPanelSerialNr { get; internal set => Set(ref field, value); }
        public string ButtonPanelUuid { get; internal set => Set(ref field, value); }
        public double ButtonPanelVlin { get; internal set => Set(ref field, value); }
        public int ButtonPanelTemperatureMicrocontroller { get; internal set => Set(ref field, value); }
        public uint ButtonPanelButton { get; internal set => Set(ref field, value); }
        public bool IsButtonPanelMeasureActual { get; internal set => Set(ref field, value); }
        public bool IsButtonPanelMeasureAutoUpdate { get; set => SetAutoUpdate(ref field, value); }
        public bool IsDisplayPanelConnected { get; internal set => Set(ref field, value); }
        public bool IsDisplayPanelAvailable { get; internal set => Set(ref field, value); }
        public bool HasDisplayPanelDiagnosticMessages { get; internal set => Set(ref field, value); }
        public uint DisplayPanelProductId { get; internal set => Set(ref field, value); }
        public uint DisplayPanelSoftwareId { get; internal set => Set(ref field, value); }
        public bool IsDisplayPanelDevelopmentVersion { get; internal set => Set(ref field, value); }
        public uint DisplayPanelHardwareId { get; internal set => Set(ref field, value); }
        public uint DisplayPanelSerialNr { get; internal set => Set(ref field, value); }
        public string DisplayPanelUuid { get; internal set => Set(ref field, value); }
        public double DisplayPanelVlin { get; internal set => Set(ref field, value); }
        public bool IsDisplayPanelMeasureActual { get; internal set => Set(ref field, value); }
        public bool IsDisplayPanelMeasureAutoUpdate { get; set => SetAutoUpdate(ref field, value); }
        /// <summary>
        /// The statistics request is kept in these three values. RequestStatisticsData fills them,
        /// and the step requests read them back.
        /// </summary>
        public StatisticsDetailLevel StatisticsDetailLevel { get; internal set => Set(ref field, value); }
        public StatisticsDataElement StatisticsDataElement { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Kept as given. Only the step requests move it, by one period per step through StepDate.
        /// </summary>
        public DateTime StatisticsRequestedDate { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Every request in this class sets it to Loading. Any other state comes from outside this
        /// class.
        /// </summary>
        public LoadingState StatisticsLoadingState { get; internal set => Set(ref field, value); }
        /// <summary>
        /// Not consulted by the step requests, which compute a new date whatever these hold.
        /// </summary>
        public bool IsStatisticsRequestedDateDecreaseAvailable { get; internal set => Set(ref field, value); }
        public bool IsStatisticsRequestedDateIncreaseAvailable { get; internal set => Set(ref field, value); }
        /// <summary>
        /// A jagged array: an outer array of Statistic arrays, each holding bars with a Time label
        /// and a Usage value.
        /// </summary>
        public Statistic[][] StatisticsData { get; internal set => Set(ref field, value); }
        public bool IsStatisticsActiveFlueDataActual { get; internal set => Set(ref field, value); }
        public uint StatisticsActiveFlueRunningHours { get; internal set => Set(ref field, value); }
        /// <summary>
        /// External device information, with ids, serial number and UUID laid out like the other
        /// parts. The three requests for it below only log.
        /// </summary>
        public bool IsExternalDeviceInfoDataActual { get; internal set => Set(ref field, value); }
        public uint ExternalDeviceInfoProductId { get; internal set => Set(ref field, value); }
        public uint ExternalDeviceInfoInterfaceId { get; internal set => Set(ref field, value); }
        public uint ExternalDeviceInfoHardwareId { get; internal set => Set(ref field, value); }
        public uint ExternalDeviceInfoSoftwareId { get; internal set => Set(ref field, value); }
        public bool IsExternalDeviceInfoDevelopmentVersion { get; internal set => Set(ref field, value); }
        public uint ExternalDeviceInfoSerialNumber { get; internal set => Set(ref field, value); }
        public string ExternalDeviceInfoUuid { get; internal set => Set(ref field, value); }
        public bool IsUserManagementAvailable { get; internal set => Set(ref field, value); }

        /// <summary>
        /// Read on every use, so the calls follow whichever Gfp instance is current and throw
        /// NullReferenceException when there is none.
        /// </summary>
        static Controllers.Gfp Gfp => Controllers.Gfp.Instance;

        /// <summary>
        /// A diagnosis page open (flag set) keeps the FenveDex controller's diagnostics updating.
        /// </summary>
        void SetAutoUpdate(ref bool field, bool value, [CallerMemberName] string propertyName = null)
        {
            // The name comes from CallerMemberName, so inside a setter it is the property's own
            // name, and Set reports that property rather than SetAutoUpdate.
            Set(ref field, value, propertyName);
            // Every flag writes this one switch, so the value set last holds for all diagnostics.
            Gfp.FenveDex.DiagnosticAutoUpdate = value;
        }

        /// <summary>
        /// Returns the task at once. The test runs in the Effect controller, not in this interface.
        /// </summary>
        public Task<int> TestBelevingsModuleSpots()
        {
            // The Effect controller receives the source and sets its result, and the task stays
            // unfinished until it does.
            var tcs = new TaskCompletionSource<int>();
            Gfp.Effect.TestBelevingsModuleSpots(tcs);
            return tcs.Task;
        }

        /// <summary>
        /// Returns an already completed task holding -1. The log line is written at the call,
        /// before any await.
        /// </summary>
        public Task<int> TestEFireLedMaster() => Task.FromResult(NotSupported(nameof(TestEFireLedMaster)));

        public Task<int> TestEFireLedSlave() => Task.FromResult(NotSupported(nameof(TestEFireLedSlave)));

        /// <summary>
        /// Flips the Master wrapper's Value by reading and then writing it. A wrapper not yet
        /// assigned throws NullReferenceException.
        /// </summary>
        public void ToggleDiagnosticEFireRelais2_Heating1kW_heatfan() =>
            IsDiagnosticEFireRel2EnabledMaster.Value = !IsDiagnosticEFireRel2EnabledMaster.Value;

        /// <summary>
        /// Same flip on the third Master relay. The Slave relays have no toggle here.
        /// </summary>
        public void ToggleDiagnosticEFireRelais3_HeatingExtrakW() =>
            IsDiagnosticEFireRel3EnabledMaster.Value = !IsDiagnosticEFireRel3EnabledMaster.Value;

        /// <summary>
        /// Logs the request name with the product and sub id and returns -1. No controller call is
        /// made.
        /// </summary>
        public int RequestEFireDiagnosticMessages(SysDiagnoseProductId productId, SysDiagnoseSubId subId, bool filterErrorMessages) =>
            NotSupported($"{nameof(RequestEFireDiagnosticMessages)} {productId} {subId}");

        /// <summary>
        /// Keeps what is asked for (the Statistics controller reads it from here) and queues the
        /// request; the controller sets StatisticsData and StatisticsLoadingState.
        /// </summary>
        public int RequestStatisticsData(StatisticsDetailLevel detailLevel, StatisticsDataElement dataElement, DateTime requestedDate)
        {
            // These are stored before the controller is asked, since the controller reads them
            // from this interface.
            StatisticsDetailLevel = detailLevel;
            StatisticsDataElement = dataElement;
            StatisticsRequestedDate = requestedDate;
            StatisticsLoadingState = LoadingState.Loading;
            // The controller's return value is passed back unchanged.
            return Gfp.Statistics.RequestStatisticsData();
        }

        /// <summary>
        /// Keeps the stored level and element and moves the date back one period through StepDate.
        /// </summary>
        public int RequestStatisticsDataFromDecreasedDate() => RequestStatisticsData(StatisticsDetailLevel, StatisticsDataElement, StepDate(-1));

        /// <summary>
        /// Same as the decreased request, with +1.
        /// </summary>
        public int RequestStatisticsDataFromIncreasedDate() => RequestStatisticsData(StatisticsDetailLevel, StatisticsDataElement, StepDate(1));

        /// <summary>
        /// One period of the detail level away from the requested date (a day, week, month, year or
        /// ten years).
        /// </summary>
        DateTime StepDate(int steps)
        {
            // Day and Detailed share the default one-day step. AllInOneGraph has Decade's value,
            // so it steps ten years.
            switch (StatisticsDetailLevel)
            {
                case StatisticsDetailLevel.Week:
                    // steps multiplies the period, so -1 goes back 7 days.
                    return StatisticsRequestedDate.AddDays(7 * steps);
                case StatisticsDetailLevel.Month:
                    // AddMonths clamps to the month's last day. 31 January plus one month gives 28
                    // or 29 February, and stepping back from there gives 28 or 29 January, not 31.
                    return StatisticsRequestedDate.AddMonths(steps);
                case StatisticsDetailLevel.Year:
                    // AddYears clamps the same way: 29 February plus one year gives 28 February.
                    return StatisticsRequestedDate.AddYears(steps);
                case StatisticsDetailLevel.Decade:
                    // 10 * steps, so -1 gives minus ten years.
                    return StatisticsRequestedDate.AddYears(10 * steps);
                default:
                    // Covers Day, Detailed and any value outside the enum.
                    return StatisticsRequestedDate.AddDays(steps);
            }
        }

        /// <summary>
        /// Goes straight to the Statistics controller; nothing is stored here first.
        /// </summary>
        public void RequestStatisticsActiveFlue() => Gfp.Statistics.RequestActiveFlue();

        /// <summary>
        /// The -1 from NotSupported is discarded, so only the log line remains.
        /// </summary>
        public void RequestExternalDeviceInfoAshbed() => NotSupported(nameof(RequestExternalDeviceInfoAshbed));

        public void RequestExternalDeviceInfoBeleving() => NotSupported(nameof(RequestExternalDeviceInfoBeleving));

        /// <summary>
        /// Like the other device-info requests, this only writes a log line.
        /// </summary>
        public void RequestExternalDeviceInfoActiveFlue() => NotSupported(nameof(RequestExternalDeviceInfoActiveFlue));

        /// <summary>
        /// The running controllers have no such request: it is logged and -1 is returned, as the
        /// controllers do for a request they cannot carry out.
        /// </summary>
        int NotSupported(string request)
        {
            // Logs with project id 1 and component 0, the text Onbekend and level Info_1. The
            // message names the request and the full type name of the running FenveDex controller,
            // which again needs Gfp.Instance.
            Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1, $"{request} wordt door {Gfp.FenveDex.GetType().FullName} niet ondersteund.");
            return -1;
        }
    }
}
