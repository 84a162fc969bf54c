using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of een object null (bestaat niet) of is geinitialiseerd.
    /// </summary>

    // Voorbeeld 1 - XAML.
    // IsVisible = "{Binding UcGfp, Converter = {StaticResource IsNull}}

    public class IsNull : IValueConverter
    {
        /// <summary>
        /// Null gives true; any initialized object gives false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return true;
            }
            else if (value is Type)
            {
                return false;
            }

            // Any other non-null object is logged and treated as initialized, giving false.
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De value dient Type te zijn.");

            return false;
        }

        /// <summary>
        /// One-way converter; null is always returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return null;
        }
    }
}
