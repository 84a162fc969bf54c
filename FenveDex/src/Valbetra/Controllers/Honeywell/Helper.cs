/*
 * Holds layout constants, flag sets and enums for device messages. RoomsensorActualdata gives byte
 * offsets into a 32-byte room sensor record. The [Flags] enums give one bit per item so they
 * combine with bitwise OR. SysDiagnoseProductId keeps each id a multiple of 0x100.
 */
using System;

namespace NorvaTro.Valbetra.Controllers.Honeywell
{
    public struct RoomsensorActualdata
    { // Room sensor actual data
        /// <summary>
        /// Record size in bytes. The reserved block below, 20 + 12, ends exactly at 32.
        /// </summary>
        public const int Length = 32;

        /// <summary>
        /// Offsets start at 2 and step by two, so the first two bytes hold no named field here.
        /// </summary>
        public const int IndexTemperature = 2;
        public const int IndexRelHumidity = 4;
        public const int IndexAbsPressure = 6;
        public const int IndexAbsAirQualityIndex = 8;
        public const int IndexRelAirQualityIndex = 10;
        public const int IndexAccuracy = 10;
        public const int IndexCO2 = 12;
        public const int IndexVOC = 14;
        public const int IndexLightIntensity = 16;
        public const int IndexDetectionCounter = 18;
        public const int IndexReserved = 20;
        public const int LengthReserved = 12;
    }

    /// <summary>
    /// One bit per statistics block: DayUsage | MonthUsage is 0x30, All sets all eight bits, and
    /// Done is no bits set.
    /// </summary>
    [Flags]
    internal enum StatisticsData : byte
    {
        Done = 0x00,
        OverallUser = 0x01,
        OverallMaintenance = 0x02,
        OverallFireplace = 0x04,
        OverallOdm = 0x08,
        DayUsage = 0x10,
        MonthUsage = 0x20,
        YearUsage = 0x40,
        DecadeUsage = 0x80,
        All = 0xFF,
    }

    [Flags]
    internal enum SubIds
    {
        Sub1 = 0x0001,
        Sub2 = 0x0002,
        Sub3 = 0x0004,
        Sub4 = 0x0008,
        Sub5 = 0x0010,
        Sub6 = 0x0020,
        Sub7 = 0x0040,
        Sub8 = 0x0080,
        Sub9 = 0x0100,
        Sub10 = 0x0200,
        Sub11 = 0x0400,
        Sub12 = 0x0800,
        Sub13 = 0x1000,
        Sub14 = 0x2000,
        Sub15 = 0x4000,
        Sub16 = 0x8000,
    }

    public enum SysDiagnoseSubId
    {
        Master = 0x00,
        Slave1 = 0x01,
    }

    /// <summary>
    /// Each id is N * 0x100, leaving the low byte zero, e.g. EFire = 96 * 256 = 0x6000.
    /// </summary>
    public enum SysDiagnoseProductId : int
    {
        // internal
        GlowLed = 11 * 0x100, // 0x0B00

        // external
        Domotics = 12 * 0x100, // 0x0C00
        Beleving = 14 * 0x100, // 0x0E00
        GasValve = 15 * 0x100, // 0x0F00
        ActiveFlue = 16 * 0x100, // 0x1000
        RoomSensor = 17 * 0x100, // 0x1100

        // AB / CD
        ButtonPanel = 25 * 0x100, // 0x1900
        DisplayPanel = 26 * 0x100, // 0x1A00

        // lib internal
        Communication = 68 * 0x100, // 0x4400
        Gateway = 80 * 0x100, // 0x5000
        EFire = 96 * 0x100, // 0x6000
    }

    /// <summary>
    /// Four availability bits, e.g. temperature plus pressure gives 0x05.
    /// </summary>
    [Flags]
    internal enum TempHumPressAirQFlags
    {
        IsTemperatureSensorAvailable = 0x01,
        IsHumiditySensorAvailable = 0x02,
        IsPressureSensorAvailable = 0x04,
        IsAirQualitySensorAvailable = 0x08,
    }

    /// <summary>
    /// Has no access modifier, so as a top-level type it is internal.
    /// </summary>
    enum TransmissionType
    {
        Unknown = 0x00,
        Read = 0x01,
        Write = 0x02,
        Register = 0x03,
    }
}
