/*
 * Passes non-null values through unchanged and replaces null with a neutral value chosen from the
 * binding's target type, so a control receives 0, an empty string or false instead of null.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class IfNullGetDefault : IValueConverter
    {
        /// <summary>
        /// Geeft de default value terug op basis van het targetType.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
                return value;

            // For all six numeric types the result is a boxed int 0, including for double targets.
            if (targetType == typeof(double?) || targetType == typeof(double) || targetType == typeof(int?) || targetType == typeof(int) || targetType == typeof(uint?) || targetType == typeof(uint))
                return 0;
            else if (targetType == typeof(string))
                return string.Empty;
            else if (targetType == typeof(bool?) || targetType == typeof(bool))
                return false;

            // Any other target type is logged and gets false, the same result as a bool target.
            Logging.LogWarning($"Het {nameof(targetType)} is {targetType}.");
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return false;
        }
    }
}
