using System;
using System.Globalization;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Shows a bool, or a number where non-zero means on, as the translated On or Off text.
    /// </summary>
    public class TextOnOff : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null is expected until the device value has been read after connecting.
            if (!(value is IConvertible))
            {
                return string.Empty;
            }

            return System.Convert.ToBoolean(value, culture) ? Translations.ToggleOn : Translations.ToggleOff;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return false;
        }
    }
}
