using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of een GFP object is.
    /// </summary>

    // Voorbeeld 1 - XAML.
    // IsVisible = "{Binding UcGfp, Converter = {StaticResource IsGfpInstanceAvailable}}

    public class IsGfpInstanceAvailable : IValueConverter
    {
        /// <summary>
        /// Null and every other type give false, so no log is needed here.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Controllers.Gfp;
        }

        /// <summary>
        /// Converting back is not supported for this check.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return null;
        }
    }
}
