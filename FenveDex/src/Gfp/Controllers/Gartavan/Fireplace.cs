/*
 * Runs one gas fireplace controller that keeps a set of GfpProperty values in step with the device
 * over a scheduled network link. Reads are driven by a one-shot status timer. Each GetStatus reply
 * is handled by StatusUpdateReceived, which maps the device mode onto FireplaceMode, FlameState,
 * PatternId and Volume and then re-arms the timer. User writes reach UpdateRequest, which queues a
 * matching NetworkScheduler callback; every callback ends with NetworkScheduler.Complete for its
 * id. StartController and StopController attach and detach the reply handlers on shared
 * singletons, and a second timer limits how long a volume calibration may run.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.NetworkDrivers.WiFiIpAdapter.Contracts;
using NorvaTro.Gfp.Services;
using static NorvaTro.Gfp.Controllers.Gfp;

#nullable enable

namespace NorvaTro.Gfp.Controllers.Gartavan
{
	/// <summary>
	/// Controller variant that talks to the device through the GetStatus, GetIdentification,
	/// GetConfiguration, GetDiagnostics and GetMaintenance singletons plus its own RunCalibration
	/// and SetMaintenance instances.
	/// </summary>
	internal class Fireplace : NorvaTro.Gfp.Controllers.Fireplace
	{
		/// <summary>
		/// Delay in milliseconds before the next status poll once a status reply has been handled,
		/// so a running controller polls about every 10 seconds.
		/// </summary>
		private const int StatusUpdateInterval = 10 * 1000;
		/// <summary>
		/// Longer 16-second delay used after a command is sent. This gives the device time to act
		/// before its state is read back, so the display does not jump back to the old value.
		/// </summary>
		private const int StatusUpdateCommandInterval = 16 * 1000;

		/// <summary>
		/// Hours value written when maintenance by burning hours is switched off. It is also the
		/// largest value a 16-bit unsigned field can hold.
		/// </summary>
		internal const uint MaintenanceDisabledFromRunningHours = 65535;
		/// <summary>
		/// Read-side threshold: a next-maintenance date whose year is not below this counts as "no
		/// date maintenance", so MaintenanceDate.Enabled becomes false.
		/// </summary>
		internal const int MaintenanceDisabledFromYear = 2095;

		/// <summary>
		/// PatternId value that stands for eco mode; StatusUpdateReceived, SetVolume and
		/// SetSystemMode all compare against it.
		/// </summary>
		private const int EcoModeId = 2;
		/// <summary>
		/// PatternId reported for every device mode other than eco.
		/// </summary>
		private const int SteadyModeId = 0;

		/// <summary>
		/// Set while a command's 16-second wait is pending, so RefreshController does not bring the
		/// next poll forward. It is cleared when a status reply arrives.
		/// </summary>
		private bool blockStatusUpdates;
		/// <summary>
		/// Guards RefreshController so at most one quick 100 ms poll is scheduled until the next
		/// status reply clears it.
		/// </summary>
		private bool statusUpdating;

		/// <summary>
		/// Persisted record of this fireplace; its FireplaceName seeds the property and is written
		/// back on rename.
		/// </summary>
		private readonly IStoredFp storedFp;
		/// <summary>
		/// One-shot status poll timer. It has no period, so each poll happens only because
		/// StartStatusUpdateTimer re-arms it.
		/// </summary>
		private readonly Timer statusUpdateTimer;
		/// <summary>
		/// Watchdog for a volume calibration. If it fires before the calibration reply arrives, the
		/// calibration is ended as SuccessWithoutTime.
		/// </summary>
		private readonly Timer volumeCalibrationTimer;
		/// <summary>
		/// Last known controller type bit field. IdentificationReceived loads it, and
		/// SetSyctemConfiguration edits bit 0 for StepsConnected and bit 3 for Logburner before
		/// writing it back.
		/// </summary>
		private uint mainControllerType;
		private readonly RunCalibration runCalibration = new RunCalibration();
		private readonly SetMaintenance setMaintenance = new SetMaintenance();

		internal Fireplace(IStoredFp storedFp)
		{
			this.storedFp = storedFp;

			BurnerType = new GfpProperty<NorvaTro.Gfp.Controllers.BurnerType?>(nameof(BurnerType));
			// Properties given WriteRequest and UpdateRequest can be changed from the app and
			// reach the device through UpdateRequest. Those given null as the second argument, or
			// marked ReadOnly, are only filled from device replies.
			ControlDisabled = new GfpProperty<bool?>(nameof(ControlDisabled), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			EndShape = new GfpProperty<int?>(nameof(EndShape));
			EndVolume = new GfpProperty<int?>(nameof(EndVolume));
			EndWidth = new GfpProperty<uint>(nameof(EndWidth));
			Error = new GfpProperty<bool?>(nameof(Error), null, UpdateRequest, 0, 0, AccessLevel.User, false, true) { ReadOnly = true };
			Factor = new GfpProperty<double?>(nameof(Factor));
			FirechagnedMaxTime = new GfpProperty<int?>(nameof(FirechagnedMaxTime));
			FireplaceMode = new GfpProperty<NorvaTro.Gfp.Controllers.FireplaceMode?>(nameof(FireplaceMode), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			FireplaceName = new GfpProperty<string?>(nameof(FireplaceName), WriteRequest, UpdateRequest, 0, 24, AccessLevel.User, false, true);
			Flame = new GfpProperty<bool?>(nameof(Flame));
			FlameShape = new GfpProperty<int?>(nameof(FlameShape));
			FlameState = new GfpProperty<NorvaTro.Gfp.Controllers.FlameState?>(nameof(FlameState), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			FlameWidthSteps = new GfpProperty<StepType>(nameof(FlameWidthSteps)) { ReadOnly = true };
			FlushTime = new GfpProperty<TimeSpan?>(nameof(FlushTime)) { ReadOnly = true };
			FlushTimeSetting = new GfpProperty<uint?>(nameof(FlushTimeSetting));
			GasType = new GfpProperty<NorvaTro.Gfp.Controllers.GasType?>(nameof(GasType), null, UpdateRequest, 0, 0, AccessLevel.User, false, true) { ReadOnly = true };
			IgniteShape = new GfpProperty<int?>(nameof(IgniteShape));
			IgniteVolume = new GfpProperty<int?>(nameof(IgniteVolume));
			IgniteWidth = new GfpProperty<uint>(nameof(IgniteWidth));
			InteractionTimeout = new GfpProperty<int?>(nameof(InteractionTimeout), WriteRequest, UpdateRequest, 1, 24, AccessLevel.User, false, true);
			Logburner = new GfpProperty<bool?>(nameof(Logburner), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			Maintenance = new GfpProperty<bool?>(nameof(Maintenance));
			MaintenanceBurningHours = new GfpProperty<uint?>(nameof(MaintenanceBurningHours), WriteRequest, UpdateRequest, 500, 2500, AccessLevel.User, false, true);
			MaintenanceDate = new GfpProperty<DateTime?>(nameof(MaintenanceDate), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			MaintenanceRemainingBurningHours = new GfpProperty<uint?>(nameof(MaintenanceRemainingBurningHours), null, null, 0, 0, AccessLevel.User, false, true);
			ManualModeAvailable = new GfpProperty<bool?>(nameof(ManualModeAvailable), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			MaxPressure = new GfpProperty<double?>(nameof(MaxPressure));
			MaxPressureOffset = new GfpProperty<double?>(nameof(MaxPressureOffset));
			MinPressure = new GfpProperty<double?>(nameof(MinPressure));
			MinPressureOffset = new GfpProperty<double?>(nameof(MinPressureOffset));
			NominalPower = new GfpProperty<double?>(nameof(NominalPower), WriteRequest, UpdateRequest, 1, 18, AccessLevel.User, false, true);
			NoStartWarning = new GfpProperty<bool?>(nameof(NoStartWarning), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			Offset = new GfpProperty<uint?>(nameof(Offset));
			OpenWindowDetection = new GfpProperty<bool?>(nameof(OpenWindowDetection));
			OpenWindowTriggerDropTime = new GfpProperty<int?>(nameof(OpenWindowTriggerDropTime));
			OpenWindowTriggerTempDrop = new GfpProperty<double?>(nameof(OpenWindowTriggerTempDrop));
			PatternId = new GfpProperty<int?>(nameof(PatternId), WriteRequest, UpdateRequest, 0, 2, AccessLevel.User, false, true);
			PresenceDetection = new GfpProperty<bool?>(nameof(PresenceDetection));
			PresenceTimeout = new GfpProperty<int?>(nameof(PresenceTimeout));
			RemoteConfiguration = new GfpProperty<NorvaTro.Gfp.Controllers.RemoteConfiguration?>(nameof(RemoteConfiguration));
			StepsConnected = new GfpProperty<bool?>(nameof(StepsConnected), WriteRequest, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			ThermostatClockPrivilege = new GfpProperty<bool?>(nameof(ThermostatClockPrivilege));
			ThermostatModeAvailable = new GfpProperty<bool>(nameof(ThermostatModeAvailable), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			ThermostatModeAvailableIntermediate =
				new GfpProperty<bool?>(nameof(ThermostatModeAvailableIntermediate), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			ThermostatPrivilege = new GfpProperty<bool?>(nameof(ThermostatPrivilege));
			ThermostatProgram = new GfpProperty<IDictionary<DayOfWeek, ClockThermostatDay>>(nameof(ThermostatProgram));
			ThermostatProgramEnabled = new GfpProperty<bool?>(nameof(ThermostatProgramEnabled));
			ThermostatSetpoint = new GfpProperty<double?>(nameof(ThermostatSetpoint), WriteRequest, UpdateRequest, 5, 27, AccessLevel.User, false, true);
			Volume = new GfpProperty<int?>(nameof(Volume), WriteRequest, UpdateRequest, 0, 100, AccessLevel.User, false, true, AdjustGetVolume, AdjustReceivedVolume);
			VolumeCalibrationResult = new GfpProperty<CalibrationResult?>(nameof(VolumeCalibrationResult), null, UpdateRequest, 0, 0, AccessLevel.Dealer, false, true) { ReadOnly = true };
			VolumeCalibrationRunning = new GfpProperty<bool?>(nameof(VolumeCalibrationRunning), null, UpdateRequest, 0, 0, AccessLevel.Dealer, false, true) { ReadOnly = true };
			VolumeCalibrationTime = new GfpProperty<double?>(nameof(VolumeCalibrationTime), null, UpdateRequest, 0, 0, AccessLevel.Dealer, false, true) { ReadOnly = true };
			Warning = new GfpProperty<bool?>(nameof(Warning), null, UpdateRequest, 0, 0, AccessLevel.User, false, true);
			// These properties are assigned on Middleware.Interfaces.Fire rather than on this
			// controller, so creating a controller replaces them there.
			Middleware.Interfaces.Fire.FanSpeed = new GfpProperty<uint>(nameof(Middleware.Interfaces.Fire.FanSpeed));
			Middleware.Interfaces.Fire.IsRcHeatMax = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsRcHeatMax));
			Middleware.Interfaces.Fire.IsTransducersMax = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsTransducersMax));
			Middleware.Interfaces.Fire.TransducerCalibration = new GfpProperty<int>(nameof(Middleware.Interfaces.Fire.TransducerCalibration));
			Middleware.Interfaces.Fire.TransducerUsedMaster = new GfpProperty<ActiveTransducer>(nameof(Middleware.Interfaces.Fire.TransducerUsedMaster));
			Middleware.Interfaces.Fire.TransducerUsedSlave = new GfpProperty<ActiveTransducer>(nameof(Middleware.Interfaces.Fire.TransducerUsedSlave));
			// StepValue is the only one of these that can be written; UpdateRequest sends it
			// through SetStepValue as a wide or narrow flame command.
			Middleware.Interfaces.Fire.StepValue = new GfpProperty<uint>(nameof(Middleware.Interfaces.Fire.StepValue), WriteRequest, UpdateRequest, 0, 1, AccessLevel.User, false, true);
			Middleware.Interfaces.Fire.RunningMode = new GfpProperty<RunningMode>(nameof(Middleware.Interfaces.Fire.RunningMode));
			Middleware.Interfaces.Fire.IsStrip1Used = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsStrip1Used));
			Middleware.Interfaces.Fire.IsStrip2Used = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsStrip2Used));
			Middleware.Interfaces.Fire.IsStrip3Used = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsStrip3Used));
			Middleware.Interfaces.Fire.IsStrip4Used = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsStrip4Used));
			Middleware.Interfaces.Fire.IsAudioUsed = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsAudioUsed));
			Middleware.Interfaces.Fire.IsFpType800 = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsFpType800));
			Middleware.Interfaces.Fire.IsFpType1050 = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsFpType1050));
			Middleware.Interfaces.Fire.IsFpType1300 = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsFpType1300));
			Middleware.Interfaces.Fire.IsHeatingFlameFollowingMax = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsHeatingFlameFollowingMax));
			Middleware.Interfaces.Fire.ActiveFluePressureRunning = new GfpProperty<uint>(nameof(Middleware.Interfaces.Fire.ActiveFluePressureRunning));
			Middleware.Interfaces.Fire.ActiveFlueMinPressureRunning = new GfpProperty<uint>(nameof(Middleware.Interfaces.Fire.ActiveFlueMinPressureRunning));
			Middleware.Interfaces.Fire.IsActiveFlueConnected = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsActiveFlueConnected));
			Middleware.Interfaces.Fire.ActiveFlueRestrictor = new GfpProperty<uint>(nameof(Middleware.Interfaces.Fire.ActiveFlueRestrictor));
			Middleware.Interfaces.Fire.ActiveFlueCO2 = new GfpProperty<double>(nameof(Middleware.Interfaces.Fire.ActiveFlueCO2));
			Middleware.Interfaces.Fire.IsActiveFlueFitnessProgramActive = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsActiveFlueFitnessProgramActive));
			Middleware.Interfaces.Fire.ActiveFluePressureOffset = new GfpProperty<int>(nameof(Middleware.Interfaces.Fire.ActiveFluePressureOffset));
			Middleware.Interfaces.Fire.IsActiveFlueTestAcquired = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsActiveFlueTestAcquired));
			Middleware.Interfaces.Fire.ActiveFlueTestFanControl = new GfpProperty<double>(nameof(Middleware.Interfaces.Fire.ActiveFlueTestFanControl));
			Middleware.Interfaces.Fire.IsActiveFlueSensorTestRunning = new GfpProperty<bool>(nameof(Middleware.Interfaces.Fire.IsActiveFlueSensorTestRunning));
			Middleware.Interfaces.Fire.FlameLedTransition = new GfpProperty<MoodEditTransition>(nameof(Middleware.Interfaces.Fire.FlameLedTransition));

			HeatingAutoSwitchOff = new GfpProperty<bool>(nameof(HeatingAutoSwitchOff));
			HeatingSwitchOffTime = new GfpProperty<uint>(nameof(HeatingSwitchOffTime));

			AddDisposableProperties();
			// Seed values shown before any device reply arrives. Thermostat mode and privilege
			// start as available, and the name comes from storage until identification supplies
			// the device's own name.
			ControlDisabled.SetReceivedValue(false);
			FireplaceName.SetReceivedValue(storedFp.FireplaceName);
			ThermostatModeAvailable.SetReceivedValue(true);
			ThermostatModeAvailableIntermediate.SetReceivedValue(true);
			ThermostatPrivilege.SetReceivedValue(true);
			ThermostatProgramEnabled.SetReceivedValue(false);
			// The callback runs on a thread-pool thread and only queues ReadStatus through the
			// scheduler, so the actual read shares the network link with other callbacks. Ticks
			// after the controller has left Running are ignored.
			statusUpdateTimer = new Timer(_ => {
				if (State == State.Running)
					NetworkScheduler.RequestCallback(ReadStatus, SchedulerPriority.Prio_Gartavan);
			});
			// Created without a due time, so it stays idle until ReadVolumeCalibration or
			// StopController calls Change.
			volumeCalibrationTimer = new Timer(OnVolumeCalibrationTimerElapsed);
			AddDisposables(statusUpdateTimer, volumeCalibrationTimer);
		}

		/// <summary>
		/// Requests a fast poll (100 ms) when the base class refreshes. It skips this when not
		/// Running or while a command's delayed read is pending, and statusUpdating stops
		/// duplicates until the next status reply resets it.
		/// </summary>
		protected override void RefreshController()
		{
			base.RefreshController();
			if (State != State.Running || blockStatusUpdates)
				return;

			if (!statusUpdating)
			{
				statusUpdating = true;
				Controllers.Shared.ScheduledAction(() => StartStatusUpdateTimer(100));
			}
		}

		/// <summary>
		/// Handlers are attached to shared singletons, so each one added here must be removed in
		/// StopController. Otherwise a restart would deliver every reply twice. The first status
		/// read is queued at once at Prio_40.
		/// </summary>
		protected override void StartController()
		{
			base.StartController();

			runCalibration.DataReceived += ReadVolumeCalibrationCompleted;
			GetConfiguration.Instance.DataReceived += ConfigurationReceived;
			GetDiagnostics.Instance.DataReceived += ReadDiagnosticsCompleted;
			GetIdentification.Instance.DataReceived += IdentificationReceived;
			GetMaintenance.Instance.DataReceived += ReadMaintenanceCompleted;
			GetStatus.Instance.DataReceived += StatusUpdateReceived;
			FireplaceName.PropertyChanged += UpdateFireplaceName;

			NetworkScheduler.RequestCallback(ReadStatus, SchedulerPriority.Prio_40);
		}

		/// <summary>
		/// Both timers are halted first. If a calibration was still running, the watchdog is then
		/// fired immediately with a due time of 0, so VolumeCalibrationRunning is reset to false
		/// and a SuccessWithoutTime result is recorded instead of leaving the calibration pending.
		/// </summary>
		protected override void StopController()
		{
			base.StopController();
			statusUpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
			volumeCalibrationTimer.Change(Timeout.Infinite, Timeout.Infinite);
			runCalibration.DataReceived -= ReadVolumeCalibrationCompleted;
			GetConfiguration.Instance.DataReceived -= ConfigurationReceived;
			GetDiagnostics.Instance.DataReceived -= ReadDiagnosticsCompleted;
			GetIdentification.Instance.DataReceived -= IdentificationReceived;
			GetMaintenance.Instance.DataReceived -= ReadMaintenanceCompleted;
			GetStatus.Instance.DataReceived -= StatusUpdateReceived;
			FireplaceName.PropertyChanged -= UpdateFireplaceName;

			if (VolumeCalibrationRunning.Value == true)
				volumeCalibrationTimer.Change(0, Timeout.Infinite);
		}

		/// <summary>
		/// Persists the new name and passes the stored record to FpScan so the renamed fireplace is
		/// reflected there.
		/// </summary>
		private void UpdateFireplaceName(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
		{
			storedFp.FireplaceName = FireplaceName.Value;
			FpScan.Instance.ChangeFireplaceName(storedFp);
		}

		/// <summary>
		/// Routes a property change to the callback that writes it. Changes to PatternId,
		/// FireplaceMode, Volume and StepValue also push the next poll out to 16 seconds with
		/// blockStatusUpdates set, so a poll that comes too soon does not overwrite the value just
		/// sent. Names without a case, and any request while not Running, are only logged.
		/// </summary>
		protected override void UpdateRequest(string name)
		{
			base.UpdateRequest(name);
			if (State != State.Running)
			{
				Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{nameof(State)} = {State}");
				return;
			}

			switch (name)
			{
				// PatternId and FireplaceMode share SetSystemState because an eco pattern is sent
				// as a mode command, not as a separate setting.
				case nameof(PatternId):
				case nameof(FireplaceMode):
					StartStatusUpdateTimer(StatusUpdateCommandInterval, true);
					NetworkScheduler.RequestCallback(SetSystemState, SchedulerPriority.Prio_Gartavan);
					break;
				case nameof(Volume):
					StartStatusUpdateTimer(StatusUpdateCommandInterval, true);
					NetworkScheduler.RequestCallback(SetVolume, SchedulerPriority.Prio_Gartavan);
					break;
				case nameof(VolumeCalibrationTime):
					NetworkScheduler.RequestCallback(ReadVolumeCalibration, SchedulerPriority.Prio_Gartavan);
					break;
				case nameof(FireplaceName):
					NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e, FireplaceName,
						ItcExtraIds.SystemName), SchedulerPriority.Prio_Gartavan);
					break;
				case nameof(InteractionTimeout):
					NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e, InteractionTimeout,
						IOTCM_ITCCONFIGITEMID.ITCCFG_AUTOSWOFF), SchedulerPriority.Prio_Gartavan);
					break;
				// Both flags live in the same controller-type word, so either change rewrites the
				// whole word through SetSyctemConfiguration.
				case nameof(Logburner):
				case nameof(StepsConnected):
					NetworkScheduler.RequestCallback(SetSyctemConfiguration, SchedulerPriority.Prio_Gartavan);
					break;
				// Date and hours are always written together by WriteMaintenance, whichever of the
				// two changed.
				case nameof(MaintenanceDate):
				case nameof(MaintenanceBurningHours):
					NetworkScheduler.RequestCallback(WriteMaintenance, SchedulerPriority.Prio_Gartavan);
					break;
				case nameof(NominalPower):
					NetworkScheduler.RequestCallback((s, e) => Shared.WriteProperty(this, e, NominalPower,
						ItcExtraIds.MaxSystemPower, 10), SchedulerPriority.Prio_Gartavan);
					break;
				case nameof(ThermostatSetpoint):
					NetworkScheduler.RequestCallback(SetThermostatSetpoint, SchedulerPriority.Prio_Gartavan);
					break;
				case nameof(Middleware.Interfaces.Fire.StepValue):
					StartStatusUpdateTimer(StatusUpdateCommandInterval, true);
					NetworkScheduler.RequestCallback(SetStepValue, SchedulerPriority.Prio_Gartavan);
					break;
				default:
					Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Error_1, $"{nameof(name)} = {name}");
					break;
			}
		}

		/// <summary>
		/// Rounds the current Volume to the nearest quarter for reading. For example, 12 gives 0,
		/// 40 gives 50, 62 gives 50 and 90 gives 100. A missing value counts as 0.
		/// </summary>
		private int? AdjustGetVolume()
		{
			var val = Volume.Value.GetValueOrDefault();
			if (val < 12.5)
				return 0;

			if (val < 37.5)
				return 25;

			if (val < 62.5)
				return 50;

			if (val < 87.5)
				return 75;

			return 100;
		}

		/// <summary>
		/// Keeps the current Volume when a received value lies within 12 of it, so rounding by the
		/// device does not make the value jitter. For example, with a current 50, a reply of 55
		/// keeps 50 while 75 is taken. With no current value, the received one is used as is.
		/// </summary>
		private int? AdjustReceivedVolume(int? value)
		{
			if (Volume.HasValue)
			{
				if (Math.Abs(value!.Value - Volume.Value!.Value) < 12.5)
					return Volume.Value;
			}

			return value;
		}

		/// <summary>
		/// Re-arms the one-shot poll timer and sets blockStatusUpdates. A plain reschedule
		/// (ignoreNotifications false) clears the block; command paths pass true to hold off quick
		/// polls until the reply.
		/// </summary>
		private void StartStatusUpdateTimer(int interval, bool ignoreNotifications = false)
		{
			if (State != State.Running)
				return;

			blockStatusUpdates = ignoreNotifications;
			statusUpdateTimer.Change(interval, Timeout.Infinite);
		}

		/// <summary>
		/// Rebuilds the controller-type word from StepsConnected (bit 0, mask 0x1) and Logburner
		/// (bit 3, mask 0x8) and writes it as ITCCFG_FPCNTTYPE. If either flag is null, nothing is
		/// written but both requests are still marked complete.
		/// </summary>
		private async void SetSyctemConfiguration(object? sender, long id)
		{
			try
			{
				if (State == State.Running)
				{
					var valueStepsConnected = StepsConnected.Get();
					var valueLogburner = Logburner.Get();
					if (valueStepsConnected != null && valueLogburner != null)
					{
						if (valueStepsConnected.Value)
						{
							// Example: a word of 0x30 with steps connected becomes 0x31.
							mainControllerType |= 0x1;
						}
						else
						{
							mainControllerType &= 0xFE;
						}

						if (valueLogburner.Value)
						{
							mainControllerType |= 0x8;
						}
						else
						{
							mainControllerType &= 0xF7;
						}

						await SetConfigurationItem.Instance.WriteConfigItem(IOTCM_ITCCONFIGITEMID.ITCCFG_FPCNTTYPE, mainControllerType);
					}
					else
					{
						Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1,
									$"{StepsConnected.Name} is null en/of {Logburner.Name} is null");
					}

					StepsConnected.UpdateRequestComplete();
					Logburner.UpdateRequestComplete();
				}
			}
			catch (NotSupportedException e)
			{
				// A NotSupportedException is reported as WriteBeforeRead. The finally block still
				// releases the scheduler slot.
				SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, e.Message));
			}
			finally
			{
				// Must run on every path, or the scheduler would keep waiting on this id.
				NetworkScheduler.Complete(id);
			}
		}

		/// <summary>
		/// First step of a mode change. Off shows Stopping and sends SystemOff. Manual sends
		/// SystemOn, showing Starting, only when the device reports OFF; in the other reported
		/// modes the change is just logged. In every case with a non-null mode, SetSystemMode is
		/// queued as a separate callback to send the mode command itself.
		/// </summary>
		private async void SetSystemState(object? sender, long id)
		{
			try
			{
				if (State == State.Running)
				{
					var valueFireplaceMode = FireplaceMode.Get();
					if (valueFireplaceMode != null)
					{
						switch (valueFireplaceMode.Value)
						{
							case NorvaTro.Gfp.Controllers.FireplaceMode.Off:
								// FlameState is set locally before the command so the display
								// changes at once; the next status reply replaces it.
								FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.Stopping);
			    				await SendUserRequest.Instance.WriteUserRequest(IOTCM_FPCMD.ITC_FPCMD_SystemOff, 0);
								break;
							case NorvaTro.Gfp.Controllers.FireplaceMode.Manual:
								switch (GetStatus.Instance.StatusFPMode)
			    				{
									case ITC_MODES.ITCMODE_OFF:
										FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.Starting);
										await SendUserRequest.Instance.WriteUserRequest(IOTCM_FPCMD.ITC_FPCMD_SystemOn, 0);
										break;
									case ITC_MODES.ITCMODE_MANUAL:
										Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1,
											"De haard is ingeschakeld en gaat van handmatige- naar eco modus.");
										break;
									case ITC_MODES.ITCMODE_ECO:
										Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1,
											"De haard is ingeschakeld en gaat van eco- naar handmatige modus.");
										break;
									case ITC_MODES.ITCMODE_THERMOSTAT:
										Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1,
											"De haard is ingeschakeld en gaat van thermostaat- naar handmatige modus.");
										break;
									default:
										Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1,
											$"{nameof(GetStatus.Instance.StatusFPMode)} '{GetStatus.Instance.StatusFPMode}' wordt niet ondersteund.");
										break;
			    				}
			    				break;
			    			case NorvaTro.Gfp.Controllers.FireplaceMode.Thermostat:
								// No SystemOn is sent for thermostat. Only the manual and eco
								// states are logged as transitions, and any other device state
								// lands in the warning branch.
								switch (GetStatus.Instance.StatusFPMode)
			    				{
									case ITC_MODES.ITCMODE_MANUAL:
										Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1,
											"De haard is ingeschakeld en gaat van handmatige- naar thermostaat modus.");
										break;
									case ITC_MODES.ITCMODE_ECO:
										Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1,
											"De haard is ingeschakeld en gaat van eco- naar thermostaat modus.");
										break;
									default:
										Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1,
											$"{nameof(GetStatus.Instance.StatusFPMode)} '{GetStatus.Instance.StatusFPMode}' wordt niet ondersteund.");
										break;
			    				}
								break;
							default:
								Logging.Log(string.Empty, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{nameof(FireplaceMode)} {valueFireplaceMode} wordt niet ondersteund.");
								break;
						}
						// The mode value is captured now, so SetSystemMode acts on the mode read
						// here even if the property changes before it runs.
						NetworkScheduler.RequestCallback((s, e) => SetSystemMode(s, e, valueFireplaceMode.Value), SchedulerPriority.Prio_Gartavan);
					}
					else
					{
						Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1,
									$"{FireplaceMode.Name} is null");
					}
				}
			}
			catch (NotSupportedException e)
			{
				SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, e.Message));
			}
			finally
			{
				NetworkScheduler.Complete(id);
			}
		}

		/// <summary>
		/// Sends the mode command queued by SetSystemState. For Manual, PatternId decides between
		/// ActivateEcoMode (PatternId 2) and ActivateManualMode. Thermostat sends
		/// ActivateThermostatMode with 0, and Off does nothing more. FireplaceMode and PatternId
		/// are marked complete even when PatternId is null.
		/// </summary>
		private async void SetSystemMode(object? sender, long id, NorvaTro.Gfp.Controllers.FireplaceMode mode)
		{
			try
			{
				if (State == State.Running)
				{
					var patternId = PatternId.Get();
					if (patternId != null)
					{
						var isEcoMode = patternId.Value == EcoModeId;
						switch (mode)
						{
							case NorvaTro.Gfp.Controllers.FireplaceMode.Off:
								Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1, $"Geen implementatie.");
								break;
							case NorvaTro.Gfp.Controllers.FireplaceMode.Manual:
								if (isEcoMode)
								{
									await SendUserRequest.Instance.WriteUserRequest(IOTCM_FPCMD.ITC_FPCMD_ActivateEcoMode, 0);
								}
								else
								{
									await SendUserRequest.Instance.WriteUserRequest(IOTCM_FPCMD.ITC_FPCMD_ActivateManualMode, 0);
								}

								break;
							case NorvaTro.Gfp.Controllers.FireplaceMode.Thermostat:
								await SendUserRequest.Instance.WriteUserRequest(IOTCM_FPCMD.ITC_FPCMD_ActivateThermostatMode, 0);
								break;
							default:
								Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{nameof(FireplaceMode)} '{mode}' wordt niet ondersteund.");
								break;
						}
					}
					else
					{
						Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1,
									$"{PatternId.Name} is null");
					}

					FireplaceMode.UpdateRequestComplete();
					PatternId.UpdateRequestComplete();
				}
			}
			catch (NotSupportedException e)
			{
				SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, e.Message));
			}
			finally
			{
				NetworkScheduler.Complete(id);
			}
		}

		/// <summary>
		/// Writes date and hours as one pair. When a side is disabled, it is replaced by a value
		/// the device treats as off: the far-future default date, whose year is above
		/// MaintenanceDisabledFromYear, or MaintenanceDisabledFromRunningHours. After a successful
		/// write, remaining hours are set to the written hours and the four maintenance statistics
		/// are zeroed; after a failure, the remaining hours are cleared.
		/// </summary>
		private async void WriteMaintenance(object? sender, long id)
		{
			try
			{
				if (State == State.Running)
				{
					// Onderhoud daten is nooit in het verleden
					// Bij alleen onderhoud uren activeren, default waarde gebruiken
					var newDateTime = MaintenanceDate.Enabled ? MaintenanceDate.Get()! : new DateTime(2099, 12, 31);
					// Wanneer alleen de datum geactiveerd wordt, maximaal toegestane uren gebruiken
					var valueMaintenanceBurningHours =
						MaintenanceBurningHours.Enabled ? MaintenanceBurningHours.Get(false) : MaintenanceDisabledFromRunningHours;
					var succeeded = false;
					if (newDateTime != null && valueMaintenanceBurningHours != null)
					{
						succeeded = await setMaintenance.Write(newDateTime.Value, valueMaintenanceBurningHours.Value);
					}
					else
					{
						Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1,
									$"{MaintenanceBurningHours.Name} is null en/of {MaintenanceDate.Name} is null");
					}

					MaintenanceDate.UpdateRequestComplete();
					MaintenanceBurningHours.UpdateRequestComplete();

					if (succeeded)
					{
						MaintenanceRemainingBurningHours.SetReceivedValue(valueMaintenanceBurningHours!.Value);
						Controllers.Gfp.Instance.Statistics.MaintenanceTotalPower.SetReceivedValue(0U);
						Controllers.Gfp.Instance.Statistics.MaintenanceTotalBurningTime.SetReceivedValue(0U);
						Controllers.Gfp.Instance.Statistics.MaintenanceTotalStandbyTime.SetReceivedValue(0U);
						Controllers.Gfp.Instance.Statistics.MaintenanceTotalControllerOnTime.SetReceivedValue(0U);
					}
					else
					{
						// Clearing the value rather than keeping the old one avoids showing a
						// count that may no longer match the device.
						MaintenanceRemainingBurningHours.SetReceivedValue(null, false);
					}
				}
			}
			catch (NotSupportedException e)
			{
				SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, e.Message));
			}
			finally
			{
				NetworkScheduler.Complete(id);
			}
		}

		/// <summary>
		/// Sends the setpoint in half-degree units through ActivateThermostatMode. For example,
		/// 21.5 becomes 43, and 21.7 becomes 43 because the cast truncates. Sending a setpoint
		/// therefore also switches the device to thermostat mode.
		/// </summary>
		private async void SetThermostatSetpoint(object? sender, long id)
		{
			try
			{
				if (State == State.Running)
				{
					var value = ThermostatSetpoint.Get();
					if (value != null)
					{
						var thermostatSetpoint = (uint) (value.Value * 2);
						await SendUserRequest.Instance.WriteUserRequest(IOTCM_FPCMD.ITC_FPCMD_ActivateThermostatMode, thermostatSetpoint);
					}
					else
					{
						Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1, $"{ThermostatSetpoint.Name} is null");
					}

					ThermostatSetpoint.UpdateRequestComplete();
				}
			}
			catch (NotSupportedException e)
			{
				SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, e.Message));
			}
			finally
			{
				NetworkScheduler.Complete(id);
			}
		}

		/// <summary>
		/// In eco pattern, Volume is sent as an eco level, Volume / 25 + 1 with integer division.
		/// For example, 0 gives 1, 50 gives 3, 60 gives 3 and 100 gives 5. Otherwise the raw volume
		/// goes to FireSetVolume. StatusUpdateReceived turns the eco level back into (level - 1) *
		/// 25, so level 3 reads back as 50.
		/// </summary>
		private async void SetVolume(object? sender, long id)
		{
			try
			{
				if (State == State.Running)
				{
					var patternId = PatternId.Get();
					var volume = Volume.Get();
					if (patternId != null && volume != null)
					{
						if (patternId.Value == EcoModeId)
						{
							var level = volume.Value / 25 + 1;
							await SendUserRequest.Instance.WriteUserRequest(IOTCM_FPCMD.ITC_FPCMD_ActivateEcoMode,
								(uint)level);
						}
						else
						{
							await SendUserRequest.Instance.WriteUserRequest(IOTCM_FPCMD.ITC_FPCMD_FireSetVolume, (uint)volume.Value);
						}
					}
					else
					{
						Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1,
							$"{PatternId.Name} is null en/of {Volume.Name} is null");
					}

					PatternId.UpdateRequestComplete();
					Volume.UpdateRequestComplete();
				}
			}
			catch (NotSupportedException e)
			{
				SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, e.Message));
			}
			finally
			{
				NetworkScheduler.Complete(id);
			}
		}

		/// <summary>
		/// Derives the shared step type: SingleStepBase only when FlameWidthSteps is above NoStep's
		/// value and StepsConnected is true, otherwise NoStep. The UI is notified on the main
		/// thread only when the value actually changes. The return value is always 0.
		/// </summary>
		private int SetFireStepType()
		{
			StepType value;
			if ((int)FlameWidthSteps.Value > 0)
			{
				value = StepsConnected.Value == true
					? StepType.SingleStepBase
					: StepType.NoStep;
			}
			else
			{
				value = StepType.NoStep;
			}

			if (Middleware.Interfaces.Fire.stepType != value)
			{
				Middleware.Interfaces.Fire.stepType = value;
				Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
				{
					Middleware.Interfaces.Fire.NotifyProperty(nameof(Middleware.Interfaces.Fire.StepType));
				});
			}

			return 0;
		}

		/// <summary>
		/// Any StepValue at or above its Max selects FireWide, and anything lower selects
		/// FireNarrow. Volume is first set locally to its Max, so the shown volume matches what the
		/// width change is expected to do before the next status read.
		/// </summary>
		private async void SetStepValue(object? sender, long id)
		{
			try
			{
				if (State == State.Running)
				{
					var value = Middleware.Interfaces.Fire.StepValue.Get();
					var command = value >= Middleware.Interfaces.Fire.StepValue.Max
						? IOTCM_FPCMD.ITC_FPCMD_FireWide
						: IOTCM_FPCMD.ITC_FPCMD_FireNarrow;
					Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1,
						$"Set {Middleware.Interfaces.Fire.StepValue.Name} to {command}");
					Volume.SetReceivedValue((int)Volume.Max);
					await SendUserRequest.Instance.WriteUserRequest(command, 0);
					Middleware.Interfaces.Fire.StepValue.UpdateRequestComplete();
				}
			}
			catch (NotSupportedException e)
			{
				SetError(new ControllersErrorCodeEventArgs(ErrorCode.WriteBeforeRead, e.Message));
			}
			finally
			{
				NetworkScheduler.Complete(id);
			}
		}

		/// <summary>
		/// Loads the controller type and derives step support. When the high nibble of the low byte
		/// is 3 (for example 0x35 &amp; 0xF0 = 0x30), steps are forced on and volume calibration is
		/// hidden. Otherwise StepSupported decides. The name, nominal power and log-burner flag are
		/// then taken from the device, and SetFireStepType is re-run.
		/// </summary>
		private void IdentificationReceived(object? sender, System.EventArgs args)
		{
			mainControllerType = GetIdentification.Instance.SystemMainControllerType;
			if ((mainControllerType & 0xf0) == 0x30)
			{
				StepsConnected.SetReceivedValue(true);
				FlameWidthSteps.SetPrivateValue(StepType.SingleStepBase);
				VolumeCalibrationTime.Available = false;
			}
			else
			{
				StepsConnected.SetReceivedValue(GetIdentification.Instance.StepSupported);
				FlameWidthSteps.SetPrivateValue(GetIdentification.Instance.StepSupported ? StepType.SingleStepBase : StepType.NoStep);
			}

			var systemName = GetIdentification.Instance.SystemName;
			if (string.IsNullOrWhiteSpace(systemName))
			{
				// The name is still applied even when blank; the warning only records it.
				Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Warn_1, "systemName dient NIET leeg te zijn.");
			}

			FireplaceName.SetReceivedValue(systemName);
			NominalPower.SetReceivedValue(GetIdentification.Instance.SystemPower);
			Logburner.SetReceivedValue(GetIdentification.Instance.IsLogBurner);
			SetFireStepType();
		}

		private void ConfigurationReceived(object? sender, System.EventArgs args)
		{
			InteractionTimeout.SetReceivedValue(GetConfiguration.Instance.InteractionTimeout);
		}

		/// <summary>
		/// Watchdog path: if the calibration reply did not arrive in time, the run ends as a
		/// success without a measured time.
		/// </summary>
		private void OnVolumeCalibrationTimerElapsed(object? state)
		{
			VolumeCalibrationResult.SetReceivedValue(CalibrationResult.SuccessWithoutTime);
			VolumeCalibrationRunning.SetReceivedValue(false);
		}

		/// <summary>
		/// Issues the status read. Its result arrives through StatusUpdateReceived, not through
		/// this method, and the scheduler slot is released after the read has been sent.
		/// </summary>
		private async void ReadStatus(object? sender, long id)
		{
			if (State == State.Running)
			{
				await GetStatus.Instance.ReadRequest();
			}

			NetworkScheduler.Complete(id);
		}

		/// <summary>
		/// Arms the 50-second watchdog before starting the calibration, so a reply that never comes
		/// still ends the run. ReadVolumeCalibrationCompleted stops the watchdog when the reply
		/// arrives.
		/// </summary>
		private async void ReadVolumeCalibration(object? sender, long id)
		{
			if (State == State.Running)
			{
				volumeCalibrationTimer.Change(TimeSpan.FromMilliseconds(50000), Timeout.InfiniteTimeSpan);
				await runCalibration.ReadRequest();
			}

			NetworkScheduler.Complete(id);
		}

		/// <summary>
		/// Maps one status reply onto the properties and then continues the poll loop. A fire width
		/// of exactly 100 sets StepValue to Max, and anything else sets it to 0. Volume is taken
		/// from StatusFireVolume except in eco mode, where it comes from the eco setting instead.
		/// </summary>
		private void StatusUpdateReceived(object? sender, System.EventArgs args)
		{
			ThermostatSetpoint.SetReceivedValue(GetStatus.Instance.StatusThermostatSetPoint);
			Middleware.Interfaces.Fire.StepValue.SetReceivedValue((uint)(GetStatus.Instance.StatusFireWidth == 100 ? Middleware.Interfaces.Fire.StepValue.Max : 0));

			var mode = GetStatus.Instance.StatusFPMode;
			// PatternId defaults to eco only for ITCMODE_ECO and to steady for every other mode,
			// including the transitional and error modes.
			var pattenId = mode == ITC_MODES.ITCMODE_ECO ? EcoModeId : SteadyModeId;
			if (mode != ITC_MODES.ITCMODE_ECO)
				Volume.SetReceivedValue(GetStatus.Instance.StatusFireVolume);

			switch (mode)
			{
				case ITC_MODES.ITCMODE_OFF:
					FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.Off);
					FireplaceMode.SetReceivedValue(NorvaTro.Gfp.Controllers.FireplaceMode.Off);
					break;

				case ITC_MODES.ITCMODE_MANUAL:
					FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.On);
					FireplaceMode
						.SetReceivedValue(NorvaTro.Gfp.Controllers.FireplaceMode.Manual);
					break;

				case ITC_MODES.ITCMODE_ECO:
					FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.On);
					FireplaceMode
						.SetReceivedValue(NorvaTro.Gfp.Controllers.FireplaceMode.Manual);
					pattenId = EcoModeId;
					// Example: eco setting 3 gives eco 2 and Volume 50, the inverse of the level
					// that SetVolume sends.
					var eco = GetStatus.Instance.StatusEcoSetting - 1;
					// Alleen hier wordt de waarde voor Volume bepaald vanuit EcoMode
					Volume.SetReceivedValue(eco * 25);
					break;

				case ITC_MODES.ITCMODE_THERMOSTAT:
					FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.On);
					FireplaceMode
						.SetReceivedValue(NorvaTro.Gfp.Controllers.FireplaceMode.Thermostat);
					break;

				case ITC_MODES.ITCMODE_STARTINGFIRE:
					// While the fire is starting, a mode still showing Off is moved to Manual; any
					// other mode is kept.
					if (FireplaceMode.Value == NorvaTro.Gfp.Controllers.FireplaceMode.Off)
						FireplaceMode
							.SetReceivedValue(NorvaTro.Gfp.Controllers.FireplaceMode.Manual);
					FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.Starting);
					break;

				case ITC_MODES.ITCMODE_STOPPINGFIRE:
					FireplaceMode
						.SetReceivedValue(NorvaTro.Gfp.Controllers.FireplaceMode.Off);
					FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.Stopping);
					break;

				case ITC_MODES.ITCMODE_ERROR:
					FireplaceMode
						.SetReceivedValue(NorvaTro.Gfp.Controllers.FireplaceMode.Off);
					FlameState.SetReceivedValue(NorvaTro.Gfp.Controllers.FlameState.Off);
					break;

				// MAXMODES, and any value not listed here, leaves FireplaceMode and FlameState
				// unchanged.
				case ITC_MODES.ITCMODE_MAXMODES:
					break;
			}
			PatternId.SetReceivedValue(pattenId);
			// StepType is announced on every status reply, whether or not it changed, and on the
			// main thread because UI bindings observe it.
			Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
			{
				Middleware.Interfaces.Fire.NotifyProperty(nameof(Middleware.Interfaces.Fire.StepType));
			});

			// NoStartWarning is also written by ReadDiagnosticsCompleted from a different counter,
			// so whichever reply arrives last decides its value.
			NoStartWarning.SetReceivedValue(GetStatus.Instance.ErrorCount != 0);
			UpdateAvailableModes();

			// Both flags are cleared before re-arming, so the next 10-second poll runs and
			// RefreshController may again bring it forward.
			blockStatusUpdates = false;
			statusUpdating = false;
			StartStatusUpdateTimer(StatusUpdateInterval);
		}

		/// <summary>
		/// Any active error sets both NoStartWarning and Error; any active warning sets Warning.
		/// Counts of zero clear them.
		/// </summary>
		private void ReadDiagnosticsCompleted(object? sender, System.EventArgs args)
		{
			bool noStartWarning = GetDiagnostics.Instance.ActualErrorCount > 0;
			NoStartWarning.SetReceivedValue(noStartWarning);
			Error.SetReceivedValue(noStartWarning);

			bool warning = GetDiagnostics.Instance.ActualWarningCount > 0;
			Warning.SetReceivedValue(warning);
		}

		/// <summary>
		/// The date is always stored, but it only counts as enabled when its year is below
		/// MaintenanceDisabledFromYear. This way the far-future value written for "disabled" reads
		/// back as disabled.
		/// </summary>
		private void ReadMaintenanceCompleted(object? sender, System.EventArgs args)
		{
			var maintenanceDate = GetMaintenance.Instance.NextMaintenanceDate();
			MaintenanceDate.SetReceivedValue(maintenanceDate);
			MaintenanceDate.Enabled = maintenanceDate.Year < MaintenanceDisabledFromYear;

			MaintenanceRemainingBurningHours.SetReceivedValue(GetMaintenance.Instance.NextMaintenanceMaxHours);
		}

		/// <summary>
		/// Stops the watchdog first so it cannot also report a result. A negative CalibrationTime
		/// is reported as ErrorFireplaceFlameActive and leaves VolumeCalibrationTime unchanged;
		/// zero or more is stored with SuccessWithTime.
		/// </summary>
		private void ReadVolumeCalibrationCompleted(object? sender, System.EventArgs args)
		{
			volumeCalibrationTimer.Change(Timeout.Infinite, Timeout.Infinite);
			if (runCalibration.CalibrationTime >= 0)
			{
				VolumeCalibrationTime.SetReceivedValue(runCalibration.CalibrationTime);
				VolumeCalibrationResult.SetReceivedValue(CalibrationResult.SuccessWithTime);
			}
			else
			{
				VolumeCalibrationResult.SetReceivedValue(CalibrationResult.ErrorFireplaceFlameActive);
			}

			VolumeCalibrationRunning.SetReceivedValue(false);
		}
	}
}
