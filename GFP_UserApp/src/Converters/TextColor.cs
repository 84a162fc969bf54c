/*
 * Formats a Xamarin.Forms Color as a "#RRGGBB" string without its alpha channel. Any other input
 * is logged and gives an empty string, and converting back only logs a warning.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class TextColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is Color))
            {
                Logging.Log(this, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info_4, $"De value dient {nameof(Color)} te zijn.");
                return string.Empty;
            }
            // ToHex gives "#AARRGGBB", so skipping three characters drops the '#' and the alpha
            // pair; opaque red "#FFFF0000" becomes "#FF0000".
            return $"#{new string(((Color)value).ToHex().Skip(3).ToArray())}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Logging.Log(this, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return string.Empty;
        }
    }
}
