/*
 * Colors a pressure indicator from a two-value multi-binding: the first UInt32 is the switch-off
 * pressure and the second the actual pressure. Above the switch-off level the indicator shows
 * ColorWarning at 75% alpha. Otherwise it shows ColorEnabled at 75% alpha while the controller is
 * connected, and full ColorDisabled when it is not. Invalid input falls back to opaque
 * ColorEnabled.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Views;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class ColorSwitchOffPressure : IMultiValueConverter
    {
        private const Double PRESSURE_ENABLE_ALPHA_MULTIPLIER = 0.75;

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            Color enabledColor = (Color)Application.Resources["ColorEnabled"];

            if (value == null)
            {
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return enabledColor;
            }

            UInt32 switchOffPressure = 0;
            UInt32 actualPressure = 0;

            // Values are assigned by position, so binding order matters. A missing second value
            // leaves actualPressure at 0, and a third value aborts with the fallback color.
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == null)
                {
                    Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Info_4, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                    return enabledColor;
                }

                if (!(value[i] is UInt32))
                {
                    Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(Type)} = {value[i].GetType()} wordt niet ondersteund.");
                    return enabledColor;
                }

                switch (i)
                {
                    case 0:
                        switchOffPressure = (UInt32)value[i];
                        break;

                    case 1:
                        actualPressure = (UInt32)value[i];
                        break;

                    default:
                        {
                            Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(i)} = {i} wordt niet ondersteund.");
                            return enabledColor;
                        }
                }
            }

            Color warningColor = (Color)Application.Resources["ColorWarning"];
            Color disabledColor = (Color)Application.Resources["ColorDisabled"];
            // The comparison is strict: 1200 against 1000 gives the warning color, while 1000
            // against 1000 goes on to the connection check. Connection state is read directly from
            // the controller at conversion time rather than coming from the binding.
            return (actualPressure > switchOffPressure) ? warningColor.MultiplyAlpha(PRESSURE_ENABLE_ALPHA_MULTIPLIER) :
                   (Controllers.Gfp.Instance.IsConnected ? enabledColor.MultiplyAlpha(PRESSURE_ENABLE_ALPHA_MULTIPLIER) : disabledColor);
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");
            return null;
        }
    }
}
