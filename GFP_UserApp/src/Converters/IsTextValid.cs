using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of bepaalde string waardes (mail, telefoonnummer of url) in het juiste formaat is.
    /// </summary>

    // Voorbeeld XAML. TextColor = "{Binding GfpenContainer.GfpSelected.Status.Stopcontactnummer, Converter = {StaticResource IsPhoneValid}}

    /// <summary>
    /// Class for converter to determine if given text is a valid e-mail.
    /// </summary>
    public class IsMailValid : IValueConverter
    {
        /// <summary>
        /// Whole string must match; a quoted local part or a bracketed IPv4 address after @ is
        /// allowed, and the last domain label is 2 to 24 characters.
        /// </summary>
        private const string MailPattern = @"^(?("")("".+?(?<!\\)""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-0-9a-z]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$";

        /// <summary>
        /// Regex.Match is called with IgnoreCase, so upper and lower case letters are both accepted.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Null is expected before the connection is made, so it is logged only as info.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Info, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");

                return false;
            }
            else if (value is string == false)
            {
                // Non-string values are rejected instead of being converted with ToString.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient String te zijn.");

                return false;
            }

            // Regex.Match caches the parsed pattern, so repeated calls do not rebuild it.
            return Regex.Match((string)value, MailPattern, RegexOptions.IgnoreCase).Success;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return string.Empty;
        }
    }

    /// <summary>
    /// Class for converter to determine if given text is a valid phonenumber.
    /// </summary>
    public class IsPhoneValid : IValueConverter
    {
        /// <summary>
        /// Optional leading +, an optional bracketed part, digits with dashes, dots or spaces, and
        /// it must end in a digit; "+31 (0)6-12 34" passes, "12-" does not.
        /// </summary>
        private const string PhonePattern = @"^\+?(\d[\d-. ]+)?(\([\d-. ]+\))?[\d-. ]+\d$";

        /// <summary>
        /// At least two characters are needed, since [\d-. ]+ and the final \d each take one.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Null before the connection is made is logged as info, not as a fault.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Info, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");

                return false;
            }
            else if (value is string == false)
            {
                // Only strings are checked; numbers bound directly give false.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient String te zijn.");

                return false;
            }

            // Matching is anchored, so extra text before or after the number fails.
            return Regex.Match((string)value, PhonePattern).Success;
        }

        /// <summary>
        /// One-way converter; an empty string is always returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return string.Empty;
        }
    }

    /// <summary>
    /// Class for converter to determine if given text is a valid Url.
    /// </summary>
    public class IsUrlValid : IValueConverter
    {
        /// <summary>
        /// Scheme is optional but must be http or https; at least one dot-separated part is needed,
        /// so "localhost" fails while "example.com/a" passes.
        /// </summary>
        private const string UrlPattern = @"^(?:http(s)?:\/\/)?[\w.-]+(?:\.[\w\.-]+)+[\w\-\._~:/?#[\]@!\$&'\(\)\*\+,;=.]+$";

        /// <summary>
        /// Same null and type handling as the mail and phone converters.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                // Null before the connection is made is logged as info.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Info, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");

                return false;
            }
            else if (value is string == false)
            {
                // Non-string values give false.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient String te zijn.");

                return false;
            }

            // The pattern is anchored at both ends, so spaces anywhere make the text invalid.
            return Regex.Match((string)value, UrlPattern).Success;
        }

        /// <summary>
        /// One-way converter; an empty string is always returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return string.Empty;
        }
    }
}
