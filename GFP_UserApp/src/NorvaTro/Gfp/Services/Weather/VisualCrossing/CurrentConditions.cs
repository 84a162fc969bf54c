/*
 * Holds the current-conditions part of a weather report as plain settable properties, with no
 * logic of its own.
 */
using System;

namespace NorvaTro.Gfp.Services.Weather.VisualCrossing
{
    /// <summary>
    /// The current weather conditions of a weather report: the fields a <c>WeatherModel</c> shows.
    /// </summary>
    public class CurrentConditions
    {
        public string Icon { get; set; }
        public double Temp { get; set; }
        public double Feelslike { get; set; }
        public double Humidity { get; set; }
        public double Dew { get; set; }
        public double Winddir { get; set; }
        public double Windspeed { get; set; }
        public double Windgust { get; set; }
        public double Pressure { get; set; }
        public double Visibility { get; set; }
        public double Cloudcover { get; set; }
        public double Uvindex { get; set; }
        public double Solarradiation { get; set; }
        public double Solarenergy { get; set; }
        /// <summary>
        /// Sunrise and Sunset are plain DateTime values and carry no offset of their own.
        /// </summary>
        public DateTime Sunrise { get; set; }
        public DateTime Sunset { get; set; }
        public double Moonphase { get; set; }
        public double Snow { get; set; }
        public double Snowdepth { get; set; }
        /// <summary>
        /// Unlike Sunrise and Sunset, the observation time is a DateTimeOffset and so keeps its UTC
        /// offset next to the clock time.
        /// </summary>
        public DateTimeOffset Datetime { get; set; }
    }
}
