/*
 * Returns true when the bound Color equals the Color given as converter parameter, and false for a
 * mismatch or when either argument is not a Color, including null.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class IsColorEqual : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Color))
            {
                Logging.LogWarning("De value dient Color te zijn.");
                return false;
            }
            if (!(parameter is Color))
            {
                Logging.LogWarning("De parameter dient Color te zijn.");
                return false;
            }
            // Equality uses Color's own == operator on the two unboxed values, not reference
            // identity.
            return (Color)value == (Color)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return Color.Transparent;
        }
    }
}
