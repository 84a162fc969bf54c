using System;
using System.Collections.Generic;
using System.Linq;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Valbetra.Controllers.Honeywell;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Controllers
{
    /// <summary>
    /// Base of the controller-unit data (identification, diagnostics, messages): the subclass per
    /// connection type creates the properties and carries out the requests named here in its
    /// UpdateRequest.
    /// </summary>
    public abstract class FenveDex : Data
    {
        const string UPDATE_POWER_DIAGNOSTICS_REQUEST_NAME = "UpdatePowerDiagnostics";

        FireplaceType fireplaceType;
        ErrorLevelIndicator errorLevelIndicator;
        bool diagnosticAutoUpdate;

        /// <summary>
        /// Set by ResetData and read by the subclass when it handles the "ResetData" request.
        /// </summary>
        protected ResetFlags requestedResetFlags;

        /// <summary>
        /// Set by ClearDiagnosticData: the device whose diagnostic data is cleared, product id plus
        /// sub id.
        /// </summary>
        protected int requestedDiagnosticDevice;

        /// <summary>
        /// Set by a subclass that runs its requests as a super user.
        /// </summary>
        protected bool superUser;

        public event EventHandler<UpdateConfigurationRequest> OnUpdateConfigurationRequest;

        public GfpProperty<double?> ControllerTemperature { get; protected set; }
        public GfpProperty<double> DiagnosticExpectedPressure { get; protected set; }
        public GfpProperty<double?> DiagnosticIcomm { get; protected set; }
        public GfpProperty<double?> DiagnosticIGasValveWidth { get; protected set; }
        public GfpProperty<double?> DiagnosticIonisation { get; protected set; }
        public GfpProperty<double?> DiagnosticIonisationAvg { get; protected set; }
        public GfpProperty<double?> DiagnosticIonisationMax { get; protected set; }
        public GfpProperty<double?> DiagnosticIonisationMin { get; protected set; }
        public GfpProperty<double?> DiagnosticV24 { get; protected set; }
        public GfpProperty<double?> DiagnosticV5 { get; protected set; }
        public GfpProperty<double?> DiagnosticV6 { get; protected set; }
        public GfpProperty<double?> DiagnosticVcore { get; protected set; }
        public GfpProperty<double?> DiagnosticVlin { get; protected set; }
        public GfpProperty<double?> DiagnosticVpower { get; protected set; }
        public GfpProperty<double?> DiagnosticVstep { get; protected set; }
        public GfpProperty<uint> HardwareId { get; protected set; }
        public GfpProperty<DateTime?> InstallationDate { get; protected set; }
        public GfpProperty<string> InterfaceId { get; protected set; }
        public GfpProperty<string> Manufacturer { get; protected set; }
        public GfpProperty<double?> MaxControllerTemperature { get; protected set; }
        public GfpProperty<string> OemFamilyCode { get; protected set; }
        public GfpProperty<string> OemModel { get; protected set; }
        public GfpProperty<string> OemProductId { get; protected set; }
        public GfpProperty<string> OemProductIdNr { get; protected set; }
        public GfpProperty<string> OemReserved { get; protected set; }
        public GfpProperty<string> OemSerialNr { get; protected set; }
        public GfpProperty<string> ProductId { get; protected set; }
        public GfpProperty<DateTime?> ProductionDate { get; protected set; }
        public GfpProperty<double?> RcBatteryVoltage { get; protected set; }
        public GfpProperty<string> SerialNr { get; protected set; }
        public GfpProperty<uint> SoftwareId { get; protected set; }
        public GfpProperty<double?> ThermoCoupleVoltage { get; protected set; }
        public GfpProperty<int?> ThermostatDaysNoHeat { get; protected set; }
        public GfpProperty<int?> ThermostatHoursFullPower { get; protected set; }
        public GfpProperty<string> Uuid { get; protected set; }
        public GfpProperty<string> WifiIpAddress { get; protected set; }
        public GfpProperty<int?> WifiSignalStrength { get; protected set; }

        public FireplaceType FireplaceType
        {
            get => fireplaceType;
            protected set => SetAndNotifyProperty(ref fireplaceType, value);
        }

        /// <summary>
        /// The highest level among the active messages; Healthy when there are none.
        /// </summary>
        public ErrorLevelIndicator ErrorLevelIndicator
        {
            get => errorLevelIndicator;
            protected set => SetAndNotifyProperty(ref errorLevelIndicator, value);
        }

        /// <summary>
        /// While set (a diagnostics page is open), the power diagnostics are requested at once and
        /// again on every refresh.
        /// </summary>
        public bool DiagnosticAutoUpdate
        {
            get => diagnosticAutoUpdate;
            set
            {
                if (SetAndNotifyProperty(ref diagnosticAutoUpdate, value) && value)
                {
                    Request(UPDATE_POWER_DIAGNOSTICS_REQUEST_NAME);
                }
            }
        }

        public void ClearDiagnosticData(SysDiagnoseProductId productId, SysDiagnoseSubId subId)
        {
            Logging.Log(this, $"{nameof(ClearDiagnosticData)} {productId} {subId}");
            Shared.ScheduledAction(() => requestedDiagnosticDevice = (int)productId + (int)subId);
            Request(nameof(ClearDiagnosticData));
        }

        public void ClearGfpErrorHistory() => Request(nameof(ClearGfpErrorHistory));

        public void ResetData(ResetFlags resetFlags)
        {
            Shared.ScheduledAction(() => requestedResetFlags = resetFlags);
            Request(nameof(ResetData));
        }

        public void ResetGfp() => Request(nameof(ResetGfp));

        public void SyncRealtimeClock() => Request(nameof(SyncRealtimeClock));

        public void UpdatePairedDevices() => Request(nameof(UpdatePairedDevices));

        /// <summary>
        /// Asks every data controller (through OnUpdateConfigurationRequest) to read its
        /// configuration again.
        /// </summary>
        public void UpdateConfigurationRequest(bool isDealerOrHigher)
        {
            Shared.ScheduledAction(() => OnUpdateConfigurationRequest?.Invoke(this, new EventArguments.UpdateConfigurationRequest(isDealerOrHigher)));
        }

        /// <summary>
        /// Raises the change of ErrorLevelIndicator again, so a page that just opened shows it.
        /// </summary>
        public void UpdateErrorLevelOnUi() => NotifyPropertyChanged(nameof(ErrorLevelIndicator));

        protected override void RefreshController()
        {
            base.RefreshController();

            if (DiagnosticAutoUpdate)
            {
                Request(UPDATE_POWER_DIAGNOSTICS_REQUEST_NAME);
            }
        }

        protected void AddDisposableProperties()
        {
            AddDisposables(ControllerTemperature, DiagnosticExpectedPressure, DiagnosticIcomm, DiagnosticIGasValveWidth,
                DiagnosticIonisation, DiagnosticIonisationAvg, DiagnosticIonisationMax, DiagnosticIonisationMin,
                DiagnosticV24, DiagnosticV5, DiagnosticV6, DiagnosticVcore, DiagnosticVlin, DiagnosticVpower, DiagnosticVstep,
                HardwareId, InstallationDate, InterfaceId, Manufacturer, MaxControllerTemperature, OemFamilyCode, OemModel,
                OemProductId, OemProductIdNr, OemReserved, OemSerialNr, ProductId, ProductionDate, RcBatteryVoltage,
                SerialNr, SoftwareId, ThermoCoupleVoltage, ThermostatDaysNoHeat, ThermostatHoursFullPower, Uuid,
                WifiIpAddress, WifiSignalStrength);
        }

        /// <summary>
        /// Makes the active message list equal to messages (on the main thread, where the list is
        /// bound) and sets ErrorLevelIndicator to the highest level in it.
        /// </summary>
        protected void UpdateMessages(ICollection<GfpError> messages)
        {
            ErrorLevelIndicator = messages.Any() ? messages.Max(message => message.ErrorLevel) : ErrorLevelIndicator.Healthy;

            Device.BeginInvokeOnMainThread(() =>
            {
                var activeMessages = Middleware.Interfaces.FenveDex.ActiveMessages;

                foreach (GfpError message in activeMessages.Where(active => !messages.Contains(active)).ToList())
                {
                    activeMessages.Remove(message);
                }

                foreach (GfpError message in messages.Where(message => !activeMessages.Contains(message)))
                {
                    activeMessages.Add(message);
                }
            });
        }

        /// <summary>
        /// Adds the counters to the diagnostic counter list on the main thread, after any clear the
        /// caller has queued there.
        /// </summary>
        protected void UpdateDiagnosticCounters(ICollection<GfpError> counters)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (GfpError counter in counters)
                {
                    Middleware.Interfaces.FenveDex.DiagnosticCounters.Add(counter);
                }
            });
        }

        /// <summary>
        /// Queues the named request; like the other controllers' requests it is only passed to
        /// UpdateRequest while running.
        /// </summary>
        void Request(string name)
        {
            Shared.ScheduledAction(() =>
            {
                if (State == State.Running)
                {
                    UpdateRequest(name);
                }
                else
                {
                    Logging.Log(this, $"{name}: {nameof(State)} is '{State}'.", LogLevel.Info_1);
                }
            });
        }
    }
}
