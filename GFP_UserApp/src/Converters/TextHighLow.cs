/*
 * Shows a boolean as the translated word for high or low, with true mapped to Translations.High
 * and false to Translations.Low. Null and non-boolean input are logged at different levels and
 * shown as empty text. Converting back only logs a warning and returns false.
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
    public class TextHighLow : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is tested first and logged at Info level, separately from the Info_4 log for a
            // value of another type.
            if (value == null)
            {
                Logging.Log(this, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info, $"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return string.Empty;
            }
            if (!(value is Boolean))
            {
                Logging.Log(this, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info_4, $"De value dient {nameof(Boolean)} te zijn.");
                return string.Empty;
            }
            if (!((Boolean)value))
            {
                return Translations.Low;
            }
            return Translations.High;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return false;
        }
    }
}
