/*
 * Wraps one weather record, either the current conditions or one forecast day, into a flat set of
 * read-only properties for the views. Each constructor copies fields from its source object once
 * and tags the result through Type, so nothing changes after construction. Properties the chosen
 * source has no value for are never assigned and stay 0.0. A Current model therefore reads
 * Tempmax, Tempmin, Feelslikemax, Feelslikemin and Severerisk as 0, and a Forecast model reads
 * Temp and Feelslike as 0. Datetime is turned into display text here, so callers receive a
 * formatted string rather than a date value.
 */
using System;

using NorvaTro.Gfp.Services.Weather.VisualCrossing;

namespace NorvaTro.Gfp.Hmi.Model
{
    /// <summary>
    /// Marks which source filled a WeatherModel and therefore which of its properties carry real
    /// values.
    /// </summary>
    public enum WeatherType
    {
        Current,
        Forecast
    }

    public class WeatherModel
    {
        /// <summary>
        /// Set only by the constructors: Current by the CurrentConditions overload and Forecast by
        /// the Day overload. Check it before reading source-specific properties such as Temp or
        /// Tempmax.
        /// </summary>
        public WeatherType Type { get; }
        
        // Current and Forecast
        public string      Icon { get; }                  // #Current  - String
                                                          // #Forecast - String

        //Current
        public double Temp { get; }                       // #Current  - Double
        public double Feelslike { get; }                  // #Current  - Double

        //Forecast (aanvullend)
        public double Tempmax { get; }                    // #Forecast - Double
        /// <summary>
        /// Like Tempmax, the three properties below are filled only from a Day, so a 0 here is a
        /// real reading only when Type is Forecast.
        /// </summary>
        public double Feelslikemax { get; }               // #Forecast - Double
        public double Tempmin { get; }                    // #Forecast - Double
        public double Feelslikemin { get; }               // #Forecast - Double

        // Current and Forecast
        public double Humidity { get; }                   // #Current  - Double
                                                          // #Forecast - Double
        public double Dew { get; }                        // #Current  - Double
                                                          // #Forecast - Double
        public double Winddir { get; }                    // #Current  - Double
                                                          // #Forecast - Double
        public double Windspeed { get; }                  // #Current  - Double
                                                          // #Forecast - Double
        public double Windgust { get; }                   // #Current  - Double
                                                          // #Forecast - Double
        public double Pressure { get; }                   // #Current  - Double
                                                          // #Forecast - Double
        public double Visibility { get; }                 // #Current  - Double
                                                          // #Forecast - Double
        public double Cloudcover { get; }                 // #Current  - Double
                                                          // #Forecast - Double
        public double Uvindex { get; }                    // #Current  - Double
                                                          // #Forecast - Double

        //Forecast (aanvullend)
        public double Severerisk { get; }                 // #Forecast - Double
        
        // Current and Forecast
        public double Solarradiation { get; }             // #Current  - Double
                                                          // #Forecast - Double
        public double Solarenergy { get; }                // #Current  - Double
                                                          // #Forecast - Double
        public DateTime Sunrise { get; }                // #Current  - DateTimeOffset
                                                          // #Forecast - DateTimeOffset
        public DateTime Sunset { get; }                 // #Current  - DateTimeOffset
                                                          // #Forecast - DateTimeOffset
        public double Moonphase { get; }                  // #Current  - Double
                                                          // #Forecast - Double
        public double Snow { get; }                       // #Current  - Double
                                                          // #Forecast - Double
        public double Snowdepth { get; }                  // #Current  - Double
                                                          // #Forecast - Double

        // Current and Forecast
        public string Datetime { get; }                   // #Current  - DateTimeOffset
                                                          // #Forecast - DateOnly

        public WeatherModel(CurrentConditions currentConditions)
        {
            Type = WeatherType.Current;
            Icon = currentConditions.Icon;
            Temp = currentConditions.Temp;
            Feelslike = currentConditions.Feelslike;
            Humidity = currentConditions.Humidity;
            Dew = currentConditions.Dew;
            Winddir = currentConditions.Winddir;
            Windspeed = currentConditions.Windspeed;

            // Current == Forecast
            Windgust = currentConditions.Windgust;
            Pressure = currentConditions.Pressure;
            Visibility = currentConditions.Visibility;
            Cloudcover = currentConditions.Cloudcover;
            Uvindex = currentConditions.Uvindex;
            Solarradiation = currentConditions.Solarradiation;
            Solarenergy = currentConditions.Solarenergy;
            // Sunrise and Sunset are copied as DateTime values without formatting, unlike Datetime
            // below.
            Sunrise = currentConditions.Sunrise;
            Sunset = currentConditions.Sunset;
            Moonphase = currentConditions.Moonphase;
            Snow = currentConditions.Snow;
            Snowdepth = currentConditions.Snowdepth;

            // Uses the standard "t" pattern, the short time of the current culture, so the text
            // depends on the device locale (for example 14:30 under a Dutch culture or 2:30 PM
            // under en-US); the date part is dropped.
            Datetime = currentConditions.Datetime.ToString("t");
        }

        /// <summary>
        /// Builds a forecast entry from one Day, using its daily maximum and minimum temperatures
        /// instead of a single Temp.
        /// </summary>
        public WeatherModel(Day day)
        {
            Type = WeatherType.Forecast;
            Icon = day.Icon;
            Tempmax = day.Tempmax;
            Feelslikemax = day.Feelslikemax;
            Tempmin = day.Tempmin;
            Feelslikemin = day.Feelslikemin;
            Humidity = day.Humidity;
            Dew = day.Dew;
            Winddir = day.Winddir;
            Windspeed = day.Windspeed;
            Windgust = day.Windgust;
            Pressure = day.Pressure;
            Visibility = day.Visibility;
            Cloudcover = day.Cloudcover;
            Uvindex = day.Uvindex;
            Severerisk = day.Severerisk;
            Solarradiation = day.Solarradiation;
            Solarenergy = day.Solarenergy;
            Sunrise = day.Sunrise;
            Sunset = day.Sunset;
            Moonphase = day.Moonphase;
            Snow = day.Snow;
            Snowdepth = day.Snowdepth;

            // Uses the standard "d" pattern, the short date of the current culture: day, month and
            // year in that culture's order and separators, with no time part.
            Datetime = day.Datetime.ToString("d");
        }
    }
}
