/*
 * Shows an item only when it is available and the stored settings access level meets the level
 * required in the parameter. The bound value supplies just the availability flag; the access level
 * is read from GfpStorage.Settings at conversion time, not from the binding.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Views;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Convert an availability Boolean and an AccessLevel in a Boolean.
    /// </summary>
    public class IsAccessLevelGreaterThanOrEqualAndItemIsAvailable : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Boolean))
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Warn, "De value dient Boolean te zijn.");
                return false;
            }

            if (!(parameter is AccessLevel))
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Warn, "De parameter dient AccessLevel te zijn.");
                return false;
            }
            AccessLevel parameterAccessLevel = (AccessLevel)parameter;
            // This is the same electric-fireplace rule as in IsAccessLevelGreaterThanOrEqual:
            // levels strictly between User and DealerPlus count as User.
            if ((Controllers.Gfp.Instance?.FireplaceType == Services.FireplaceType.Electric) && ((AccessLevel)parameter > AccessLevel.User) && ((AccessLevel)parameter < AccessLevel.DealerPlus))
            {
                parameterAccessLevel = AccessLevel.User;
            }

            // For enum values, "not less than" equals "greater than or equal". An unavailable item
            // gives false at any level.
            return ((Boolean)value) && !(GfpStorage.Settings.AccessLevel < parameterAccessLevel);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");
            return false;
        }
    }
}
