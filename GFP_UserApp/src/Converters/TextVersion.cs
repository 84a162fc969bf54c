/*
 * Converts a version id for display in one direction only: a boxed uint goes through
 * Shared.ParseString, and anything else becomes an empty text with a log entry.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Shows a product, hardware, software or interface id (uint) as its version text, e.g. 0x0115 as "0115".
    /// </summary>
    public class TextVersion : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The test matches only a boxed uint, so null or an int or ulong of the same number
            // also ends here.
            if (!(value is uint))
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Design.Component.Onbekend}", LogLevel.Info_4, $"De value dient {nameof(UInt32)} te zijn.");
                return string.Empty;
            }

            return Shared.ParseString((uint)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back is refused: a warning is logged and 0 is returned.
            Logging.Log(string.Empty, 2u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return 0u;
        }
    }
}
