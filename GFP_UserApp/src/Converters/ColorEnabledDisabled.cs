/*
 * Turns a Boolean into the app's ColorEnabled or ColorDisabled resource color for bindings. It
 * falls back to light gray on bad input or missing resources, and converting back is not
 * supported.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class ColorEnabledDisabled : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Boolean))
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Warn, "De value dient Boolean te zijn.");
                return Color.LightGray;
            }

            // Both resource keys must exist and both entries must be Color values; if any lookup
            // or type check fails, the light-gray fallback is returned instead of a partial
            // result.
            if (!Application.Resources.TryGetValue("ColorEnabled", out object enabled) || !Application.Resources.TryGetValue("ColorDisabled", out object disabled) || !(enabled is Color) || !(disabled is Color))
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "Fout in opvragen kleuren project-resources.");
                return Color.LightGray;
            }

            return (Boolean)value ? (Color)enabled : (Color)disabled;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");
            return false;
        }
    }
}
