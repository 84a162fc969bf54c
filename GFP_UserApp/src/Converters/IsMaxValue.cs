using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of een DateTime invoer gelijk is aan DateTime.MaxValue.
    /// </summary>

    // Voorbeeld 1 - XAML.
    // IsEnable = "{Binding GfpenContainer.GfpSelected.Configuratie.TijdWt040601, Converter = {StaticResource IsMaxValue}}

    public class IsMaxValue : IValueConverter
    {
        /// <summary>
        /// Only an exact match with DateTime.MaxValue counts; DateTime.MaxValue.Date already
        /// differs.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is DateTime)
            {
                return (DateTime)value == DateTime.MaxValue;
            }

            // value?.GetType() keeps the log call from throwing when value is null.
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"Het type is {value?.GetType()}.");

            return false;
        }

        /// <summary>
        /// One-way converter; false is always returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return false;
        }
    }
}
