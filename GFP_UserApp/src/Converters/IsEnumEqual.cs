/*
 * Tests whether the bound enum value equals the enum passed as parameter, with false for anything
 * that is not an enum.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class IsEnumEqual : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Enum))
            {
                Logging.LogWarning("De value dient Enum te zijn.");
                return false;
            }
            if (!(parameter is Enum))
            {
                Logging.LogWarning("De parameter dient Enum te zijn.");
                return false;
            }

            // Enum.Equals also requires the same enum type, so members of two different enums that
            // share the number 1 compare as false.
            return ((Enum)value).Equals((Enum)parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return null;
        }
    }
}
