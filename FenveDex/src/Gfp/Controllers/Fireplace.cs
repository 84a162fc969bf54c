/*
 * Abstract base for a fireplace controller model: device state and settings are GfpProperty
 * members that derived types assign, then register for disposal, along with shared Middleware fire
 * data, through AddDisposableProperties. UpdateAvailableModes derives whether manual and
 * thermostat modes can be offered from flame state, mode and the no-start warning. A local
 * flush-time countdown runs between device reports: SetFlushtime takes the reported seconds, a
 * one-shot timer decrements FlushTime each tick through Shared.ScheduledAction, and a correction
 * term lengthens or shortens the tick to track the device. Device-specific requests are virtual
 * and by default only write an info log entry.
 */
using System;
using System.Collections.Generic;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp.Controllers
{
    public abstract class Fireplace : Data
    {
        #region Fields

        public const string DEFAULT_FIREPLACE_NAME = "My Telvomex";

        /// <summary>
        /// Created with no due time, so it stays idle until Change is called; each tick runs
        /// FlushtimeElapesed through Shared.ScheduledAction instead of on the timer thread.
        /// </summary>
        private readonly System.Threading.Timer flushTimer;

        internal const double VolumeRange = 5d;      // [%]

        /// <summary>
        /// Default offset and factor pairs that OnGasTypeChanged writes for LhGas and Propane.
        /// </summary>
        private const int offsetLHGas      = 30;     // [%]
        private const double factorLHGas   = 0.68;
        private const int offsetPropane    = 50;     // [%]
        private const double factorPropane = 0.92;

        /// <summary>
        /// Used in two units: as the tolerance in seconds between the local countdown and a device
        /// report, and as the step in milliseconds by which the tick length is adjusted.
        /// </summary>
        private const int MaxFlushtimeDeviation = 10;

        /// <summary>
        /// Milliseconds added to the 1000 ms tick; each small deviation moves it by 10, so three
        /// reports where the local count runs behind give 970 ms ticks, until ResetFlushTime sets
        /// it back to 0.
        /// </summary>
        private int flushTimeCorrection;

        private IEnumerable<byte> valveMaxPowerTable;
        private IEnumerable<byte> valveMinPowerTable;
        #endregion Fields

        #region Properties

        public GfpProperty<FireplaceMode?> FireplaceMode { get; protected set; }

        public GfpProperty<int?> Volume { get; protected set; }

        public GfpProperty<int?> PatternId { get; protected set; }

        public GfpProperty<double?> ThermostatSetpoint { get; protected set; }

        public GfpProperty<bool?> ThermostatProgramEnabled { get; protected set; }

        public GfpProperty<bool?> ThermostatPrivilege { get; protected set; }

        public GfpProperty<bool?> ThermostatClockPrivilege { get; protected set; }

        public GfpProperty<int?> FlameShape { get; protected set; }

        public GfpProperty<RemoteConfiguration?> RemoteConfiguration { get; protected set; }

        public GfpProperty<string> FireplaceName { get; protected set; }

        public GfpProperty<FlameState?> FlameState { get; protected set; }

        public GfpProperty<bool?> ControlDisabled { get; protected set; }

        public GfpProperty<StepType> FlameWidthSteps { get; protected set; }

        public GfpProperty<bool?> StepsConnected { get; protected set; }

        public GfpProperty<bool?> Logburner { get; protected set; }

        /// <summary>
        /// Written by UpdateAvailableModes; it is set to null while flame state, mode or the
        /// no-start warning is unknown.
        /// </summary>
        public GfpProperty<bool?> ManualModeAvailable { get; protected set; }

        public GfpProperty<bool> ThermostatModeAvailable { get; protected set; }

        public GfpProperty<bool?> ThermostatModeAvailableIntermediate { get; protected set; }

        public GfpProperty<bool?> Maintenance { get; protected set; }

        public GfpProperty<bool?> Flame { get; protected set; }

        /// <summary>
        /// Remaining flush time; between device reports it is counted down locally by flushTimer.
        /// </summary>
        public GfpProperty<TimeSpan?> FlushTime { get; protected set; }

        public GfpProperty<bool?> Warning { get; protected set; }

        public GfpProperty<bool?> NoStartWarning { get; protected set; }

        public GfpProperty<bool?> Error { get; protected set; }

        public GfpProperty<BurnerType?> BurnerType { get; protected set; }

        public IEnumerable<byte> ValveMaxPowerTable
        {
            get => valveMaxPowerTable;
            protected set => this.SetAndNotifyProperty(ref valveMaxPowerTable, value);
        }

        public IEnumerable<byte> ValveMinPowerTable
        {
            get => valveMinPowerTable;
            protected set => this.SetAndNotifyProperty(ref valveMinPowerTable, value);
        }

        public GfpProperty<double?> NominalPower { get; protected set; }

        public GfpProperty<double?> MaxPressure { get; protected set; }

        public GfpProperty<double?> MaxPressureOffset { get; protected set; }

        public GfpProperty<double?> MinPressure { get; protected set; }

        public GfpProperty<double?> MinPressureOffset { get; protected set; }

        public GfpProperty<double?> Factor { get; protected set; }

        public GfpProperty<uint?> Offset { get; protected set; }

        public GfpProperty<GasType?> GasType { get; protected set; }

        public GfpProperty<DateTime?> MaintenanceDate { get; protected set; }

        public GfpProperty<uint?> MaintenanceBurningHours { get; protected set; }

        public GfpProperty<uint?> MaintenanceRemainingBurningHours { get; protected set; }

        public GfpProperty<int?> IgniteVolume { get; protected set; }

        public GfpProperty<uint> IgniteWidth { get; protected set; }

        public GfpProperty<int?> IgniteShape { get; protected set; }

        public GfpProperty<int?> FirechagnedMaxTime { get; protected set; }

        public GfpProperty<uint> EndWidth { get; protected set; }

        public GfpProperty<int?> EndVolume { get; protected set; }

        public GfpProperty<int?> EndShape { get; protected set; }

        public GfpProperty<uint?> FlushTimeSetting { get; protected set; }

        public GfpProperty<bool?> PresenceDetection { get; protected set; }

        public GfpProperty<int?> PresenceTimeout { get; protected set; }

        public GfpProperty<int?> InteractionTimeout { get; protected set; }

        public GfpProperty<bool> HeatingAutoSwitchOff { get; protected set; }

        public GfpProperty<uint> HeatingSwitchOffTime { get; protected set; }

        public GfpProperty<bool?> OpenWindowDetection { get; protected set; }

        public GfpProperty<double?> OpenWindowTriggerTempDrop { get; protected set; }

        public GfpProperty<int?> OpenWindowTriggerDropTime { get; protected set; }

        public GfpProperty<IDictionary<DayOfWeek, ClockThermostatDay>> ThermostatProgram { get; protected set; }

        public GfpProperty<CalibrationResult?> VolumeCalibrationResult { get; protected set; }

        public GfpProperty<bool?> VolumeCalibrationRunning { get; protected set; }

        public GfpProperty<double?> VolumeCalibrationTime { get; protected set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The base only creates the timer; derived types must assign the GfpProperty members
        /// before calling AddDisposableProperties, because the instances present at that moment are
        /// the ones registered.
        /// </summary>
        protected Fireplace()
            : base()
        {
            flushTimer = new System.Threading.Timer(_ => Shared.ScheduledAction(FlushtimeElapesed));
        }

        /// <summary>
        /// Properties replaced after this call are not in the list, and the shared Middleware fire
        /// entries are tied to this controller's disposal as well.
        /// </summary>
        protected void AddDisposableProperties()
        {
            AddDisposables
            (
                BurnerType,
                ControlDisabled,
                EndShape,
                EndVolume,
                EndWidth,
                Error,
                Factor,
                FirechagnedMaxTime,
                FireplaceMode,
                FireplaceName,
                Flame,
                FlameShape,
                FlameState,
                FlameWidthSteps,
                FlushTime,
                FlushTimeSetting,
                GasType,
                IgniteShape,
                IgniteVolume,
                IgniteWidth,
                InteractionTimeout,
                Logburner,
                Maintenance,
                MaintenanceBurningHours,
                MaintenanceDate,
                MaintenanceRemainingBurningHours,
                ManualModeAvailable,
                MaxPressure,
                MaxPressureOffset,
                MinPressure,
                MinPressureOffset,
                NominalPower,
                NoStartWarning,
                Offset,
                OpenWindowDetection,
                OpenWindowTriggerDropTime,
                OpenWindowTriggerTempDrop,
                PatternId,
                PresenceDetection,
                PresenceTimeout,
                RemoteConfiguration,
                StepsConnected,
                ThermostatClockPrivilege,
                ThermostatModeAvailable,
                ThermostatModeAvailableIntermediate,
                ThermostatPrivilege,
                ThermostatProgram,
                ThermostatProgramEnabled,
                ThermostatSetpoint,
                Volume,
                VolumeCalibrationResult,
                VolumeCalibrationRunning,
                VolumeCalibrationTime,
                Warning,
                //Additional data.
                Middleware.Interfaces.Fire.FanSpeed,
                Middleware.Interfaces.Fire.IsRcHeatMax,
                Middleware.Interfaces.Fire.IsTransducersMax,
                Middleware.Interfaces.Fire.TransducerCalibration,
                Middleware.Interfaces.Fire.TransducerUsedMaster,
                Middleware.Interfaces.Fire.TransducerUsedSlave,
                Middleware.Interfaces.Fire.StepValue,
                Middleware.Interfaces.Fire.RunningMode,
                Middleware.Interfaces.Fire.IsStrip1Used,
                Middleware.Interfaces.Fire.IsStrip2Used,
                Middleware.Interfaces.Fire.IsStrip3Used,
                Middleware.Interfaces.Fire.IsStrip4Used,
                Middleware.Interfaces.Fire.IsAudioUsed,
                Middleware.Interfaces.Fire.IsFpType800,
                Middleware.Interfaces.Fire.IsFpType1050,
                Middleware.Interfaces.Fire.IsFpType1300,
                Middleware.Interfaces.Fire.IsHeatingFlameFollowingMax,
                Middleware.Interfaces.Fire.IsActiveFlueConnected,
                Middleware.Interfaces.Fire.ActiveFlueRestrictor,
                Middleware.Interfaces.Fire.ActiveFluePressureRunning,
                Middleware.Interfaces.Fire.ActiveFlueMinPressureRunning,
                Middleware.Interfaces.Fire.ActiveFlueCO2,
                Middleware.Interfaces.Fire.IsActiveFlueFitnessProgramActive,
                Middleware.Interfaces.Fire.ActiveFluePressureOffset,
                Middleware.Interfaces.Fire.IsActiveFlueTestAcquired,
                Middleware.Interfaces.Fire.ActiveFlueTestFanControl,
                Middleware.Interfaces.Fire.FlameLedTransition,
                HeatingAutoSwitchOff,
                HeatingSwitchOffTime
            );
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// The state is set to Stopped first, so a SetFlushtime that arrives during shutdown
        /// returns at once. ResetFlushTime with no argument then clears FlushTime to zero and halts
        /// the timer before the base stops.
        /// </summary>
        protected override void StopController()
        {
            SetState(State.Stopped);
            ResetFlushTime();

            base.StopController();
        }

        /// <summary>
        /// Both branches simply store the argument in HeatingAutoSwitchOff.Value.
        /// </summary>
        public void IsHeatingAutoSwitchOff(bool isHeatingAutoSwitchOff)
        {
            if (isHeatingAutoSwitchOff)
            {
                HeatingAutoSwitchOff.Value = true;
                return;
            }

            HeatingAutoSwitchOff.Value = false;
        }

        public void CalibrateVolume()
        {
            // The local state is preset only when the device reports the running flag as
            // available, and before the calibration time request is queued, so a quick reply is
            // not overwritten by it.
            if (VolumeCalibrationRunning.Available)
            {
                VolumeCalibrationResult.SetReceivedValue(CalibrationResult.NotAvailable, true);
                VolumeCalibrationTime.SetReceivedValue(0d, true);
                VolumeCalibrationRunning.SetReceivedValue(true, true);
            }

            // The time request is queued whether or not the running flag was available.
            Shared.ScheduledAction(() => UpdateRequest(nameof(VolumeCalibrationTime)));
        }

        /// <summary>
        /// Does nothing unless the controller is Running; otherwise both results are recomputed
        /// from flame state, mode and the no-start warning.
        /// </summary>
        internal void UpdateAvailableModes()
        {
            if (State != State.Running)
            {
                return;
            }

            // If any input is unknown, both results become null rather than false, so no mode is
            // offered from partial data.
            if (!FlameState.HasValue || !FireplaceMode.HasValue || !NoStartWarning.HasValue)
            {
                ManualModeAvailable.SetReceivedValue(null, true);
                ThermostatModeAvailableIntermediate.SetReceivedValue(null, true);

                return;
            }

            bool manualModeAvailable = false;

            // In Thermostat mode manual is offered regardless of flame state; in any other mode it
            // is blocked while the flame is in CoolDown, Flushing or Stopping.
            if (FireplaceMode.Value == NorvaTro.Gfp.Controllers.FireplaceMode.Thermostat)
            {
                manualModeAvailable = true;
            }
            else
            {
                manualModeAvailable = FlameState.Value != NorvaTro.Gfp.Controllers.FlameState.CoolDown &&
                    FlameState.Value != NorvaTro.Gfp.Controllers.FlameState.Flushing &&
                    FlameState.Value != NorvaTro.Gfp.Controllers.FlameState.Stopping;
            }

            // A set NoStartWarning blocks manual mode in every case; for example, Thermostat mode
            // with the warning set gives false.
            manualModeAvailable = manualModeAvailable && !NoStartWarning.Value.Value;

            ManualModeAvailable.SetReceivedValue(manualModeAvailable, true);
            // Thermostat availability also needs the room temperature to be enabled, so it is
            // never true when manual mode is not available.
            ThermostatModeAvailableIntermediate.SetReceivedValue(manualModeAvailable &&
                Gfp.Instance.Room.Temperature.Enabled, true);
        }

        /// <summary>
        /// These virtual requests are meant for derived types that support them; the base versions
        /// only log at Info_1 and send nothing.
        /// </summary>
        internal virtual void RequestActiveFlueSettings()
        {
            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, "De instellingen van de rookkanaal controller kunnen niet opgevraagd worden.");
        }

        internal virtual void RequestElektrischeHaardSettings()
        {
            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, "De setting van de elektrische haard kan niet uitgelezen worden.");
        }

        internal virtual void RequestFirePattern(bool isAutoUpdate)
        {
            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, "Het vuurpatroon van de elektrische haard kan niet uitgelezen worden.");
        }

        internal virtual void ResetActiveFlue()
        {
            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, "De rookkanaal controller kan niet herstart worden.");
        }

        internal virtual void StartActiveFlueMeasure()
        {
            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, "Het periodiek opvragen van de meetwaarden van de rookkanaal controller kan niet gestart worden.");
        }

        internal virtual void StopActiveFlueMeasure()
        {
            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, "Het periodiek opvragen van de meetwaarden van de rookkanaal controller kan niet gestopt worden.");
        }

        internal virtual void UpdateActiveFlueMeasure()
        {
            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, "De meetwaarden van de rookkanaal controller kunnen niet opgevraagd worden.");
        }

        /// <summary>
        /// Runs only when Offset and Factor already hold values. A null gas type falls back to the
        /// enum default, and gas types other than LhGas and Propane leave both values unchanged;
        /// Propane, for example, gives Offset 50 and Factor 0.92.
        /// </summary>
        protected void OnGasTypeChanged()
        {
            if (!Offset.HasValue || !Factor.HasValue)
            {
                return;
            }

            switch (GasType.Value.GetValueOrDefault())
            {
                case Controllers.GasType.LhGas:
                    Offset.Value = offsetLHGas;
                    Factor.Value = factorLHGas;
                    break;

                case Controllers.GasType.Propane:
                    Offset.Value = offsetPropane;
                    Factor.Value = factorPropane;
                    break;
            }
        }

        /// <summary>
        /// Merges a device-reported flush time in seconds with the local countdown, and is ignored
        /// unless the controller is Running.
        /// </summary>
        protected void SetFlushtime(int time)
        {
            if (State != State.Running)
            {
                return;
            }

            TimeSpan? flushTime = FlushTime.Value;

            Logging.Log(this, 1u, 0u, $"{Component.Onbekend}", LogLevel.Info_1, $"Flushtime set: {time}");

            // An unknown local value counts as zero, so the first positive report starts the
            // countdown.
            if (flushTime == null)
            {
                flushTime = TimeSpan.FromSeconds(0);
            }

            // Starting from zero, the timer is armed for one second and the reported time is taken
            // as is.
            if (flushTime.Value.TotalSeconds == 0d && 0 < time)
            {
                flushTimer.Change(1000, -1);
                FlushTime.SetReceivedValue(TimeSpan.FromSeconds(time), true);
                return;
            }

            if (0 < time)
            {
                // A gap of more than 10 s restarts the countdown from the report: local 120 with a
                // report of 100 resets to 100 and clears the correction.
                if (Math.Abs(flushTime.Value.TotalSeconds - time) > MaxFlushtimeDeviation)
                {
                    ResetFlushTime(time);
                }
                else if (flushTime.Value.TotalSeconds > time)
                {
                    flushTimeCorrection -= MaxFlushtimeDeviation;
                }
                else if (flushTime.Value.TotalSeconds < time)
                {
                    flushTimeCorrection += MaxFlushtimeDeviation;
                }
            }
            else if (time == 0)
            {
                ResetFlushTime();
            }
        }

        /// <summary>
        /// Sets FlushTime to the given seconds and clears the correction. A zero time disarms the
        /// timer (-1 is an infinite due time); any other value arms a single one-second tick.
        /// </summary>
        protected void ResetFlushTime(int time = 0)
        {
            FlushTime.SetReceivedValue(TimeSpan.FromSeconds(time), true);
            flushTimeCorrection = 0;

            flushTimer.Change(time == 0 ? -1 : 1000, -1);
        }

        /// <summary>
        /// Each tick removes one second and re-arms with 1000 plus the correction. At zero it does
        /// not re-arm, so a 3 s flush takes three ticks and then stops at 0.
        /// </summary>
        private void FlushtimeElapesed()
        {
            if (FlushTime.Value.Value.TotalSeconds > 0d)
            {
                FlushTime.SetReceivedValue(FlushTime.Value.Value.Subtract(TimeSpan.FromSeconds(1)), true);
                flushTimer.Change(1000 + flushTimeCorrection, -1);
            }
        }

        #endregion Methods
    }
}
