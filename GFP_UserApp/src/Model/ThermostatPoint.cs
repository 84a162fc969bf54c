/*
 * Read-only value for one thermostat schedule point: a day number plus optional hour, minute and
 * set point, each null when omitted.
 */
using System;

namespace NorvaTro.Gfp.Hmi.Model
{
    public struct ThermostatPoint
    {
        public Int32 DayOfWeek { get; }

        public Int32? Hour { get; }

        public Int32? Minute { get; }

        public Nullable<Double> SetPoint { get; }

        internal ThermostatPoint(Int32 dayOfWeek, Int32? hour = default, Int32? minute = default, Double? setPoint = default)
        {
            DayOfWeek = dayOfWeek;
            Hour = hour;
            Minute = minute;
            SetPoint = setPoint;
        }
    }
}
