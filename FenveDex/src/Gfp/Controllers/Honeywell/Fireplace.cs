/*
 * Turns a Bluetooth fireplace's GATT characteristics into observable GfpProperty values and turns
 * user edits back into characteristic writes. Each of the seven characteristic drivers gets a
 * callback that uses Shared.ScheduledAction to run the matching Updated method, which decodes the
 * driver's fields and copies them into properties with SetReceivedValue. In the other direction,
 * properties built with WriteRequest and UpdateRequest end in UpdateRequest, which picks the
 * driver that owns the changed name and queues a Write. StartController has to run before any
 * traffic, and writes go out only while State is Running. The step kind that ControlUpdated stores
 * on Middleware.Interfaces.Fire is shared with FromStepCode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Services;
using NorvaTro.Valbetra.Controllers.Honeywell;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    /// <summary>
    /// Fireplace over BLE: control and flame status (FireplaceService), name (DeviceInformation),
    /// burner, ignition, energy saving and maintenance settings (FireplaceCfgService). Every
    /// characteristic is subscribed and read on start and rewritten as a whole when one of its
    /// properties changes.
    /// Flame status flags (byte 1): bit 0 flame, bit 1 warning, bit 2 error, bit 3 maintenance due,
    /// bit 4 no-start warning.
    /// </summary>
    internal class Fireplace : Controllers.Fireplace
    {
        /// <summary>
        /// One driver per characteristic, each built once in the constructor and never replaced, so
        /// the handlers and UpdateRequest always refer to the same instances.
        /// </summary>
        private readonly FireplaceControl controlDrv;
        private readonly FlameStatus flameStatusDrv;
        private readonly FireplaceName nameDrv;
        private readonly FireplaceConfig configDrv;
        private readonly StartFlushConfig startFlushDrv;
        private readonly EnergySavingSettings energySavingDrv;
        private readonly Maintenance maintenanceDrv;
        /// <summary>
        /// The same seven drivers, listed in the order StartController registers and reads them and
        /// OnDisconnected unsubscribes them; the array is also passed to AddDisposables.
        /// </summary>
        private readonly CharacteristicDriver[] drivers;

        internal Fireplace(IStoredFp storedFp)
        {
            BurnerType = new GfpProperty<NorvaTro.Gfp.Controllers.BurnerType?>(nameof(BurnerType), WriteRequest, UpdateRequest, 0, 0, AccessLevel.Dealer, false, true);
            // Status values like this one pass null where editable properties pass WriteRequest,
            // and they are marked ReadOnly. None of their names has a case in UpdateRequest, so a
            // request for one would reach the logged default branch.
            ControlDisabled = new GfpProperty<bool?>(nameof(ControlDisabled), null, UpdateRequest, 0, 0, AccessLevel.User, false, true) { ReadOnly = true };
            EndShape = new GfpProperty<int?>(nameof(EndShape), WriteRequest, UpdateRequest, 0, 100, AccessLevel.Dealer, false, true);
            EndVolume = new GfpProperty<int?>(nameof(EndVolume), WriteRequest, UpdateRequest, 0, 100, AccessLevel.Dealer, false, true);
            EndWidth = new GfpProperty<uint>(nameof(EndWidth), WriteRequest, UpdateRequest, 0, 255, AccessLevel.Dealer, false, true);
            Error = new GfpProperty<bool?>(nameof(Error), null, UpdateRequest, 0, 0, AccessLevel.User, false, true) { ReadOnly = true };
            Factor = new GfpProperty<double?>(nameof(Factor), WriteRequest, UpdateRequest, 0, 2, AccessLevel.Dealer, false, true);
            FirechagnedMaxTime = new GfpProperty<int?>(nameof(FirechagnedMaxTime), WriteRequest, UpdateRequest, 0, 127, AccessLevel.Dealer, false, true);
            FireplaceMode = new GfpProperty<NorvaTro.Gfp.Controllers.FireplaceMode?>(nameof(FireplaceMode), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            FireplaceName = new GfpProperty<string>(nameof(FireplaceName), WriteRequest, UpdateRequest, 0, 24, AccessLevel.User, false, true);
            // Built from a name alone, with no WriteRequest or UpdateRequest, so only
            // SetReceivedValue calls change it.
            Flame = new GfpProperty<bool?>(nameof(Flame)) { ReadOnly = true };
            FlameShape = new GfpProperty<int?>(nameof(FlameShape), WriteRequest, UpdateRequest, 0, 100, AccessLevel.User, false, true);
            FlameState = new GfpProperty<NorvaTro.Gfp.Controllers.FlameState?>(nameof(FlameState), null, UpdateRequest, 0, 0, AccessLevel.User, false, true) { ReadOnly = true };
            FlameWidthSteps = new GfpProperty<StepType>(nameof(FlameWidthSteps), WriteRequest, UpdateRequest, 0, 0, AccessLevel.Dealer, false, true);
            FlushTime = new GfpProperty<TimeSpan?>(nameof(FlushTime)) { ReadOnly = true };
            FlushTimeSetting = new GfpProperty<uint?>(nameof(FlushTimeSetting), WriteRequest, UpdateRequest, 0, 65535, AccessLevel.Dealer, false, true);
            GasType = new GfpProperty<NorvaTro.Gfp.Controllers.GasType?>(nameof(GasType), WriteRequest, UpdateRequest, 0, 0, AccessLevel.Dealer, false, true);
            IgniteShape = new GfpProperty<int?>(nameof(IgniteShape), WriteRequest, UpdateRequest, 0, 100, AccessLevel.Dealer, false, true);
            IgniteVolume = new GfpProperty<int?>(nameof(IgniteVolume), WriteRequest, UpdateRequest, 0, 100, AccessLevel.Dealer, false, true);
            IgniteWidth = new GfpProperty<uint>(nameof(IgniteWidth), WriteRequest, UpdateRequest, 0, 255, AccessLevel.Dealer, false, true);
            InteractionTimeout = new GfpProperty<int?>(nameof(InteractionTimeout), WriteRequest, UpdateRequest, 1, 24, AccessLevel.User, false, true);
            Logburner = new GfpProperty<bool?>(nameof(Logburner));
            Maintenance = new GfpProperty<bool?>(nameof(Maintenance)) { ReadOnly = true };
            // The two numeric arguments differ by property, for example 500 and 2500 here, 1 and
            // 24 for the timeouts and -6 and 6 for the pressure offsets.
            MaintenanceBurningHours = new GfpProperty<uint?>(nameof(MaintenanceBurningHours), WriteRequest, UpdateRequest, 500, 2500, AccessLevel.Dealer, false, true);
            MaintenanceDate = new GfpProperty<DateTime?>(nameof(MaintenanceDate), WriteRequest, UpdateRequest, 0, 0, AccessLevel.Dealer, false, true);
            MaintenanceRemainingBurningHours = new GfpProperty<uint?>(nameof(MaintenanceRemainingBurningHours)) { ReadOnly = true };
            ManualModeAvailable = new GfpProperty<bool?>(nameof(ManualModeAvailable), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            MaxPressure = new GfpProperty<double?>(nameof(MaxPressure), WriteRequest, UpdateRequest, 0, 32, AccessLevel.Dealer, false, true);
            MaxPressureOffset = new GfpProperty<double?>(nameof(MaxPressureOffset), WriteRequest, UpdateRequest, -6, 6, AccessLevel.Dealer, false, true);
            MinPressure = new GfpProperty<double?>(nameof(MinPressure), WriteRequest, UpdateRequest, 0, 32, AccessLevel.Dealer, false, true);
            MinPressureOffset = new GfpProperty<double?>(nameof(MinPressureOffset), WriteRequest, UpdateRequest, -6, 6, AccessLevel.Dealer, false, true);
            NominalPower = new GfpProperty<double?>(nameof(NominalPower), WriteRequest, UpdateRequest, 1, 18, AccessLevel.Dealer, false, true);
            NoStartWarning = new GfpProperty<bool?>(nameof(NoStartWarning), null, UpdateRequest, 0, 0, AccessLevel.User, false, true) { ReadOnly = true };
            Offset = new GfpProperty<uint?>(nameof(Offset), WriteRequest, UpdateRequest, 0, 100, AccessLevel.Dealer, false, true);
            OpenWindowDetection = new GfpProperty<bool?>(nameof(OpenWindowDetection), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            OpenWindowTriggerDropTime = new GfpProperty<int?>(nameof(OpenWindowTriggerDropTime), WriteRequest, UpdateRequest, 1, 127, AccessLevel.User, false, true);
            OpenWindowTriggerTempDrop = new GfpProperty<double?>(nameof(OpenWindowTriggerTempDrop), WriteRequest, UpdateRequest, 0.5, 5, AccessLevel.User, false, true);
            PatternId = new GfpProperty<int?>(nameof(PatternId), WriteRequest, UpdateRequest, 0, 2, AccessLevel.User, false, true);
            PresenceDetection = new GfpProperty<bool?>(nameof(PresenceDetection), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            PresenceTimeout = new GfpProperty<int?>(nameof(PresenceTimeout), WriteRequest, UpdateRequest, 1, 24, AccessLevel.User, false, true);
            RemoteConfiguration = new GfpProperty<NorvaTro.Gfp.Controllers.RemoteConfiguration?>(nameof(RemoteConfiguration), WriteRequest, UpdateRequest, 0, 0, AccessLevel.Dealer, false, true);
            StepsConnected = new GfpProperty<bool?>(nameof(StepsConnected)) { ReadOnly = true };
            ThermostatClockPrivilege = new GfpProperty<bool?>(nameof(ThermostatClockPrivilege));
            ThermostatModeAvailable = new GfpProperty<bool>(nameof(ThermostatModeAvailable), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            ThermostatModeAvailableIntermediate = new GfpProperty<bool?>(nameof(ThermostatModeAvailableIntermediate), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            ThermostatPrivilege = new GfpProperty<bool?>(nameof(ThermostatPrivilege));
            ThermostatProgram = new GfpProperty<IDictionary<DayOfWeek, ClockThermostatDay>>(nameof(ThermostatProgram));
            ThermostatProgramEnabled = new GfpProperty<bool?>(nameof(ThermostatProgramEnabled), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            ThermostatSetpoint = new GfpProperty<double?>(nameof(ThermostatSetpoint), WriteRequest, UpdateRequest, 5, 27, AccessLevel.User, false, true);
            Volume = new GfpProperty<int?>(nameof(Volume), WriteRequest, UpdateRequest, 0, 100, AccessLevel.User, false, true);
            VolumeCalibrationResult = new GfpProperty<CalibrationResult?>(nameof(VolumeCalibrationResult)) { ReadOnly = true };
            VolumeCalibrationRunning = new GfpProperty<bool?>(nameof(VolumeCalibrationRunning)) { ReadOnly = true };
            VolumeCalibrationTime = new GfpProperty<double?>(nameof(VolumeCalibrationTime)) { ReadOnly = true };
            Warning = new GfpProperty<bool?>(nameof(Warning), null, UpdateRequest, 0, 0, AccessLevel.User, false, true) { ReadOnly = true };
            HeatingAutoSwitchOff = new GfpProperty<bool>(nameof(HeatingAutoSwitchOff), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
            HeatingSwitchOffTime = new GfpProperty<uint>(nameof(HeatingSwitchOffTime), WriteRequest, UpdateRequest, 0, 63, AccessLevel.User, false, true);
            // These three are assigned on Middleware.Interfaces.Fire and not on this object, so
            // each new Fireplace assigns them again. StepValue still reaches this instance's
            // UpdateRequest.
            Middleware.Interfaces.Fire.StepValue = new GfpProperty<uint>(nameof(Middleware.Interfaces.Fire.StepValue), WriteRequest, UpdateRequest, 0, 100, AccessLevel.User, false, true);
            Middleware.Interfaces.Fire.RunningMode = new GfpProperty<RunningMode>(nameof(Middleware.Interfaces.Fire.RunningMode)) { ReadOnly = true };
            Middleware.Interfaces.Fire.IsActiveFlueConnected = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsActiveFlueConnected)) { ReadOnly = true };
            // Runs only after every property above has been assigned.
            AddDisposableProperties();
            // Seeds the name from storage so a value exists before nameDrv's first read replaces
            // it.
            FireplaceName.SetReceivedValue(storedFp.FireplaceName);
            // Thermostat mode is available as UpdateAvailableModes derives the intermediate: manual
            // mode available and the room temperature sensor enabled.
            ThermostatModeAvailableIntermediate.PropertyChanged += (sender, e) => Shared.ScheduledAction(() => ThermostatModeAvailable.SetReceivedValue(ThermostatModeAvailableIntermediate.Value == true));

            // Control and flame status pass SchedulerPriority.Prio_20 explicitly. The other
            // drivers are built without a priority argument.
            controlDrv = new FireplaceControl(GattTable.FireplaceService, GattTable.FireplaceControl, () => Shared.ScheduledAction(ControlUpdated), SchedulerPriority.Prio_20);
            flameStatusDrv = new FlameStatus(GattTable.FireplaceService, GattTable.FlameStatus, () => Shared.ScheduledAction(FlameStatusUpdated), SchedulerPriority.Prio_20);
            // The lambda reads the nameDrv field when the callback fires, not at construction, so
            // it sees the driver that this same statement assigns.
            nameDrv = new FireplaceName(GattTable.DeviceInformation, GattTable.DeviceName, () => Shared.ScheduledAction(() => FireplaceName.SetReceivedValue(nameDrv.GetName())));
            configDrv = new FireplaceConfig(GattTable.FireplaceCfgService, GattTable.FirePlaceConfig, () => Shared.ScheduledAction(ConfigUpdated));
            startFlushDrv = new StartFlushConfig(GattTable.FireplaceCfgService, GattTable.StartFlushConfig, () => Shared.ScheduledAction(StartFlushUpdated));
            energySavingDrv = new EnergySavingSettings(GattTable.FireplaceCfgService, GattTable.EnergySavingSettings, () => Shared.ScheduledAction(EnergySavingUpdated));
            maintenanceDrv = new Maintenance(GattTable.FireplaceCfgService, GattTable.MaintenanceDateRunninghours, () => Shared.ScheduledAction(MaintenanceUpdated));
            drivers = new CharacteristicDriver[] { controlDrv, flameStatusDrv, nameDrv, configDrv, startFlushDrv, energySavingDrv, maintenanceDrv };
            AddDisposables(drivers);
        }

        protected override void StartController()
        {
            // The base start runs first, then each driver is queued.
            base.StartController();
            foreach (var driver in drivers)
            {
                // For each driver the Register request is queued before the Read request, so the
                // subscription is asked for ahead of the initial read.
                Shared.RequestNetworkTransmission(this, driver, TransmissionType.Register);
                Shared.RequestNetworkTransmission(this, driver, TransmissionType.Read);
            }
        }

        internal override int OnDisconnected()
        {
            foreach (var driver in drivers)
            {
                // Every driver is unsubscribed before base.OnDisconnected runs, and that method's
                // return value is passed back unchanged.
                Shared.CharacteristicDriverUnsubscribe(driver);
            }
            return base.OnDisconnected();
        }

        protected override void UpdateRequest(string name)
        {
            // The base handler runs even when the controller is not Running. Only the write below
            // is held back, and the state is logged.
            base.UpdateRequest(name);
            if (State != State.Running)
            {
                Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, $"{nameof(State)} = {State}");
                return;
            }
            CharacteristicDriver driver;
            // Several names share one driver. For example, a Volume change and a PatternId change
            // both queue a write of controlDrv. A name without a case is logged and nothing is
            // written.
            switch (name)
            {
                case nameof(FireplaceMode):
                case nameof(Volume):
                case nameof(ThermostatSetpoint):
                case nameof(ThermostatProgramEnabled):
                case nameof(FlameShape):
                case nameof(PatternId):
                case nameof(RemoteConfiguration):
                case nameof(FlameWidthSteps):
                // nameof gives only the last identifier, "StepValue", so the match is on that
                // simple name.
                case nameof(Middleware.Interfaces.Fire.StepValue):
                    driver = controlDrv;
                    break;
                case nameof(FireplaceName):
                    driver = nameDrv;
                    break;
                case nameof(GasType):
                    // OnGasTypeChanged runs before the config write is queued, and only for
                    // GasType, not for the other config names.
                    OnGasTypeChanged();
                    driver = configDrv;
                    break;
                case nameof(BurnerType):
                case nameof(NominalPower):
                case nameof(MinPressure):
                case nameof(MaxPressure):
                case nameof(Factor):
                case nameof(Offset):
                case nameof(MinPressureOffset):
                case nameof(MaxPressureOffset):
                    driver = configDrv;
                    break;
                case nameof(IgniteVolume):
                case nameof(IgniteWidth):
                case nameof(IgniteShape):
                case nameof(EndVolume):
                case nameof(EndWidth):
                case nameof(EndShape):
                case nameof(FirechagnedMaxTime):
                case nameof(FlushTimeSetting):
                    driver = startFlushDrv;
                    break;
                case nameof(PresenceDetection):
                case nameof(PresenceTimeout):
                case nameof(InteractionTimeout):
                case nameof(OpenWindowDetection):
                case nameof(OpenWindowTriggerTempDrop):
                case nameof(OpenWindowTriggerDropTime):
                case nameof(HeatingAutoSwitchOff):
                case nameof(HeatingSwitchOffTime):
                    driver = energySavingDrv;
                    break;
                case nameof(MaintenanceDate):
                case nameof(MaintenanceBurningHours):
                    driver = maintenanceDrv;
                    break;
                default:
                    Logging.Log(this, Design.Component.Onbekend, LogLevel.Error, "name = " + name);
                    return;
            }
            // Only reached from a matched case, since the default branch returns. Each change
            // queues one Write for the whole driver.
            Shared.RequestNetworkTransmission(this, driver, TransmissionType.Write);
        }

        private void ControlUpdated()
        {
            // The flame width steps are the step kind the screens read; as on WiFi, notified on
            // the main thread when it changes.
            var stepType = (StepType)controlDrv.GetFlameWidthSteps();
            // The new step kind is stored before FromStepCode is called further down, so
            // conversions in this same update already use it. Screens are notified only when it
            // actually changes.
            if (Middleware.Interfaces.Fire.stepType != stepType)
            {
                Middleware.Interfaces.Fire.stepType = stepType;
                Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() => Middleware.Interfaces.Fire.NotifyProperty(nameof(Middleware.Interfaces.Fire.StepType)));
            }
            // data is the raw control payload. Its meaning depends on mode: bytes 2 and 3 in
            // Manual, a 32-bit value at offset 0 in Thermostat.
            var mode = controlDrv.GetMode();
            var data = controlDrv.GetData();
            FireplaceMode.SetReceivedValue(mode);
            ControlDisabled.SetReceivedValue(controlDrv.GetControlDisabled());
            // Step and volume are only updated in Manual, and the thermostat fields only in
            // Thermostat. In any other mode both keep their last received values.
            if (mode == NorvaTro.Gfp.Controllers.FireplaceMode.Manual)
            {
                // An electric fireplace's step comes as FireplaceControl sends it: the top step as 255.
                uint step = data[2];
                if (Gfp.Instance.FireplaceType == Services.FireplaceType.Electric)
                    step = step == 255 ? (uint)Middleware.Interfaces.Fire.StepValue.Max : FromStepCode(step);
                Middleware.Interfaces.Fire.StepValue.SetReceivedValue(step);
                Volume.SetReceivedValue(data[3]);
            }
            else if (mode == NorvaTro.Gfp.Controllers.FireplaceMode.Thermostat)
            {
                // Sub mode 1 is the clock program; the setpoint is in hundredths, all 0xFF for none.
                ThermostatProgramEnabled.SetReceivedValue(controlDrv.GetSubMode() == 1);
                // For example, 2150 becomes 21.5, and 0xFFFFFFFF (uint.MaxValue) becomes null.
                uint setpoint = data.GetUint32(0);
                ThermostatSetpoint.SetReceivedValue(setpoint == uint.MaxValue ? (double?)null : setpoint / 100d);
            }
            // These fields are copied in every mode, after the mode-specific part.
            FlameShape.SetReceivedValue(controlDrv.GetFlameShape());
            PatternId.SetReceivedValue(controlDrv.GetPatternId());
            RemoteConfiguration.SetReceivedValue(controlDrv.GetRemoteConfiguration());
            FlameWidthSteps.SetReceivedValue((StepType)controlDrv.GetFlameWidthSteps());
            // StepsConnected is true for any step kind above zero, so a raw value of 0 means no
            // steps are connected.
            StepsConnected.SetReceivedValue(controlDrv.GetFlameWidthSteps() > 0);
            Middleware.Interfaces.Fire.RunningMode.SetReceivedValue(controlDrv.GetRunningMode());
            // Called after both control and flame status updates, so the derived mode availability
            // follows whichever of them changed last.
            UpdateAvailableModes();
        }

        private void FlameStatusUpdated()
        {
            // Example: flags = 0x05 sets Flame and Error to true and Warning, Maintenance and
            // NoStartWarning to false.
            int flags = flameStatusDrv.GetStatusFlags();
            FlameState.SetReceivedValue(flameStatusDrv.GetFlameStatus());
            Flame.SetReceivedValue((flags & 0x01) != 0);
            Warning.SetReceivedValue((flags & 0x02) != 0);
            Error.SetReceivedValue((flags & 0x04) != 0);
            Maintenance.SetReceivedValue((flags & 0x08) != 0);
            // Reads Maintenance.Value immediately after setting it, so the shared flag follows bit
            // 3 of the same update.
            Middleware.Interfaces.FenveDex.IsMaintenanceExpired = Maintenance.Value == true;
            NoStartWarning.SetReceivedValue((flags & 0x10) != 0);
            // Flame status changes can affect which modes are available, just as control changes
            // can.
            UpdateAvailableModes();
        }

        private void ConfigUpdated()
        {
            // Every config field is taken from one read of configDrv, so all of them reflect the
            // same notification.
            BurnerType.SetReceivedValue(configDrv.GetFpBurnerType());
            NominalPower.SetReceivedValue(configDrv.GetNominalPower());
            Middleware.Interfaces.Fire.IsActiveFlueConnected.SetReceivedValue(configDrv.GetActiveFlueConnected());
            // ToArray makes new arrays, so later changes inside the driver's tables do not show
            // through these properties.
            ValveMinPowerTable = configDrv.GetValveMinPowerTable.ToArray();
            ValveMaxPowerTable = configDrv.GetValveMaxPowerTable.ToArray();
            GasType.SetReceivedValue(configDrv.GetgasType());
            MaxPressure.SetReceivedValue(configDrv.GetMaxPressure());
            MinPressure.SetReceivedValue(configDrv.GetMinPressure());
            Factor.SetReceivedValue(configDrv.GetFactor());
            Offset.SetReceivedValue(configDrv.GetOffset());
            MaxPressureOffset.SetReceivedValue(configDrv.GetMaxPressureOffset());
            // The pressure offsets are passed on exactly as the driver returns them. Their
            // documented limits are -6 and 6.
            MinPressureOffset.SetReceivedValue(configDrv.GetMinPressureOffset());
        }

        private void StartFlushUpdated()
        {
            // Volumes, shapes and times are copied unchanged. Only the two widths pass through
            // FromStepCode.
            IgniteVolume.SetReceivedValue(startFlushDrv.IgniteVolume);
            // Example: with a duo step base, an IgniteWidth code of 0xFD is shown as step 2.
            IgniteWidth.SetReceivedValue(FromStepCode(startFlushDrv.IgniteWidth));
            IgniteShape.SetReceivedValue(startFlushDrv.IgniteShape);
            EndVolume.SetReceivedValue(startFlushDrv.EndVolume);
            EndWidth.SetReceivedValue(FromStepCode(startFlushDrv.EndWidth));
            EndShape.SetReceivedValue(startFlushDrv.EndShape);
            FirechagnedMaxTime.SetReceivedValue(startFlushDrv.FirechagnedMaxTime);
            FlushTimeSetting.SetReceivedValue(startFlushDrv.FlushTimeSetting);
        }

        /// <summary>
        /// A step as the device sends it back: on a duo step base 2 and 0xFD are steps 1 and 2
        /// (the codes FireplaceControl and StartFlushConfig send for them).
        /// </summary>
        private static uint FromStepCode(uint code)
        {
            // Depends on the shared step kind, which ControlUpdated keeps current. Any other step
            // kind returns every code unchanged.
            if (Middleware.Interfaces.Fire.stepType != StepType.DuoStepBase)
                return code;
            // Examples: code 2 gives 1, code 0xFD gives 2, and any other code such as 5 stays 5.
            return code == 2 ? 1u : code == 0xFD ? 2u : code;
        }

        private void EnergySavingUpdated()
        {
            // All energy-saving values are copied as the driver returns them; no conversion
            // happens here.
            PresenceDetection.SetReceivedValue(energySavingDrv.GetPresenceDetection());
            PresenceTimeout.SetReceivedValue(energySavingDrv.GetPresenceTimeout());
            InteractionTimeout.SetReceivedValue(energySavingDrv.GetInteractionTimeout());
            OpenWindowDetection.SetReceivedValue(energySavingDrv.OpenWindowDetectionEnabled());
            OpenWindowTriggerTempDrop.SetReceivedValue(energySavingDrv.GetOpenWindowTriggerTempDrop());
            OpenWindowTriggerDropTime.SetReceivedValue(energySavingDrv.GetOpenWindowTriggerDropTime());
            // HeatingAutoSwitchOff and HeatingSwitchOffTime are properties on the driver, not
            // getter methods, and both are non-nullable like their GfpProperty types.
            HeatingAutoSwitchOff.SetReceivedValue(energySavingDrv.IsHeatingAutoSwitchOff);
            HeatingSwitchOffTime.SetReceivedValue(energySavingDrv.HeatingSwitchOffTime);
        }

        private void MaintenanceUpdated()
        {
            // Each value is passed together with the driver's matching enabled flag, DateEnabled
            // for the date and HoursEnabled for the burning hours.
            MaintenanceDate.SetReceivedValue(maintenanceDrv.GetDate(), maintenanceDrv.DateEnabled);
            MaintenanceBurningHours.SetReceivedValue(maintenanceDrv.GetBurningHours(), maintenanceDrv.HoursEnabled);
        }
    }
}
