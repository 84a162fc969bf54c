/*
 * Defines the fixed byte layouts of two room sensor records, a 16-byte diagnose block and a
 * 32-byte history block, as offsets into a raw buffer, together with the decoded values. Each
 * INDEX constant is the byte position where a field starts, and most fields take two bytes up to
 * the next index. The properties have internal setters, so only code in this assembly fills them.
 */
using System;
using Newtonsoft.Json;
using NorvaTro.Gfp.EventArguments;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Controllers.Honeywell
{
    public struct RoomSensorDiagnoseData
    {
        /// <summary>
        /// Total size in bytes of a diagnose record. Vlin starts at 2, Vcc at 4 and the controller
        /// temperature at 6.
        /// </summary>
        public const int LENGTH = 16;
        public const int INDEX_VLIN = 2;
        public const int INDEX_VCC = 4;
        public const int INDEX_TEMPERATURE_MICROCONTROLLER = 6;

        public double Vcc { get; internal set; }
        public double Vlin { get; internal set; }
        public int TemperatureMicrocontroller { get; internal set; }
    }

    public struct RoomSensorHistoryData
    {
        public const int LENGTH = 32;
        public const int INDEX_QUERY_HOURS_BACK = 0;
        public const int INDEX_TEMPERATURE = 2;
        public const int INDEX_REL_HUMIDITY = 4;
        public const int INDEX_ABS_PRESSURE = 6;
        public const int INDEX_ABS_AIR_QUALITY_INDEX = 8;
        public const int INDEX_REL_AIR_QUALITY_INDEX = 10;
        /// <summary>
        /// Accuracy is read from the same offset as the relative air quality index, so both names
        /// refer to bytes 10 and 11.
        /// </summary>
        public const int INDEX_ACCURACY = INDEX_REL_AIR_QUALITY_INDEX;
        public const int INDEX_CO2 = 12;
        public const int INDEX_VOC = 14;
        public const int INDEX_LIGHT_INTENSITY = 16;
        public const int INDEX_DETECTION_COUNTER = 18;
        /// <summary>
        /// This reserved field is four bytes wide, from 20 up to 24, unlike the two-byte fields
        /// before it.
        /// </summary>
        public const int INDEX_RESERVED_LAST_PIR_DETECTION_TIME = 20;
        public const int INDEX_RESERVED_SOUND_LEVEL = 24;
        public const int INDEX_RESERVED = 26;

        public DateTime Time { get; internal set; }
        public double Temperature { get; internal set; }
        public double Humidity { get; internal set; }
        public double Pressure { get; internal set; }
        public int AirQuality { get; internal set; }
        public int Accuracy { get; internal set; }
        public int CO2 { get; internal set; }
        public int VOC { get; internal set; }
        public int LightIntensity { get; internal set; }
        public int DetectionCounter { get; internal set; }
    }
}
