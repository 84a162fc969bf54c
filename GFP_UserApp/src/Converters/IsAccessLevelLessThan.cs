/*
 * Answers whether the bound AccessLevel is below the AccessLevel passed as converter parameter,
 * returning false whenever either one is missing or of another type.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class IsAccessLevelLessThan : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is AccessLevel))
            {
                Logging.LogWarning("De value dient AccessLevel te zijn.");
                return false;
            }

            if (!(parameter is AccessLevel))
            {
                Logging.LogWarning("De parameter dient AccessLevel te zijn.");
                return false;
            }

            // The comparison uses the enum's underlying numbers, so the outcome follows the order
            // of values in AccessLevel; equal levels give false.
            return ((AccessLevel)value < (AccessLevel)parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return AccessLevel.User;
        }
    }
}
