using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee een boolean omgedraaid kan worden.
    /// Voorbeeld. [true > false, false > true, null > true]
    /// Vergelijkbaar met de '!' operator: https://en.wikipedia.org/wiki/Operators_in_C_and_C%2B%2B#Logical_negation_.28NOT.29.
    /// </summary>

    public class IsInverted : IValueConverter
    {
        /// <summary>
        /// Anything that is not a bool, null included, maps to true, as in the summary table.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value is bool) == false)
            {
                // Logged as a warning because null is expected before the binding is filled.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient Boolean te zijn.");

                return true;
            }

            // Draai waarheid om.
            return (bool)value == false;
        }

        /// <summary>
        /// No inverse is computed; true is always returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return true;
        }
    }
}
