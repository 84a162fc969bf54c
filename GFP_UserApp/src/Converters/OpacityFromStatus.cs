/*
 * Maps a bool status to an opacity: true dims the element to 0.5, and false leaves it fully opaque
 * at 1.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class OpacityFromStatus : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Controleren of de waarde houdbaar is...
            if (value is bool == false)
            {
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, $"De value dient Boolean te zijn.");
                // Non-bool input, null included, is logged as an error and shown dimmed, the same
                // as true.
                return 0.5;
            }

            return ((bool)value == true) ? 0.5 : 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return false;
        }
    }
}
