/*
 * Picks a highlight color for a mood button from a multi-binding that supplies an enabled flag and
 * the current mood id, compared against the button's MoodId passed as the converter parameter. The
 * matching button gets ColorEnabled, dimmed when the flag is false. Every other button, and every
 * invalid or missing input, gets ColorBaseDark.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Hmi.Views;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class ColorMoodId : IMultiValueConverter
    {
        /// <summary>
        /// Alpha factor for a selected but disabled entry, also used by ColorMyMoodId: a fully
        /// opaque ColorEnabled becomes 25% opaque.
        /// </summary>
        internal const Double MOOD_ENABLE_ALPHA_MULTIPLIER = 0.25;

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            Color defaultColor = (Color)Application.Resources["ColorBaseDark"];

            if (value == null)
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return defaultColor;
            }

            Boolean isEnabled = false;
            MoodId moodId = 0;

            // Values are sorted by type, not position, and the last Boolean and last Int32 win. An
            // empty array leaves the flag false and the id 0, so only a parameter of 0 then gets
            // the dimmed color.
            foreach (object val in value)
            {
                // A null entry is logged at the lower Info_4 level, unlike the other failures, and
                // returns the default color.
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
                    moodId = (MoodId)val;
                    continue;
                }
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(val)} '{val}' wordt niet ondersteund.");
                return defaultColor;
            }

            // The parameter must be a boxed MoodId; a plain Int32 parameter fails this check even
            // if its number matches.
            if (!(parameter is MoodId))
            {
                Logging.Log(string.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De parameter dient MoodId te zijn.");
                return defaultColor;
            }
            Color enabled = (Color)Application.Resources["ColorEnabled"];
            return (moodId == (MoodId)parameter) ? isEnabled ? enabled :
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
