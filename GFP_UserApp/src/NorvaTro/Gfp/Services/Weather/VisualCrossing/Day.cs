/*
 * Holds one forecast day as plain settable properties, with no logic. It mirrors CurrentConditions
 * but has daily highs and lows and a Severerisk value, and its date carries no time.
 */
using System;

namespace NorvaTro.Gfp.Services.Weather.VisualCrossing
{
    /// <summary>
    /// One forecast day of a weather report: the fields a <c>WeatherModel</c> shows.
    /// </summary>
    public class Day
    {
        public string Icon { get; set; }
        /// <summary>
        /// Temperatures come in max and min pairs, each with a feels-like counterpart.
        /// </summary>
        public double Tempmax { get; set; }
        public double Feelslikemax { get; set; }
        public double Tempmin { get; set; }
        public double Feelslikemin { get; set; }
        public double Humidity { get; set; }
        public double Dew { get; set; }
        public double Winddir { get; set; }
        public double Windspeed { get; set; }
        public double Windgust { get; set; }
        public double Pressure { get; set; }
        public double Visibility { get; set; }
        public double Cloudcover { get; set; }
        public double Uvindex { get; set; }
        public double Severerisk { get; set; }
        public double Solarradiation { get; set; }
        public double Solarenergy { get; set; }
        public DateTime Sunrise { get; set; }
        public DateTime Sunset { get; set; }
        public double Moonphase { get; set; }
        public double Snow { get; set; }
        public double Snowdepth { get; set; }
        /// <summary>
        /// DateOnly holds just the calendar day, without time or offset; the type exists from .NET
        /// 6 on.
        /// </summary>
        public DateOnly Datetime { get; set; }
    }
}
