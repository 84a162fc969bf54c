/*
 * Drives one kind of fireplace controller over the network: it builds the GfpProperty objects the
 * rest of the app binds to, fills them from device reads, and turns update requests into queued
 * writes, resets and reads. Every device exchange is queued through NetworkScheduler as a callback
 * that gets an id, and each callback here calls NetworkScheduler.Complete with that id once it is
 * done. A read only starts the transfer. Its data comes back through the DataReceived events of
 * the GetConfiguration, GetDiagnostics, GetIdentification, GetMaintenance and GetStatus
 * singletons, which StartController subscribes to and StopController unsubscribes from. The
 * Completed handlers copy the received values into the properties, set the controller type and gas
 * type, check the device clock and rebuild the error, warning and counter lists. The
 * configurationUpdating flag keeps repeated refreshes from stacking configuration reads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;

using Device = Xamarin.Forms.Device;

namespace NorvaTro.Gfp.Controllers.Gartavan
{
    /// <summary>
    /// Specialises the shared FenveDex controller for this device family by overriding the start,
    /// stop, refresh and update hooks.
    /// </summary>
    internal class FenveDex : Controllers.FenveDex
    {
        /// <summary>
        /// True from the moment RefreshController queues a configuration read until
        /// ReadConfigurationCompleted handles the answer. While it is set, further refreshes queue
        /// no new configuration read.
        /// </summary>
        private bool configurationUpdating;

        /// <summary>
        /// Builds every property before anything can read or write them, then seeds the Wi-Fi
        /// address from the stored fireplace record and hooks gas-type decoding to changes of
        /// OemProductId.
        /// </summary>
        public FenveDex(Services.IStoredFp fp)
        {
            // Both command objects are kept in readonly fields and reused by every reset and
            // clock-sync callback.
            resetCommand = new ResetCommand();
            setRtcDrv = new SetRtc();

            // Properties given updateRequest: UpdateRequest route their update requests into the
            // override below. Its case labels are the same strings that nameof produces here, so a
            // renamed property also needs its case label renamed.
            ControllerTemperature = new GfpProperty<double?>($"{nameof(ControllerTemperature)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };
            DiagnosticExpectedPressure = new GfpProperty<double>($"{nameof(DiagnosticExpectedPressure)}");
            DiagnosticIcomm = new GfpProperty<double?>($"{nameof(DiagnosticIcomm)}");
            DiagnosticIGasValveWidth = new GfpProperty<double?>($"{nameof(DiagnosticIGasValveWidth)}");
            DiagnosticIonisation = new GfpProperty<double?>($"{nameof(DiagnosticIonisation)}");
            DiagnosticIonisationAvg = new GfpProperty<double?>($"{nameof(DiagnosticIonisationAvg)}");
            DiagnosticIonisationMax = new GfpProperty<double?>($"{nameof(DiagnosticIonisationMax)}");
            DiagnosticIonisationMin = new GfpProperty<double?>($"{nameof(DiagnosticIonisationMin)}");
            DiagnosticV24 = new GfpProperty<double?>($"{nameof(DiagnosticV24)}") { ReadOnly = true };
            DiagnosticV5 = new GfpProperty<double?>($"{nameof(DiagnosticV5)}") { ReadOnly = true };
            DiagnosticV6 = new GfpProperty<double?>($"{nameof(DiagnosticV6)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };
            DiagnosticVcore = new GfpProperty<double?>($"{nameof(DiagnosticVcore)}") { ReadOnly = true };
            DiagnosticVlin = new GfpProperty<double?>($"{nameof(DiagnosticVlin)}") { ReadOnly = true };
            DiagnosticVpower = new GfpProperty<double?>($"{nameof(DiagnosticVpower)}") { ReadOnly = true };
            DiagnosticVstep = new GfpProperty<double?>($"{nameof(DiagnosticVstep)}") { ReadOnly = true };
            // Read-only identity values have no write delegate and a 0..0 range. They are only
            // filled through SetReceivedValue in the Completed handlers.
            HardwareId = new GfpProperty<uint>($"{nameof(HardwareId)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };
            InstallationDate = new GfpProperty<DateTime?>($"{nameof(InstallationDate)}") { ReadOnly = true };
            InterfaceId = new GfpProperty<string>($"{nameof(InterfaceId)}") { ReadOnly = true };
            // The min/max pairs are the limits the property carries. For strings they read as
            // lengths, e.g. OemFamilyCode up to 3 and OemProductId up to 8 characters.
            Manufacturer = new GfpProperty<string>($"{nameof(Manufacturer)}", writeRequest: WriteRequest, updateRequest: UpdateRequest, min: 0, max: 32) { ReadOnly = true };
            // Writable from dealer access level only, limited to 50..80 and shown with zero
            // decimals. Its value is refreshed from configuration data in
            // ReadConfigurationCompleted.
            MaxControllerTemperature = new GfpProperty<double?>($"{nameof(MaxControllerTemperature)}", writeRequest: WriteRequest, updateRequest: UpdateRequest, min: 50, max: 80, writeAccess: AccessLevel.Dealer) { Presizion = 0 };
            OemFamilyCode = new GfpProperty<string>($"{nameof(OemFamilyCode)}", writeRequest: WriteRequest, updateRequest: UpdateRequest, min: 0, max: 3, writeAccess: AccessLevel.Dealer);
            OemModel = new GfpProperty<string>($"{nameof(OemModel)}");
            // UpdateFireplaceGasType compares the text length with this Max of 8. Changing the
            // limit here also changes which article numbers decode to a gas type.
            OemProductId = new GfpProperty<string>($"{nameof(OemProductId)}", writeRequest: WriteRequest, updateRequest: UpdateRequest, min: 0, max: 8, writeAccess: AccessLevel.Dealer);
            OemProductIdNr = new GfpProperty<string>($"{nameof(OemProductIdNr)}");
            OemReserved = new GfpProperty<string>($"{nameof(OemReserved)}");
            OemSerialNr = new GfpProperty<string>($"{nameof(OemSerialNr)}", writeRequest: WriteRequest, updateRequest: UpdateRequest, min: 0, max: 32, writeAccess: AccessLevel.Dealer);
            ProductId = new GfpProperty<string>($"{nameof(ProductId)}") { ReadOnly = true };
            ProductionDate = new GfpProperty<DateTime?>($"{nameof(ProductionDate)}") { ReadOnly = true };
            RcBatteryVoltage = new GfpProperty<double?>($"{nameof(RcBatteryVoltage)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };
            SerialNr = new GfpProperty<string>($"{nameof(SerialNr)}");
            SoftwareId = new GfpProperty<uint>($"{nameof(SoftwareId)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };
            ThermoCoupleVoltage = new GfpProperty<double?>($"{nameof(ThermoCoupleVoltage)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };
            ThermostatDaysNoHeat = new GfpProperty<int?>($"{nameof(ThermostatDaysNoHeat)}");
            ThermostatHoursFullPower = new GfpProperty<int?>($"{nameof(ThermostatHoursFullPower)}");
            Uuid = new GfpProperty<string>($"{nameof(Uuid)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };
            WifiIpAddress = new GfpProperty<string>($"{nameof(WifiIpAddress)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };
            WifiSignalStrength = new GfpProperty<int?>($"{nameof(WifiSignalStrength)}", writeRequest: null, updateRequest: UpdateRequest, min: 0, max: 0) { ReadOnly = true };

            // The master diagnostic outputs live on Middleware.Interfaces.FenveDex rather than on
            // this instance. They are recreated here, so each construction replaces the objects
            // held there.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid1EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid1EnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledMaster) }");
            Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanMaster = new GfpProperty<uint>($"{ nameof(Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GMaster) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BMaster = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BMaster) }");

            // The slave set is built the same way as the master set above, each name taken from
            // its own member by nameof.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledSlave) }");
            Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanSlave = new GfpProperty<uint>($"{ nameof(Middleware.Interfaces.FenveDex.DiagnosticEFireExtFanSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GSlave) }");
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BSlave = new GfpProperty<bool>($"{ nameof(Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BSlave) }");

            // Runs only after all properties above are assigned, so it sees the objects created in
            // this constructor.
            AddDisposableProperties();

            if (fp.IpAddress != null)
            {
                WifiIpAddress.SetReceivedValue($"{fp.IpAddress[0]}.{fp.IpAddress[1]}.{fp.IpAddress[2]}.{fp.IpAddress[3]}");
            }
            else
            {
                Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, "fp IpAddress is null");
            }

            // Reacts only to changes of the Value property, so other notifications from
            // OemProductId do not re-derive the gas type. The int that UpdateFireplaceGasType
            // returns is not used here.
            OemProductId.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == nameof(IGfpProperty<string>.Value))
                    {
                        var oemProductIdText = ((IGfpProperty<string>)s).Value;
                        UpdateFireplaceGasType(oemProductIdText);
                    }
                };
        }

        /// <summary>
        /// Sends the reset commands used by all the Reset callbacks.
        /// </summary>
        private readonly ResetCommand resetCommand;
        /// <summary>
        /// Writes the device clock in RtcSyncTime.
        /// </summary>
        private readonly SetRtc setRtcDrv;

        /// <summary>
        /// The base refresh always runs. A configuration read is queued only when none is pending,
        /// and the flag is cleared again when the configuration data arrives.
        /// </summary>
        protected override void RefreshController()
        {
            base.RefreshController();
            if (!configurationUpdating)
            {
                configurationUpdating = true;
                NetworkScheduler.RequestCallback(ReadConfiguration, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
            }
        }

        /// <summary>
        /// Subscribes to the five DataReceived events before queuing the first reads, so no answer
        /// can arrive without a handler. Status data is handled when GetStatus raises its event. No
        /// status read is queued from this class.
        /// </summary>
        protected override void StartController()
        {
            base.StartController();
            // Sets the inherited superUser flag every time the controller starts.
            superUser = true;
            GetConfiguration.Instance.DataReceived += ReadConfigurationCompleted;
            GetDiagnostics.Instance.DataReceived += ReadDiagnosticsCompleted;
            GetIdentification.Instance.DataReceived += ReadIdentificationCompleted;
            GetMaintenance.Instance.DataReceived += ReadMaintenanceCompleted;
            GetStatus.Instance.DataReceived += ReadStatusCompleted;

            // Enforce reads to set up client at idle start
            NetworkScheduler.RequestCallback(ReadConfiguration, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
            // Identification, maintenance and diagnostics reads follow the configuration read, all
            // at the same priority and with a 50000 timeout.
            NetworkScheduler.RequestCallback(ReadIdentification, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
            NetworkScheduler.RequestCallback(ReadMaintenance, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
            NetworkScheduler.RequestCallback(ReadDiagnostics, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
        }

        /// <summary>
        /// Removes exactly the handlers that StartController added. Without this, a stop and
        /// restart would attach each handler a second time, and every event would then run it
        /// twice.
        /// </summary>
        protected override void StopController()
        {
            base.StopController();
            GetConfiguration.Instance.DataReceived -= ReadConfigurationCompleted;
            GetDiagnostics.Instance.DataReceived -= ReadDiagnosticsCompleted;
            GetIdentification.Instance.DataReceived -= ReadIdentificationCompleted;
            GetMaintenance.Instance.DataReceived -= ReadMaintenanceCompleted;
            GetStatus.Instance.DataReceived -= ReadStatusCompleted;
        }

        /// <summary>
        /// Request name that UpdateRequest accepts without queuing anything, so it is not logged as
        /// unknown.
        /// </summary>
        const string UPDATE_POWER_DIAGNOSTICS_REQUEST_NAME = "UpdatePowerDiagnostics";

        /// <summary>
        /// Maps a property or command name to a queued device action. The base handler runs first.
        /// Nothing is queued unless the controller is Running; in any other state the request is
        /// only logged.
        /// </summary>
        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);
            if (State != NorvaTro.Gfp.Controllers.State.Running)
            {
                Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{nameof(State)} = {State}");
                return;
            }

            switch (name)
            {
                // Clearing diagnostics sends the diagnostics reset command and then reports
                // ResetDataComplete.
                case "ClearDiagnosticData":
                    NetworkScheduler.RequestCallback(ResetDiagnosticData, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                    break;
                // Only re-reads diagnostics; ErrorListUpdated rebuilds the lists from that answer.
                case "ClearGfpErrorHistory":
                    NetworkScheduler.RequestCallback(ReadDiagnostics, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                    break;
                // The write runs later in the scheduler callback, so Shared.WriteProperty sees the
                // property value as it is when the callback fires, together with the callback
                // arguments e.
                case "OemProductId":
                    NetworkScheduler.RequestCallback((s, e) =>
                    {
                        Shared.WriteProperty(this, e,
                        property: OemProductId,
                        configId: NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCCONFIGITEMID.ITCCFG_FPARTICLENBR);
                    }, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                    break;
                case "OemFamilyCode":
                    NetworkScheduler.RequestCallback((s,e) =>
                    {
                        Shared.WriteProperty(this, e,
                        property: OemFamilyCode,
                        configId: NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCCONFIGITEMID.ITCCFG_FPFAMCODE);
                    }, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                    break;
                // The serial number is held as text but written as an unsigned 32-bit number. For
                // example, "123456" parses to 123456 and is written. "12a", an empty string or a
                // value above 4294967295 fails the parse.
                case "OemSerialNr":
                    try
                    {
                        string value = OemSerialNr.Get();
                        // The value is parsed now, and the lambda captures the parsed number, so
                        // the write uses that number even if the text changes before the callback
                        // runs.
                        if (!string.IsNullOrEmpty(value) && UInt32.TryParse(value, out UInt32 serial))
                        {
                            NetworkScheduler.RequestCallback((s, e) =>
                                {
                                    Shared.WriteProperty(this, e,
                                    value: serial,
                                    property: OemSerialNr,
                                    configId: NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCCONFIGITEMID.ITCCFG_FPSRNR);
                                }, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                        }
                        else
                        {
                            // On bad input the error is raised, the pending update is marked
                            // complete so the property stops waiting, and identification is
                            // re-read so the property shows the device's stored serial again.
                            SetError(new ControllersErrorCodeEventArgs(ErrorCode.InvalidInput));
                            OemSerialNr.UpdateRequestComplete();
                            NetworkScheduler.RequestCallback(ReadIdentification, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                        }
                    }
                    catch (NotSupportedException ex)
                    {
                        // A NotSupportedException from Get is reported as WriteBeforeRead,
                        // carrying the exception message. No read is queued in this path.
                        SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, ex.Message));
                    }
                    break;
                // Written with factor 1, so the value goes to the device unscaled.
                case "MaxControllerTemperature":
                    NetworkScheduler.RequestCallback((s, e) =>
                    {
                        Shared.WriteProperty(this, e,
                        property: MaxControllerTemperature,
                        configId: NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCCONFIGITEMID.ITCCFG_MAXCNTRTMP,
                        factor: 1);
                    }, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                    break;
                // Writes the app's clock to the device through the SetRtc command.
                case "SyncRealtimeClock":
                    NetworkScheduler.RequestCallback(RtcSyncTime, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                    break;
                // The reset to perform comes from requestedResetFlags, which must equal one of the
                // five listed values. Any other value, including a combination if the type allows
                // one, is only logged as not supported.
                case "ResetData":
                    switch (requestedResetFlags)
                    {
                        case ResetFlags.DealerSettings:
                            NetworkScheduler.RequestCallback(ResetDealerData, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                            break;
                        case ResetFlags.ExternalDevices:
                            NetworkScheduler.RequestCallback(ResetExternalDevices, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                            break;
                        case ResetFlags.OemSettings:
                            NetworkScheduler.RequestCallback(ResetOemData, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                            break;
                        case ResetFlags.Statistics:
                            NetworkScheduler.RequestCallback(ResetStatisticsData, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                            break;
                        case ResetFlags.UserSettings:
                            NetworkScheduler.RequestCallback(ResetUserData, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                            break;
                        default:
                            Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1, "Not supported");
                            break;
                    }
                    break;
                // Whole-system reset. Its completion is reported through SetError with
                // ResetGfpComplete, not through InvokeOnError as the data resets do.
                case "ResetGfp":
                    NetworkScheduler.RequestCallback(ResetFenveDex, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                    break;

                case UPDATE_POWER_DIAGNOSTICS_REQUEST_NAME:
                    break;

                // Unknown names are logged together with the name itself, and nothing else
                // happens.
                default:
                    Logging.Log(this,
                                1,
                                0,
                                $"{Design.Component.Onbekend}",
                                LogLevel.Error_1,
                                "name = " + name);
                    break;
            }
        }

        /// <summary>
        /// Rebuilds active errors, active warnings and diagnostic counters from the latest
        /// diagnostics answer. A code of 0 in any list is skipped.
        /// </summary>
        private void ErrorListUpdated()
        {
            IEnumerable<ushort> returnErrors = GetDiagnostics.Instance.GetErrorList();
            IEnumerable<ushort> returnWarnings = GetDiagnostics.Instance.GetWarningList();
            IEnumerable<(ushort code, int count)> returnDiagCounters = GetDiagnostics.Instance.GetDiagnosticCounters();

            // Dont process the history list. It will cause a lot of traffic from the gfp to user app.
            // Every time an removed-signal is set to entry in the list, it will be send to the user app.

            ICollection<GfpError> getErrors = new Collection<GfpError>();
            // Each non-zero error code becomes an active, non-history entry with Error level. For
            // example, the list {0, 17} adds one entry for code 17.
            foreach (ushort item in returnErrors)
            {
                if (item != 0)
                {
                    const string msg = "ActiveError added: {0}";
                    Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1, string.Format(msg, item));
                    var err = new GfpError() 
                    { 
                        ErrorCode = (GfpErrorCode)item, 
                        Active = true, 
                        History = false, 
                        ErrorLevel = ErrorLevelIndicator.Error 
                    };
                    getErrors.Add(err);
                }
            }
            // Warnings go through the same steps as errors and are added to the same collection
            // with Warning level, so UpdateMessages receives both kinds in one call.
            foreach (ushort item in returnWarnings)
            {
                if (item != 0)
                {
                    const string msg = "ActiveError added: {0}";
                    Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1, string.Format(msg, item));
                    var err = new GfpError() 
                    { 
                        ErrorCode = (GfpErrorCode)item, 
                        Active = true, 
                        History = false, 
                        ErrorLevel = ErrorLevelIndicator.Warning 
                    };
                    getErrors.Add(err);
                }
            }
            UpdateMessages(getErrors);

            // The counter list shown in the UI is cleared on the main thread, with
            // IsUpdatingDiagnosticCounters set while the rebuild is under way.
            Device.BeginInvokeOnMainThread(() =>
                {
                    Middleware.Interfaces.FenveDex.IsUpdatingDiagnosticCounters = true;
                    Middleware.Interfaces.FenveDex.DiagnosticCounters.Clear();
                });
            ICollection<GfpError> getDiagCounters = new Collection<GfpError>();
            foreach (var item in returnDiagCounters)
            {
                // Each non-zero counter keeps its count. The log shows the whole tuple, e.g. "(12,
                // 3)" for code 12 seen 3 times.
                if (item.code != 0)
                {
                    const string msg = "Diagnostics added: {0}";
                    Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1, string.Format(msg, item));
                    var err = new GfpError() 
                    { 
                        ErrorCode = (GfpErrorCode)item.code, 
                        ErrorLevel = ErrorLevelIndicator.Counter, 
                        Counts = item.count 
                    };
                    getDiagCounters.Add(err);
                }
            }
            UpdateDiagnosticCounters(getDiagCounters);
            // Clears the updating flag on the main thread after UpdateDiagnosticCounters has been
            // called.
            Device.BeginInvokeOnMainThread(() =>
                {
                    Middleware.Interfaces.FenveDex.IsUpdatingDiagnosticCounters = false;
                });
        }

        /// <summary>
        /// The read is sent only while Running. NetworkScheduler.Complete is called after the await
        /// in both branches, which frees the scheduler for the next queued callback. The data
        /// itself arrives through GetConfiguration's DataReceived event.
        /// </summary>
        private async void ReadConfiguration(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await GetConfiguration.Instance.ReadRequest();
            }
            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Same pattern as ReadConfiguration; the answer is handled by ReadDiagnosticsCompleted.
        /// </summary>
        private async void ReadDiagnostics(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await GetDiagnostics.Instance.ReadRequest();
            }
            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Same pattern; the answer is handled by ReadIdentificationCompleted.
        /// </summary>
        private async void ReadIdentification(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await GetIdentification.Instance.ReadRequest();
            }
            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Same pattern; the answer is handled by ReadMaintenanceCompleted.
        /// </summary>
        private async void ReadMaintenance(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await GetMaintenance.Instance.ReadRequest();
            }
            NetworkScheduler.Complete(id);
        }

        private void ReadConfigurationCompleted(object sender, System.EventArgs args)
        {
            MaxControllerTemperature.SetReceivedValue(GetConfiguration.Instance.MaxControllerTemperature);
            // Clearing the flag here lets the next RefreshController queue a new configuration
            // read.
            configurationUpdating = false;
        }

        private void ReadDiagnosticsCompleted(object sender, System.EventArgs args)
        {
            ErrorListUpdated();
        }

        /// <summary>
        /// Copies the live status values, checks the device clock, and queues a diagnostics read
        /// when the status counts no longer match the lists last read.
        /// </summary>
        private void ReadStatusCompleted(object sender, System.EventArgs args)
        {
            ControllerTemperature.SetReceivedValue(GetStatus.Instance.StatusControllerTemperatureC);
            RtcUpdated();
            DiagnosticV6.SetReceivedValue(GetStatus.Instance.PowerSupplyVoltage);
            RcBatteryVoltage.SetReceivedValue(GetStatus.Instance.StatusBatteryRCVoltageV());
            ThermoCoupleVoltage.SetReceivedValue(GetStatus.Instance.StatusThermoCoupleMV);
            WifiSignalStrength.SetReceivedValue(GetStatus.Instance.GetCcWifiSignalStrengthDB());
            // For example, if status reports 2 errors while diagnostics last held 1, the lists are
            // stale and a re-read is queued. If both error and warning counts match, nothing is
            // queued.
            if ((GetStatus.Instance.ErrorCount != GetDiagnostics.Instance.ActualErrorCount) || (GetStatus.Instance.WarningCount != GetDiagnostics.Instance.ActualWarningCount))
            {
                if (State == NorvaTro.Gfp.Controllers.State.Running)
                {
                    NetworkScheduler.RequestCallback(ReadDiagnostics, prio: SchedulerPriority.Prio_Gartavan, timeout: 50000);
                }
            }
        }

        private void ReadIdentificationCompleted(object sender, System.EventArgs args)
        {
            GetIdentification.Instance.CcNetMask();
            GetIdentification.Instance.CcDNS1Address();
            GetIdentification.Instance.CcDNS2Address();
            GetIdentification.Instance.RcSersialNumber();
            var controllerType = GetIdentification.Instance.SystemMainControllerType;
            // Only the high nibble of the controller type is used. For example, 0x13 & 0xF0 gives
            // 0x10 (ITC_M_Controller) and 0x35 gives 0x30 (ITC_S_Controller). Any other value,
            // such as 0x20, is logged in hex and leaves FireplaceType unchanged.
            switch (controllerType & 0xF0)
            {
                case 0x10:
                    FireplaceType = Controllers.FireplaceType.ITC_M_Controller;
                    break;
                case 0x30:
                    FireplaceType = Controllers.FireplaceType.ITC_S_Controller;
                    break;
                default:
                    {
                        const string msg = "{0} {1:X2}";
                        Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, string.Format(msg, nameof(GetIdentification.Instance.SystemMainControllerType), controllerType));
                    }
                    break;
            }

            // If setting the article number changes OemProductId's Value, the handler added in the
            // constructor decodes the gas type from it.
            OemProductId.SetReceivedValue(GetIdentification.Instance.ArticleNumber);
            SoftwareId.SetReceivedValue(GetIdentification.Instance.SoftwareId());
            HardwareId.SetReceivedValue(GetIdentification.Instance.HardwareId());
            Uuid.SetReceivedValue(GetIdentification.Instance.ItcSerialNumber);
            OemFamilyCode.SetReceivedValue(GetIdentification.Instance.FamilyCode);
            // The numeric serial is stored as text. This is why the OemSerialNr write path parses
            // it back to a UInt32.
            OemSerialNr.SetReceivedValue(GetIdentification.Instance.SystemSerialNumber.ToString());
        }

        private void ReadMaintenanceCompleted(object sender, System.EventArgs args)
        {
            var runningHours = GetMaintenance.Instance.RunningHoursOverall;
        }

        /// <summary>
        /// Each reset callback sends its reset id only while Running, but raises ResetDataComplete
        /// and completes the scheduler id in every case.
        /// </summary>
        private async void ResetDealerData(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await resetCommand.WriteResetCommand(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCRESETID.ITC_RESET_SETTINGS_DEALER);
            }
            InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ResetDataComplete));
            NetworkScheduler.Complete(id);
        }

        private async void ResetDiagnosticData(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await resetCommand.WriteResetCommand(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCRESETID.ITC_RESET_DIAGNOSTICS);
            }
            InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ResetDataComplete));
            NetworkScheduler.Complete(id);
        }

        private async void ResetExternalDevices(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await resetCommand.WriteResetCommand(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCRESETID.ITC_RESET_EXTDEVICES);
            }
            InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ResetDataComplete));
            NetworkScheduler.Complete(id);
        }

        private async void ResetOemData(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await resetCommand.WriteResetCommand(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCRESETID.ITC_RESET_SETTINGS_OEM);
            }
            InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ResetDataComplete));
            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Uses an id from ItcExtraIds; the other data resets use ids from the adapter's
        /// IOTCM_ITCRESETID enum.
        /// </summary>
        private async void ResetStatisticsData(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await resetCommand.WriteResetCommand(ItcExtraIds.ResetStatistics);
            }
            InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ResetDataComplete));
            NetworkScheduler.Complete(id);
        }

        private async void ResetUserData(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await resetCommand.WriteResetCommand(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCRESETID.ITC_RESET_SETTINGS_USER);
            }
            InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.ResetDataComplete));
            NetworkScheduler.Complete(id);
        }

        private async void ResetFenveDex(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await resetCommand.WriteResetCommand(NetworkDrivers.WiFiIpAdapter.Contracts.IOTCM_ITCRESETID.ITC_RESET_SYSTEM);
            }
            SetError(new ControllersErrorCodeEventArgs(ErrorCode.ResetGfpComplete));
            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Sends the clock write only while Running and always completes the scheduler id.
        /// </summary>
        private async void RtcSyncTime(object sender, long id)
        {
            if (State == NorvaTro.Gfp.Controllers.State.Running)
            {
                await setRtcDrv.WriteRtcTime();
            }
            NetworkScheduler.Complete(id);
        }

        /// <summary>
        /// Compares the device clock with local time and raises RtcNotSynchronized when they differ
        /// by more than two hours. For example, device 10:00 and phone 12:30 differ by 2.5 hours
        /// and raise the error; a difference of exactly 2.0 hours does not.
        /// </summary>
        private void RtcUpdated()
        {
            var rtcTime = GetStatus.Instance.RtcTime();
            var now = DateTime.Now;
            var diff = TimeSpan.FromSeconds(0);
            // Subtracts the earlier time from the later one, so diff is never negative whichever
            // clock is ahead.
            if (rtcTime < now)
            {
                diff = now.Subtract(rtcTime);
            }
            else
            {
                diff = rtcTime.Subtract(now);
            }
            if (Math.Abs(diff.TotalHours) > 2.0)
            {
                // The message carries both times in general ("G") format, so the user can see both
                // clocks.
                InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.RtcNotSynchronized, $"Fireplace={rtcTime.ToString("G")}, Local={now.ToString("G")}"));
            }
        }

        /// <summary>
        /// Sets the fireplace gas type from the article number. Returns 0 when the text had the
        /// expected length and -1 otherwise. The settings EnergyUnit notification is raised on both
        /// paths.
        /// </summary>
        private int UpdateFireplaceGasType(string oemProductIdText)
        {
            int decodeOk = -1;
            // The text must be exactly OemProductId.Max (8) characters long. A null text or any
            // other length takes the else branch.
            if (oemProductIdText?.Length == OemProductId.Max)
            {
                decodeOk = 0;
                // The sixth character (index 5) decides the gas type. For example, "12345312"
                // gives Propane and "12345612" gives LhGas. Any character other than '3' counts as
                // LhGas.
                if (oemProductIdText[5] == '3')
                {
                    Gfp.Instance.Fireplace.GasType.SetReceivedValue(GasType.Propane);
                }
                else
                {
                    Gfp.Instance.Fireplace.GasType.SetReceivedValue(GasType.LhGas);
                }
            }
            else
            {
                // The gas type is cleared with null, and the unusable article number is logged. A
                // null text is logged as an empty string.
                Gfp.Instance.Fireplace.GasType.SetReceivedValue(null, false);
                const string msg = "Kan gas soort niet bepalen, omdat het artikelnummer ongeldig is: {0}.";
                Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1, string.Format(msg, oemProductIdText ?? string.Empty));
            }
            // Raised after every decode, valid or not, so anything bound to EnergyUnit is
            // refreshed.
            Services.GfpStorage.Settings.NotifyProperty(nameof(Services.GfpStorage.Settings.EnergyUnit));
            return decodeOk;
        }
    }
}
