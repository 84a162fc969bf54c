/*
 * Returns true for null, for an empty string and for a string that is exactly "~". Any other value
 * returns false, and a value that is not a string is also logged as a warning.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of een string null of gelijk is aan string.Empty.
    /// </summary>

    public class IsTextNullOrEmpty : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return true;
            }
            else if (value is string)
            {
                // The comparison is exact, so whitespace such as " " counts as filled text.
                return ((string)value == string.Empty) || ((string)value == "~");
            }

            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient null of String te zijn.");

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            // ConvertBack is not supported and always returns an empty string.
            return string.Empty;
        }
    }
}
