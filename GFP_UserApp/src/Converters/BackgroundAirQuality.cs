/*
 * Maps a UInt32 air-quality reading to one of seven background image names for a Xamarin.Forms
 * binding. Thresholds are checked from highest to lowest, so the first match wins, and converting
 * back is not supported.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class BackgroundAirQuality<T> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that is not a boxed UInt32, null included, is logged and yields an empty
            // image name.
            if (!(value is UInt32))
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De value dient UInt32 te zijn.");
                return string.Empty;
            }

            // Higher readings give lower image numbers: 450 fails 800 and 550, passes 400 and
            // returns image 2, while 99 falls through to image 6.
            if ((UInt32)value >= 800)
            {
                return "BackgroundAirQuality0.png";
            }
            if ((UInt32)value >= 550)
            {
                return "BackgroundAirQuality1.png";
            }
            if ((UInt32)value >= 400)
            {
                return "BackgroundAirQuality2.png";
            }
            if ((UInt32)value >= 300)
            {
                return "BackgroundAirQuality3.png";
            }
            if ((UInt32)value >= 200)
            {
                return "BackgroundAirQuality4.png";
            }
            if ((UInt32)value >= 100)
            {
                return "BackgroundAirQuality5.png";
            }
            return "BackgroundAirQuality6.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");
            return 0;
        }
    }
}
