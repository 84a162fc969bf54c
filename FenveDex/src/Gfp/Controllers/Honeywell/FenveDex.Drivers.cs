using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// The drivers of the BLE FenveDex: identification, configuration status, clock, controller
    /// configuration, error list, OEM texts and dates over GATT, and the diagnostics replies of the
    /// virtual comm channel; each handler copies the decoded values into the properties.
    /// </summary>
    internal partial class FenveDex
    {
        /// <summary>
        /// Length of the glow LED diagnose reply, and the EH diagnostic byte of the external fan.
        /// </summary>
        const int COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH = 11;

        /// <summary>
        /// Shortest EH diagnose live reply that is parsed: the fields every software version sends.
        /// </summary>
        const int COMMAND_EXTDEVICE_INFO_LENGTH = 16;

        readonly DeviceInfo deviceInfoDrv;
        readonly GfpConfigStatus gfpConfigStatusDrv;
        readonly Rtc rtcDrv;
        readonly GfpConfig gfpConfigDrv;
        readonly ErrorList errorListDrv;
        readonly OemName oemNameDrv;
        readonly DeviceInfo1 deviceInfo1Drv;
        readonly DeviceInfo2 deviceInfo2Drv;
        readonly InstallationDate installationDateDrv;
        readonly VirtualCommChannel virtualCommChannelDrv;

        /// <summary>
        /// -1 until the first configuration status is read; only later changes ask for a new
        /// configuration read.
        /// </summary>
        int configurationUpdateCounter = -1;

        /// <summary>
        /// While a diagnostics page keeps DiagnosticAutoUpdate set, its data is asked for again every
        /// 5 s, as Room polls the room sensor.
        /// </summary>
        const int DiagnosticAutoUpdateInterval = 5000;
        System.Threading.Timer diagnosticAutoUpdateTimer;

        ICollection<GfpError> deviceMessages = new List<GfpError>();
        readonly List<GfpError> appMessages = new List<GfpError>();

        internal int DiagnoseGlowLedTemperature { get; private set; }
        internal bool IsDiagnoseGlowLedLdoAvailable { get; private set; }
        internal double DiagnoseGlowLedLinVoltage { get; private set; }
        internal double DiagnoseGlowLedMicroControllerVoltage { get; private set; }
        internal double DiagnoseGlowLedLedVoltage { get; private set; }
        internal int DiagnoseGlowLedLdoCurrent { get; private set; }
        internal bool IsDiagnoseGlowLedDataActual { get; private set; }

        IEnumerable<CharacteristicDriver> CharacteristicDrivers => new CharacteristicDriver[]
        {
            deviceInfoDrv, gfpConfigStatusDrv, rtcDrv, gfpConfigDrv, errorListDrv,
            oemNameDrv, deviceInfo1Drv, deviceInfo2Drv, installationDateDrv
        };

        /// <summary>
        /// The error level sits in the top three bits of a message word.
        /// </summary>
        internal static ErrorLevelIndicator GetErrorLevel(ushort value)
        {
            switch ((Error_Level)(value & ~(int)Error_Level.Mask))
            {
                case Error_Level.History: return ErrorLevelIndicator.Counter;
                case Error_Level.Info: return ErrorLevelIndicator.Info;
                case Error_Level.NotConnected:
                case Error_Level.Warning: return ErrorLevelIndicator.Warning;
                case Error_Level.Error: return ErrorLevelIndicator.Error;
                case Error_Level.Lock: return ErrorLevelIndicator.Locked;
                default: return ErrorLevelIndicator.Healthy;
            }
        }

        /// <summary>
        /// Records a message the app raises itself: while active it is shown with the controller's
        /// active messages; a Counter level message counts each report among the diagnostic
        /// counters.
        /// </summary>
        internal void UpdateAppMessage(GfpErrorCode errorCode, ErrorLevelIndicator errorLevel, bool active)
        {
            var message = appMessages.FirstOrDefault(m => m.ErrorCode == errorCode);
            if (message is null)
            {
                message = new GfpError { ErrorCode = errorCode };
                appMessages.Add(message);
            }
            message.ErrorLevel = errorLevel;
            message.Active = active;
            message.History = !active;
            message.LastOccurred = DateTime.Now;
            if (errorLevel == ErrorLevelIndicator.Counter && ++message.Counts == 1)
            {
                UpdateDiagnosticCounters(new[] { message });
            }
            Log(Component.Onbekend, LogLevel.Info, $"{errorCode} {errorLevel} {nameof(active)} = {active}");
            UpdateMessages(deviceMessages.Concat(appMessages.Where(m => m.Active)).ToList());
        }

        protected override void StartController()
        {
            base.StartController();
            foreach (var driver in CharacteristicDrivers)
            {
                Shared.RequestNetworkTransmission(this, driver, TransmissionType.Register);
                Shared.RequestNetworkTransmission(this, driver, TransmissionType.Read);
            }
            // The comm channel only notifies; its replies are read per command.
            Shared.RequestNetworkTransmission(this, virtualCommChannelDrv, TransmissionType.Register);
            (diagnosticAutoUpdateTimer ??= new System.Threading.Timer(_ => Shared.ScheduledAction(RefreshController))).Change(DiagnosticAutoUpdateInterval, DiagnosticAutoUpdateInterval);
        }

        internal override int OnDisconnected()
        {
            diagnosticAutoUpdateTimer?.Change(-1, -1);
            foreach (var driver in CharacteristicDrivers.Append(virtualCommChannelDrv))
            {
                Shared.CharacteristicDriverUnsubscribe(driver);
            }
            return base.OnDisconnected();
        }

        protected override void UpdateConfigurationRequested(object sender, UpdateConfigurationRequest e)
        {
            base.UpdateConfigurationRequested(sender, e);
            if (State == State.Running)
            {
                Shared.RequestNetworkTransmission(this, gfpConfigDrv, TransmissionType.Read);
                Shared.RequestNetworkTransmission(this, deviceInfo1Drv, TransmissionType.Read);
                Shared.RequestNetworkTransmission(this, deviceInfo2Drv, TransmissionType.Read);
                Shared.RequestNetworkTransmission(this, installationDateDrv, TransmissionType.Read);
            }
        }

        protected override void UpdateRequest(string name)
        {
            base.UpdateRequest(name);
            if (State != State.Running)
            {
                Logging.Log(this, Component.Onbekend, LogLevel.Error, $"{nameof(State)} = {State}");
                return;
            }
            switch (name)
            {
                case nameof(OemModel):
                case nameof(OemSerialNr):
                case nameof(OemProductId):
                case nameof(OemFamilyCode):
                    Shared.RequestNetworkTransmission(this, deviceInfo1Drv, TransmissionType.Write);
                    break;
                case nameof(OemProductIdNr):
                case nameof(OemReserved):
                    Shared.RequestNetworkTransmission(this, deviceInfo2Drv, TransmissionType.Write);
                    break;
                case nameof(MaxControllerTemperature):
                case nameof(ThermostatHoursFullPower):
                case nameof(ThermostatDaysNoHeat):
                    Shared.RequestNetworkTransmission(this, gfpConfigDrv, TransmissionType.Write);
                    break;
                case nameof(InstallationDate):
                case nameof(ProductionDate):
                    Shared.RequestNetworkTransmission(this, installationDateDrv, TransmissionType.Write);
                    break;
                case nameof(ClearGfpErrorHistory):
                    Shared.RequestNetworkTransmission(this, errorListDrv, TransmissionType.Write);
                    break;
                case nameof(SyncRealtimeClock):
                    NetworkScheduler.RequestCallback(async (s, id) =>
                    {
                        if (State == State.Running && Gfp.CheckConnection())
                        {
                            await rtcDrv.Write(DateTime.Now);
                        }
                        NetworkScheduler.Complete(id);
                    }, rtcDrv.WritePrio, 50000, name);
                    break;
                case "UpdatePowerDiagnostics":
                    CommChannelRequest(name, CommandId.CMD_CTRL_POWER_DIAGNOSE, Array.Empty<byte>());
                    // An open E-Fire unit page: that unit's live data, asked with its sub id in the
                    // EH diagnose live frame.
                    foreach (var (open, unit) in new[] { (Middleware.Interfaces.FenveDex.IsDiagnoseEFireAutoUpdateMaster, EhFpconfigTransducerSubId.Master), (Middleware.Interfaces.FenveDex.IsDiagnoseEFireAutoUpdateSlave, EhFpconfigTransducerSubId.Slave) })
                    {
                        var live = new byte[EhDiagnoseLive.Length];
                        live[EhDiagnoseLive.IndexSubId] = (byte)unit;
                        if (open) CommChannelRequest(name, CommandId.CMD_CTRL_EH_DIAGNOSE_LIVE, live);
                    }
                    break;
                case nameof(ResetData):
                    CommChannelRequest(name, CommandId.CMD_CTRL_RESET_DATA, Conversions.GetResetFlags(requestedResetFlags));
                    break;
                case nameof(ResetGfp):
                    CommChannelRequest(name, CommandId.SYSBC_RESET, Array.Empty<byte>());
                    break;
                case nameof(ClearDiagnosticData):
                    // The device as product id plus sub id (big-endian), then what to reset.
                    CommChannelRequest(name, CommandId.SYS_DATARESET, new[] { (byte)(requestedDiagnosticDevice >> 8), (byte)requestedDiagnosticDevice, (byte)SysDataresetFlags.DiagnosticReset });
                    break;
                case nameof(UpdatePairedDevices):
                    CommChannelRequest(name, CommandId.CTRL_COMM_PAIRED, Array.Empty<byte>());
                    break;
                case string test when DiagnosticEFireByte(test) > 0:
                    // A test mode output: its unit, and 0x80 on the byte of its group, into which
                    // VirtualCommChannelRequest ORs the group's settings.
                    var frame = new byte[14];
                    frame[0] = (byte)(test.EndsWith("Slave") ? EhFpconfigTransducerSubId.Slave : EhFpconfigTransducerSubId.Master);
                    frame[DiagnosticEFireByte(test)] = 0x80;
                    CommChannelRequest(name, CommandId.EH_DIAGNOSTIC, frame);
                    break;
                default:
                    Logging.Log(this, Component.Onbekend, LogLevel.Error, "name = " + name);
                    break;
            }
        }

        /// <summary>
        /// The EH diagnostic byte of a test mode output's group (0 for other names), as
        /// VirtualCommChannelRequest reads them: strips 3 and 4 have a byte of their own.
        /// </summary>
        static int DiagnosticEFireByte(string name)
        {
            if (!name.StartsWith("IsDiagnosticEFire") && !name.StartsWith("DiagnosticEFireExtFan")) return 0;
            if (name.Contains("Strip")) return name.Contains("Strip3") || name.Contains("Strip4") ? 13 : 12;
            var groups = new[] { ("Transducer", 2), ("Fuelbed", 3), ("Solenoid", 4), ("Fan1", 5), ("FlameLed", 6), ("Amp", 7), ("Rel1", 10), ("Rel", 8), ("ExtFan", COMMAND_GLOWLED_DIAGNOSE_RSP_LENGTH) };
            return groups.FirstOrDefault(g => name.Contains(g.Item1)).Item2;
        }

        /// <summary>
        /// Queues one comm channel command; its reply or time-out completes the scheduler entry.
        /// </summary>
        void CommChannelRequest(string name, CommandId command, byte[] data)
        {
            var frame = (command, (IEnumerable<byte>)data);
            NetworkScheduler.RequestCallback((s, id) => VirtualCommChannelRequest(id, frame), virtualCommChannelDrv.ReadPrio, 50000, name);
        }

        /// <summary>
        /// Handles a comm channel reply by its command id; the scheduler entry is completed in
        /// every case.
        /// </summary>
        void CommchannelUpdated(long id)
        {
            if (State == State.Running)
            {
                switch (virtualCommChannelDrv.Frame.command)
                {
                    case CommandId.CMD_CTRL_POWER_DIAGNOSE_RSP:
                        Shared.ScheduledAction(DiagnosticPowerUpdated);
                        break;
                    case CommandId.CMD_CTRL_EH_DIAGNOSE_LIVE_RSP:
                        Shared.ScheduledAction(EhDiagnoseLiveDataUpdated);
                        break;
                    case CommandId.EH_DIAGNOSE_EXT_RSP:
                        Shared.ScheduledAction(EhDiagnoseExtDataUpdated);
                        break;
                    case CommandId.CMD_CTRL_GLOWLED_DIAGNOSE_RSP:
                        Shared.ScheduledAction(GlowledDiagnoseDataUpdated);
                        break;
                    case CommandId.CMD_CTRL_BELEVING_DIAGMEAS_RSP:
                        Shared.ScheduledAction(BelevingDiagmeasDataUpdated);
                        break;
                    case CommandId.EH_DIAGNOSTIC_RSP:
                        // The test mode outputs read for the frame (Get marks them in progress) take the next edit.
                        foreach (var output in Middleware.Interfaces.FenveDex.GetType().GetProperties().Where(p => p.Name.StartsWith("IsDiagnosticEFire") && p.PropertyType == typeof(GfpProperty<bool>)))
                            ((GfpProperty<bool>)output.GetValue(Middleware.Interfaces.FenveDex))?.UpdateRequestComplete();
                        break;
                    default:
                        Log(Component.Onbekend, LogLevel.Warn, $"Data = {BitConverter.ToString(virtualCommChannelDrv.Frame.data.ToArray())}, {nameof(CommandId)} = 0x{(ushort)virtualCommChannelDrv.Frame.command:X4} wordt niet ondersteund.");
                        break;
                }
            }
            NetworkScheduler.Complete(id);
        }

        void DeviceInformationUpdated()
        {
            ProductId.SetReceivedValue(deviceInfoDrv.GetproductId().ToString());
            HardwareId.SetReceivedValue(deviceInfoDrv.GetHardwareId());
            SoftwareId.SetReceivedValue(deviceInfoDrv.GetSoftwareId());
            InterfaceId.SetReceivedValue(deviceInfoDrv.GetInterfaceId().ToString());
            SerialNr.SetReceivedValue(deviceInfoDrv.GetSerialNr().ToString());
            Uuid.SetReceivedValue(deviceInfoDrv.GetUiid());
            UpdateAppMessage(GfpErrorCode.EWDC_App_IssuesUpToSoftwareV0015, ErrorLevelIndicator.Warning, SoftwareId.Value <= ItcControllerSoftwareVersion.V0015);
        }

        /// <summary>
        /// A changed counter means the controller's configuration changed, so every data
        /// controller reads its configuration again; the first counter read after connecting
        /// counts as a change, so a controller that reads only then (Dealer) gets its first read.
        /// </summary>
        void ConfigurationUpdateCounterUpdated()
        {
            superUser = gfpConfigStatusDrv.GetSuperUser();
            int counter = gfpConfigStatusDrv.GetCounter();
            bool changed = counter != configurationUpdateCounter;
            configurationUpdateCounter = counter;
            if (changed)
            {
                UpdateConfigurationRequest(GfpStorage.Settings.AccessLevel >= AccessLevel.Dealer);
            }
        }

        /// <summary>
        /// Raises RtcNotSynchronized when the controller clock and the local clock differ by more
        /// than two hours; the clock is only set on a SyncRealtimeClock request.
        /// </summary>
        void RtcUpdated()
        {
            var rtcTime = rtcDrv.GetDateTime();
            var now = DateTime.Now;
            if (Math.Abs((now - rtcTime).TotalHours) > 2.0)
            {
                InvokeOnError(new ControllersErrorCodeEventArgs(ErrorCode.RtcNotSynchronized, $"Fireplace={rtcTime:G}, Local={now:G}"));
            }
        }

        void GfpConfigUpdated()
        {
            MaxControllerTemperature.SetReceivedValue(gfpConfigDrv.GetMaxControllerTemperature());
            ThermostatHoursFullPower.SetReceivedValue(gfpConfigDrv.GetThermostatHoursFullPower(), gfpConfigDrv.GetThermostatHoursFullPowerEnabled());
            ThermostatDaysNoHeat.SetReceivedValue(gfpConfigDrv.GetThermostatDaysNoHeat(), gfpConfigDrv.GetThermostatDaysNoHeatEnabled());
        }

        /// <summary>
        /// The active alarms (code 0 is an empty slot) become the active messages, with the app's
        /// own active messages; the history is not processed.
        /// </summary>
        void ErrorListUpdated()
        {
            deviceMessages = errorListDrv.GetErrorList()
                .Where(word => (word & (ushort)Error_Level.Mask) != 0)
                .Select(word => new GfpError
                {
                    ErrorCode = (GfpErrorCode)(word & (ushort)Error_Level.Mask),
                    ErrorLevel = GetErrorLevel(word),
                    Active = true
                })
                .ToList();
            UpdateMessages(deviceMessages.Concat(appMessages.Where(m => m.Active)).ToList());
        }

        void OemNameUpdated()
        {
            Manufacturer.SetReceivedValue(oemNameDrv.GetOemName());
        }

        void DeviceInfo1Updated()
        {
            OemModel.SetReceivedValue(deviceInfo1Drv.Model);
            OemSerialNr.SetReceivedValue(deviceInfo1Drv.SerialNr);
            OemProductId.SetReceivedValue(deviceInfo1Drv.ProductId);
            OemFamilyCode.SetReceivedValue(deviceInfo1Drv.FamilyCode);
        }

        void DeviceInfo2Updated()
        {
            OemProductIdNr.SetReceivedValue(deviceInfo2Drv.OemProductIdNr);
            OemReserved.SetReceivedValue(deviceInfo2Drv.OemReserved);
        }

        void InstallationDateUpdated()
        {
            ProductionDate.SetReceivedValue(installationDateDrv.ProductionDate);
            InstallationDate.SetReceivedValue(installationDateDrv.InstallDate);
        }

        void Log(Component component, string message, [CallerMemberName] string callerMemberName = "") =>
            Log(component, LogLevel.Info, message, callerMemberName);

        void Log(Component component, LogLevel level, string message, [CallerMemberName] string callerMemberName = "") =>
            Logging.Log(this, component, level, message, callerMemberName: callerMemberName);
    }
}
