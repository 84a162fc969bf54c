/*
 * Renders a boolean as the digit "1" or "2", with false giving "1" and true giving "2". Null and
 * non-boolean values are logged and shown as empty text. Converting back only logs a warning and
 * returns false.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class TextOneTwo : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is checked before the type test so it is logged at Info level instead of
            // Info_4.
            if (value == null)
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info, $"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return string.Empty;
            }
            if (!(value is Boolean))
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info_4, $"De value dient {nameof(Boolean)} te zijn.");
                return string.Empty;
            }
            if (!((Boolean)value))
            {
                return "1";
            }
            return "2";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return false;
        }
    }
}
