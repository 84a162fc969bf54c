/*
 * Highlights the user's own mood slots. Like ColorMoodId, it reads an enabled flag and a current
 * mood id from a multi-binding, but the converter parameter is an Int32 offset added to the
 * controller's MyMoodIdBase before comparing. A match gives ColorEnabled, dimmed by ColorMoodId's
 * alpha factor when disabled, and anything else gives ColorBaseDark.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class ColorMyMoodId : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            Color defaultColor = (Color)Application.Resources["ColorBaseDark"];

            if (value == null)
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return defaultColor;
            }

            Boolean isEnabled = false;
            Int32 moodId = 0;

            // Boolean and Int32 entries are recognised by type, and the last of each wins; a null
            // or any other type stops conversion with the default color.
            foreach (object val in value)
            {
                if (val == null)
                {
                    Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Info_4, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                    return defaultColor;
                }
                else if (val is Boolean)
                {
                    isEnabled = (Boolean)val;
                    continue;
                }
                else if (val is Int32)
                {
                    moodId = (Int32)val;
                    continue;
                }
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(val)} '{val}' wordt niet ondersteund.");
                return defaultColor;
            }

            if (!(parameter is Int32))
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"De parameter dient Int32 te zijn.");
                return defaultColor;
            }

            // The slot is relative to the base read at each conversion: with a base of 10 and
            // parameter 2, only mood id 12 is highlighted.
            Int32 ownMood = Controllers.Gfp.Instance.MyMoodIdBase + (Int32)parameter;

            Color enabled = (Color)Application.Resources["ColorEnabled"];
            return (moodId == ownMood) ? isEnabled ? enabled :
                enabled.MultiplyAlpha(Converters.ColorMoodId.MOOD_ENABLE_ALPHA_MULTIPLIER) :
                defaultColor;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");
            return null;
        }
    }
}
