/*
 * Returns true only when a boxed double, int or uint equals zero. Any other type, including null
 * and other numeric types such as long or float, is logged and returns false.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of een nummer gelijk is aan 0 (nul).
    /// </summary>

    // Voorbeeld 1 - XAML.
    // IsEnable = "{Binding GfpenContainer.GfpSelected.Configuratie.T2exMax, Converter = {StaticResource IsZero}}
    
    public class IsZero : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double)
            {
                // The comparison is exact, so a tiny result such as 0.0000001 gives false.
                return (double)value == 0;
            }

            if (value is int)
            {
                return (int)value == 0;
            }

            if (value is uint)
            {
                return (uint)value == 0;
            }

            // Null falls through here as well, because no type check matches it.
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient nummer te zijn.");

            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return 0;
        }
    }
}
