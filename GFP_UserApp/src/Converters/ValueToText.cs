using System;
using System.Globalization;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Shows a value as text: a date as the culture's short date, a switch-off pressure as its
    /// pascals, an enum member as its translation when there is one, else its name.
    /// </summary>
    public class ValueToText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case DateTime date:
                    return date.ToString("d", culture);
                case ActiveFlueSwitchOffPressure pressure:
                    // The member's value is the pressure itself.
                    return $"{(int)pressure} Pa";
                case Enum member:
                    return Translations.ResourceManager.GetString($"{member}", Translations.Culture) ?? $"{member}";
                default:
                    return string.Format(culture, "{0}", value);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return null;
        }
    }
}
