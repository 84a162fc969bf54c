/*
 * Binding converter that turns a number into a bool telling whether it is above zero. It never
 * throws: null is logged as a warning, other types as an error, and both give false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class IsGreaterThanZero : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return false;
            }

            // Only boxed double, int and uint are recognised, so a long, float or decimal falls
            // through to the error path. For uint, any non-zero value counts as above zero.
            if (value is double) return (double)value > 0;
            if (value is int) return (int)value > 0;
            if (value is uint) return (uint)value != 0;

            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De value dient nummer te zijn.");
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return 0;
        }
    }
}
