using System;
using System.ComponentModel;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;

namespace NorvaTro.Gfp.Interfaces
{
    /// <summary>
    /// Room sensor part of a fireplace: live values, the diagnose record, and the hourly history of
    /// one requested day with the date moved a day at a time.
    /// </summary>
    public interface IRoomSensor : INotifyPropertyChanged
    {
        GfpProperty<double> AbsTemperature { get; }
        GfpProperty<double> RelHumidity { get; }
        GfpProperty<double> AbsPressure { get; }
        GfpProperty<uint> AbsAirQualityIndex { get; }
        GfpProperty<uint> RelAirQualityIndex { get; }
        GfpProperty<uint> Accuracy { get; }
        GfpProperty<double> CO2 { get; }
        GfpProperty<double> VOC { get; }
        GfpProperty<double> LightIntensity { get; }
        GfpProperty<uint> DetectionCounter { get; }
        bool IsCalibrating { get; }

        /// <summary>
        /// False while the connected fireplace reports no room sensor values.
        /// </summary>
        bool IsAvailable { get; }

        // Diagnose
        bool IsSensorDiagnoseAutoUpdate { get; set; }
        bool IsSensorDiagnoseActual { get; }
        RoomSensorDiagnoseData SensorDiagnose { get; }

        // History
        DateTime SensorHistoryRequestedDate { get; }
        bool IsSensorHistoryRequestedDateDecreaseAvailable { get; }
        bool IsSensorHistoryRequestedDateIncreaseAvailable { get; }
        bool SensorHistoryLoadingError { get; }
        /// <summary>
        /// The hours of the requested day, oldest first; null when the connected fireplace keeps
        /// no history. The Min/Max members below are taken from it (null likewise).
        /// </summary>
        RoomSensorHistoryData[] SensorHistoryDay { get; }
        double? MaxSensorHistoryTemperature { get; }
        double? MinSensorHistoryPressure { get; }
        double? MaxSensorHistoryPressure { get; }
        int? MaxSensorHistoryLightIntensity { get; }
        int? MaxSensorHistoryDetectionCounter { get; }
        /// <summary>
        /// Highest accuracy a sample can have (its two accuracy bits).
        /// </summary>
        int MAX_SENSOR_HISTORY_ACCURACY { get; }

        void SetSensorHistoryToday();
        void RequestSensorHistory();
        void RequestSensorHistoryFromDecreasedDate();
        void RequestSensorHistoryFromIncreasedDate();
    }
}
