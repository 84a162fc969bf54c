/*
 * Declares the room sensor readings, together with their offset, limit and freshness properties,
 * for concrete room controllers, which assign them through the protected setters.
 * AddDisposableProperties passes these properties, along with the middleware's room sensor
 * interface values, to the base class's AddDisposables.
 */
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers
{
    public abstract class Room : Data
    {
        public GfpProperty<double?> TemperatureOffset { get; protected set; }

        /// <summary>
        /// Unlike the other offsets, this holds a non-nullable double, so its HasValue is always
        /// true and it cannot represent a missing value.
        /// </summary>
        public GfpProperty<double> HumidityOffset { get; protected set; }

        public GfpProperty<double?> PressureOffset { get; protected set; }

        public GfpProperty<double?> AirQualityOffset { get; protected set; }

        public GfpProperty<double?> MaxRoomTemperature { get; protected set; }

        public GfpProperty<bool?> MaxRoomTemperatureEnable { get; protected set; }

        public GfpProperty<double?> Temperature { get; protected set; }

        public GfpProperty<double?> Humidity { get; protected set; }

        public GfpProperty<double?> Pressure { get; protected set; }

        public GfpProperty<double?> AirQuality { get; protected set; }

        public GfpProperty<bool> IsTemperatureUpToDate { get; protected set; }

        /// <summary>
        /// This is a plain bool rather than a GfpProperty, so changing it raises no notification
        /// and requests no write.
        /// </summary>
        public bool IsRoomsensorAutoUpdate { get; set; }

        /// <summary>
        /// The current property references are passed, so this must be called after the subclass
        /// has assigned them; any property still unassigned is passed as null.
        /// </summary>
        protected void AddDisposableProperties()
        {
            AddDisposables(AirQuality,
                           AirQualityOffset,
                           Humidity,
                           HumidityOffset,
                           IsTemperatureUpToDate,
                           MaxRoomTemperature,
                           MaxRoomTemperatureEnable,
                           Pressure,
                           PressureOffset,
                           Temperature,
                           TemperatureOffset,

                           Middleware.Interfaces.RoomSensor.AbsTemperature,
                           Middleware.Interfaces.RoomSensor.RelHumidity,
                           Middleware.Interfaces.RoomSensor.AbsPressure,
                           Middleware.Interfaces.RoomSensor.AbsAirQualityIndex,
                           Middleware.Interfaces.RoomSensor.RelAirQualityIndex,
                           Middleware.Interfaces.RoomSensor.Accuracy,
                           Middleware.Interfaces.RoomSensor.CO2,
                           Middleware.Interfaces.RoomSensor.VOC,
                           Middleware.Interfaces.RoomSensor.LightIntensity,
                           Middleware.Interfaces.RoomSensor.DetectionCounter);
        }
    }
}
