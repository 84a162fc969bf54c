/*
 * Holds one room sensor history sample, filled through an implicit conversion from the
 * controller-layer type of the same name.
 */
using System;

namespace NorvaTro.Gfp.Hmi.Model
{
    public struct RoomSensorHistoryData
    {
        public DateTime Time { get; private set; }
        /// <summary>
        /// Only Temperature has an internal setter, so other code in this assembly may change it
        /// after conversion; the other properties can be set only inside this struct.
        /// </summary>
        public Double Temperature { get; internal set; }
        public Double Humidity { get; private set; }
        public Double Pressure { get; private set; }
        public Int32 AirQuality { get; private set; }
        public Int32 CO2 { get; private set; }
        public Int32 VOC { get; private set; }
        public Int32 LightIntensity { get; private set; }
        public Int32 DetectionCounter { get; private set; }
        public Int32 Accuracy { get; private set; }

        /// <summary>
        /// Copies all ten fields one to one, so assigning a controller sample to this type needs no
        /// explicit cast.
        /// </summary>
        public static implicit operator RoomSensorHistoryData(Controllers.Honeywell.RoomSensorHistoryData source)
        {
            return new RoomSensorHistoryData()
            {
                Time = source.Time,
                Temperature = source.Temperature,
                Humidity = source.Humidity,
                Pressure = source.Pressure,
                AirQuality = source.AirQuality,
                CO2 = source.CO2,
                VOC = source.VOC,
                LightIntensity = source.LightIntensity,
                DetectionCounter = source.DetectionCounter,
                Accuracy = source.Accuracy
            };
        }
    }
}
