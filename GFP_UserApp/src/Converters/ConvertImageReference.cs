using System;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Deze klasse converteert een string naar een imagebestand op basis van de action.
    /// </summary>
    public class CreateImageReferenceFromResourceName : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is bool))
            {
                Logging.LogWarning("De value dient Boolean te zijn.");
                return string.Empty;
            }
            if (!(parameter is string))
            {
                Logging.LogWarning("De parameter dient String te zijn.");
                return string.Empty;
            }
            // An empty name would produce "icon.png", so it is rejected before building a file
            // name.
            if ((string)parameter == string.Empty)
            {
                Logging.LogWarning("De parameter is leeg.");
                return string.Empty;
            }

            // Geef het juiste bestandsnaam aan gebaseerd op Geactiveerd en Gedisabled
            if ((bool)value)
                return "icon" + (string)parameter + ".png";
            else
                return "icon" + (string)parameter + "Disabled.png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return false;
        }
    }

    /// <summary>
    /// Deze klasse converteert een string naar een imagebestand op basis van de action.
    /// </summary>
    public class CreateLanguageFlagReferenceFromTwoLetterISOLanguageName : IValueConverter
    {
        /// <summary>
        /// Builds a flag file name from a language code, for example "nl" gives "flag_nl.png".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is string))
            {
                Logging.LogWarning("De value dient String te zijn.");
                return string.Empty;
            }
            // An empty code would give "flag_.png", so an empty string is returned instead.
            if ((string)value == string.Empty)
            {
                Logging.LogNotSupported("De value is leeg.");
                return string.Empty;
            }

            // Geef het juiste bestandsnaam aan gebaseerd op de iso land
            return "flag_" + (string)value + ".png";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return string.Empty;
        }
    }

    /// <summary>
    /// Deze klasse converteert een string naar een imagebestand op basis van de action.
    /// </summary>
    public class CreateImageReferenceFromAccessLevel : IValueConverter
    {
        /// <summary>
        /// Maps an access level to its badge icon; EndUser has no badge and gets an empty string.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is AccessLevel))
            {
                // A null value is logged with an empty type name.
                Logging.LogNotSupported($"De {nameof(value)} '{value?.GetType()}' dient {nameof(AccessLevel)} te zijn.");
                return string.Empty;
            }

            // Geef het juiste bestandsnaam aan gebaseerd mening
            AccessLevel accessLevel = (AccessLevel)value;
            switch (accessLevel)
            {
                case AccessLevel.User:
                    return string.Empty;
                case AccessLevel.Dealer:
                    return "iconAccessLevelDealer.png";
                case AccessLevel.DealerPlus:
                    return "iconAccessLevelExpert.png";
                case AccessLevel.Oem:
                    return "iconAccessLevelOEM.png";
                case AccessLevel.Odm:
                    return "iconAccessLevelODM.png";
                // Any AccessLevel value added later falls here and shows no icon until it gets its
                // own case.
                default:
                    Logging.LogNotSupported($"{nameof(AccessLevel)} '{accessLevel}' wordt niet ondersteund.");
                    return string.Empty;
            }
        }

        /// <summary>
        /// One-way converter; going back always yields an empty string.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return string.Empty;
        }
    }
}
