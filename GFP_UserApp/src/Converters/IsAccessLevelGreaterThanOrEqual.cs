/*
 * Decides whether a bound AccessLevel meets the level required by the converter parameter,
 * returning false when either is not an AccessLevel. For electric fireplaces, any required level
 * strictly between User and DealerPlus is lowered to User before the comparison.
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
    /// Convert an AccessLevel in a Boolean.
    /// </summary>
    public class IsAccessLevelGreaterThanOrEqual : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is AccessLevel))
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Warn, "De value dient AccessLevel te zijn.");
                return false;
            }

            if (!(parameter is AccessLevel))
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Warn, "De parameter dient AccessLevel te zijn.");
                return false;
            }
            AccessLevel parameterAccessLevel = (AccessLevel)parameter;
            // When the controller instance is null, the comparison with Electric is false and the
            // parameter stays unchanged; User and DealerPlus themselves are never lowered.
            if ((Controllers.Gfp.Instance?.FireplaceType == Services.FireplaceType.Electric) && ((AccessLevel)parameter > AccessLevel.User) && ((AccessLevel)parameter < AccessLevel.DealerPlus))
            {
                parameterAccessLevel = AccessLevel.User;
            }

            // Enum order decides, so a value equal to the required level returns true.
            return (AccessLevel)value >= parameterAccessLevel;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");
            return default(AccessLevel);
        }
    }
}
