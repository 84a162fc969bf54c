/*
 * Colors a pattern button from a multi-binding of an enabled flag and the current pattern id,
 * matched against the PatternId passed as the converter parameter. The matching button gets
 * ColorEnabled, cut to a quarter of its alpha when the flag is false. A mismatch, a null or
 * unknown input, or a wrong parameter type gives ColorBaseDark, and converting back only logs and
 * returns null.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class ColorPatternId : IMultiValueConverter
    {
        /// <summary>
        /// Private 0.25 dimming factor, separate from the one ColorMoodId exposes.
        /// </summary>
        const Double MOOD_ENABLE_ALPHA_MULTIPLIER = 0.25;

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            Color defaultColor = (Color)Application.Resources["ColorBaseDark"];

            if (value == null)
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return defaultColor;
            }

            Boolean isEnabled = false;
            PatternId moodId = 0;

            foreach (object val in value)
            {
                if (val == null)
                {
                    Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Info_4, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                    return defaultColor;
                }
                else if (val is Boolean)
                {
                    isEnabled = (Boolean)val;
                    continue;
                }
                else if (val is Int32)
                {
                    // The incoming Int32 is cast to PatternId and kept in moodId; a later Int32 in
                    // the array overwrites an earlier one.
                    moodId = (PatternId)val;
                    continue;
                }
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(val)} '{val}' wordt niet ondersteund.");
                return defaultColor;
            }

            // A boxed Int32 parameter does not pass this check; it must be a PatternId value.
            if (!(parameter is PatternId))
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De parameter dient PatternId te zijn.");
                return defaultColor;
            }

            Color enabled = (Color)Application.Resources["ColorEnabled"];
            return (moodId == (PatternId)parameter) ? isEnabled ? enabled :
                enabled.MultiplyAlpha(MOOD_ENABLE_ALPHA_MULTIPLIER) :
                defaultColor;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");
            return null;
        }
    }
}
