using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of een number groter of gelijk aan een bepaald (ingegeven) number is.
    /// </summary>

    // Voorbeeld 1 - XAML.
    // IsEnable = "{Binding GfpenContainer.GfpSelected.Belevingsmodule.T1exDiagnose, Converter = {StaticResource IsGreaterOrEqual}, ConverterParameter=25}

    public class IsNumberGreaterThanOrEqualToParameter : IValueConverter
    {
        /// <summary>
        /// Three supported pairs: int with string, double with string, and uint with uint.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Controleer of value gevuld en een nummer is. Bij het opstarten van de applicatie is de initiele waarde null.
            if ((value is int) == false && (value is double) == false && (value is uint) == false)
            {
                // Null, the startup value, fails this check too and gives false.
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient Int32, Double of UInt32 te zijn.");

                return false;
            }

            // Controleer of parameter gevuld en een string is.
            if ((parameter is string) == false && (parameter is uint) == false)
            {
                // XAML passes ConverterParameter=25 as the string "25"; a uint only arrives
                // through x:Static or code.
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De parameter dient String of UInt32 te zijn.");

                return false;
            }

            // Type is Int.
            if (value is int && parameter is string)
            {
                // Controleer of parameter een vulling of waarde heeft, anders dan: string.Empty.
                if ((string)parameter == string.Empty)
                {
                    // Empty text would also fail the parse below; this check gives it its own log
                    // line.
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De parameter is leeg.");

                    return false;
                }

                // Probeer te parsen van parameter als string naar parameterAsInt.
                int parameterAsInt;
                // int.TryParse uses the current thread culture, not the culture argument, and
                // rejects "25.5".
                if (int.TryParse((string)parameter, out parameterAsInt) == false)
                {
                    // An unparseable or out-of-range parameter gives false, never an exception.
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De parameter " + (string)parameter + " kan niet geparsed worden naar parameterNumber.");
                    return false;
                }

                // Controleer dat value gelijk of groter dan parameter is.
                return (int)value >= parameterAsInt;
            }

            // Type is Double.
            if (value is double && parameter is string)
            {
                // Controleer of parameter een vulling of waarde heeft, anders dan: string.Empty.
                if ((string)parameter == string.Empty)
                {
                    // Same empty-string guard as the int branch.
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De parameter is leeg.");

                    return false;
                }

                // Probeer te parsen van parameter als string naar parameterAsDouble.
                double parameterAsDouble;
                // double.TryParse uses the current thread culture, so "2.5" can parse differently
                // on a device set to a comma decimal separator.
                if (double.TryParse((string)parameter, out parameterAsDouble) == false)
                {
                    // Parse failures give false, matching the int branch.
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De parameter " + (string)parameter + " kan niet geparsed worden naar parameterNumber.");
                    return false;
                }

                // Controleer dat value gelijk of groter dan parameter is.
                return (double)value >= parameterAsDouble;
            }

            // Type is UInt.
            if (value is uint && parameter is uint)
            {
                // Controleer dat value gelijk of groter dan parameter is.
                return (uint)value >= (uint)parameter;
            }

            // Reached for allowed types in an unsupported pair, such as an int value with a uint
            // parameter, or a double with a uint.
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De value wordt niet ondersteund.");

            return false;
        }

        /// <summary>
        /// One-way converter; 0 is always returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return 0;
        }
    }
}
