/*
 * Exposes the room sensor's values to bound screens and forwards diagnose and history requests to
 * the Room controller. Values arrive through internal setters that go through InterfaceBase.Set.
 * The computed members, IsAvailable and the history day with its minima and maxima, are derived on
 * each read from the Room controller found through Gfp.Instance and cast with as, so they read
 * null or false when another Room controller runs. SensorHistoryRequestedDate is the shared state
 * of the history members: the date methods move it, its setter announces the two limit flags, and
 * SensorHistoryDay filters the controller's stored hours by it.
 */
using System;
using System.Linq;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;

namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Middleware.Interfaces.RoomSensor: the room sensor values the Room controller hands in, and
    /// the diagnose and history requests to the running Room controller (only the Bluetooth one
    /// keeps diagnose and history).
    /// </summary>
    public class RoomSensorInterface : InterfaceBase, IRoomSensor
    {
        /// <summary>
        /// Starts null like the other GfpProperty values here; a controller's assignment makes it
        /// readable and forwarded under its name, and through the NotifyProperty override below it
        /// also raises IsAvailable.
        /// </summary>
        public GfpProperty<double> AbsTemperature { get; internal set => Set(ref field, value); }
        public GfpProperty<double> RelHumidity { get; internal set => Set(ref field, value); }
        public GfpProperty<double> AbsPressure { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> AbsAirQualityIndex { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> RelAirQualityIndex { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> Accuracy { get; internal set => Set(ref field, value); }
        public GfpProperty<double> CO2 { get; internal set => Set(ref field, value); }
        public GfpProperty<double> VOC { get; internal set => Set(ref field, value); }
        public GfpProperty<double> LightIntensity { get; internal set => Set(ref field, value); }
        public GfpProperty<uint> DetectionCounter { get; internal set => Set(ref field, value); }
        public bool IsCalibrating { get; internal set => Set(ref field, value); }

        /// <summary>
        /// The room service's climate readings, read on connecting, tell whether a room sensor is
        /// there; its own readings (AbsTemperature, ...) are only polled while its page is shown.
        /// </summary>
        public bool IsAvailable => Room?.Temperature?.Enabled ?? false;

        /// <summary>
        /// Turning it on stores the flag and, when the cast Room controller exists, hands
        /// Room.UpdateSensorDiagnose to Shared.ScheduledAction; turning it off only stores false,
        /// and without such a controller the flag is still stored.
        /// </summary>
        public bool IsSensorDiagnoseAutoUpdate
        {
            get;
            set
            {
                Set(ref field, value);
                if (value && Room is not null)
                {
                    Shared.ScheduledAction(Room.UpdateSensorDiagnose);
                }
            }
        }

        public bool IsSensorDiagnoseActual { get; internal set => Set(ref field, value); }
        public RoomSensorDiagnoseData SensorDiagnose { get; internal set => Set(ref field, value); }

        /// <summary>
        /// Starts at midnight of the day the instance is made; only the three date methods below
        /// change it.
        /// </summary>
        public DateTime SensorHistoryRequestedDate
        {
            get;
            private set
            {
                Set(ref field, value);
                // The two limit flags are computed from this date and raise nothing themselves, so
                // they are announced here after each change.
                NotifyProperty(nameof(IsSensorHistoryRequestedDateDecreaseAvailable));
                NotifyProperty(nameof(IsSensorHistoryRequestedDateIncreaseAvailable));
            }
        } = DateTime.Today;

        /// <summary>
        /// The controller keeps MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK hours back from now.
        /// </summary>
        public bool IsSensorHistoryRequestedDateDecreaseAvailable =>
            SensorHistoryRequestedDate.AddDays(-1) > DateTime.Now.AddHours(-Controllers.Honeywell.Room.MSG_ROOMSENSOR_STATISTICS_MAX_QUERY_HOURS_BACK);

        /// <summary>
        /// True only while the requested date lies before today, e.g. yesterday gives true and
        /// today gives false, so the increase method cannot pass today as long as callers honour
        /// this flag.
        /// </summary>
        public bool IsSensorHistoryRequestedDateIncreaseAvailable => SensorHistoryRequestedDate < DateTime.Today;

        public bool SensorHistoryLoadingError { get; internal set => Set(ref field, value); }

        /// <summary>
        /// Rebuilt on every read: keeps the stored hours whose Time falls on the requested date and
        /// sorts them by Time into a new array; null when the cast Room controller is absent.
        /// </summary>
        public RoomSensorHistoryData[] SensorHistoryDay =>
            Room?.SensorHistoryData.Where(hour => hour.Time.Date == SensorHistoryRequestedDate).OrderBy(hour => hour.Time).ToArray();

        /// <summary>
        /// Each of these reads SensorHistoryDay again, so each one filters and sorts the whole
        /// stored history anew.
        /// </summary>
        public double? MaxSensorHistoryTemperature => SensorHistoryDay?.Max(hour => hour.Temperature);
        public double? MinSensorHistoryPressure => SensorHistoryDay?.Min(hour => hour.Pressure);
        public double? MaxSensorHistoryPressure => SensorHistoryDay?.Max(hour => hour.Pressure);
        public int? MaxSensorHistoryLightIntensity => SensorHistoryDay?.Max(hour => hour.LightIntensity);
        public int? MaxSensorHistoryDetectionCounter => SensorHistoryDay?.Max(hour => hour.DetectionCounter);

        public int MAX_SENSOR_HISTORY_ACCURACY => 3;

        /// <summary>
        /// The as cast yields null both when Gfp.Instance is null and when the running Room
        /// controller is of another type; the members of this class test for that null.
        /// </summary>
        static Controllers.Honeywell.Room Room => Controllers.Gfp.Instance?.Room as Controllers.Honeywell.Room;

        /// <summary>
        /// Every notification comes through here, including a change forwarded from a handed-in
        /// GfpProperty, so changes inside AbsTemperature reach IsAvailable as well as assignments.
        /// </summary>
        public override void NotifyProperty(string propertyName)
        {
            base.NotifyProperty(propertyName);

            // IsAvailable is read again with the room sensor's own readings.
            if (propertyName == nameof(AbsTemperature))
            {
                base.NotifyProperty(nameof(IsAvailable));
            }
        }

        /// <summary>
        /// The Bluetooth Room controller's name for NotifyProperty.
        /// </summary>
        internal void OnPropertyChanged(string propertyName) => NotifyProperty(propertyName);

        /// <summary>
        /// Only moves the date; the history for it is requested separately.
        /// </summary>
        public void SetSensorHistoryToday() => SensorHistoryRequestedDate = DateTime.Today;

        public void RequestSensorHistory()
        {
            // Cleared before each attempt, so a failure from an earlier request is not shown for
            // the new one.
            SensorHistoryLoadingError = false;
            if (Room is null)
            {
                // Logged at info level with the running controller's type name, and no request is
                // made; the error flag stays false.
                Logging.Log(this, 1, 0, $"{Design.Component.Onbekend}", LogLevel.Info_1, $"{nameof(RequestSensorHistory)}: {Controllers.Gfp.Instance?.Room?.GetType().FullName} houdt geen historie bij.");
                return;
            }

            // The method group binds the current Room instance now; it is handed to
            // Shared.ScheduledAction rather than run here.
            Shared.ScheduledAction(Room.RequestSensorHistory);
        }

        public void RequestSensorHistoryFromDecreasedDate()
        {
            // The date moves before the request so that the request and both limit flags see the
            // new day; nothing here checks the limit flags, so callers rely on them.
            SensorHistoryRequestedDate = SensorHistoryRequestedDate.AddDays(-1);
            RequestSensorHistory();
        }

        public void RequestSensorHistoryFromIncreasedDate()
        {
            SensorHistoryRequestedDate = SensorHistoryRequestedDate.AddDays(1);
            RequestSensorHistory();
        }
    }
}
