/*
 * Rounds a double, uint or int to the number of decimals given as a string parameter and returns
 * it as text, showing at least one decimal when that number is above zero. Every invalid input
 * yields an empty string after logging.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Deze klasse rondt een getal af op het opgegeven aantal decimalen en geeft het als tekst terug.
    /// </summary>
    public class TextRoundNumberFractional : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                Logging.LogInformation($"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return string.Empty;
            }
            if (!(value is double) && !(value is uint) && !(value is int))
            {
                Logging.LogNotSupported($"De value dient Double of UInt32 te zijn.");
                return string.Empty;
            }
            if (!(parameter is string))
            {
                Logging.LogWarning("De parameter dient String te zijn.");
                return string.Empty;
            }
            if ((string)parameter == string.Empty)
            {
                Logging.LogNotSupported("De parameter is leeg.");
                return string.Empty;
            }
            // The parameter must parse as an int, so "2" is accepted and "two" is not.
            if (!int.TryParse((string)parameter, out int numberOfDigits))
            {
                Logging.LogWarning($"De parameter {(string)parameter} kan niet geparsed worden naar numberOfDigits.");
                return string.Empty;
            }

            // System.Convert is qualified because this class's own Convert method hides it;
            // Math.Round rounds midpoints to even, so 2.5 with zero digits becomes 2, and a digit
            // count outside 0 to 15 throws.
            double valueRounded = Math.Round(System.Convert.ToDouble(value), numberOfDigits);

            // Zero digits skip the decimal pattern and print a whole number, e.g. 3.7 becomes 4.
            if (numberOfDigits != 0)
            {
                // The pattern starts with a single 0 and is padded with # up to numberOfDigits, so
                // 3 gives "0.0##": 2.5 shows as "2.5" and 2 as "2.0", with a point whatever the
                // culture.
                string digits = $"{0}";
                while (digits.Length < numberOfDigits)
                    digits += "#";

                return string.Format(CultureInfo.InvariantCulture, "{0:0." + digits + "}", valueRounded);
            }
            else
                return $"{valueRounded:0}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return 0d;
        }
    }
}
