/*
 * Picks a text color from a temperature reading and its limits. The binding supplies an int
 * reading plus a lower limit at position 1 and an upper limit at position 2, both
 * DiagnoseBelevingsModuleTemp values compared as ints. The result is ColorEnabled when the reading
 * lies within the limits and ColorWarning otherwise. Missing data or unexpected input falls back
 * to ColorEnabled, or to LightGray if the colors cannot be loaded.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of een temperatuur tussen het interval liggen van een minimale temperatuur en maximale temperatuur.
    /// </summary>
    public class IsTemperatureValid : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Zijn kleuren correct geladen?
            Application.Resources.TryGetValue("ColorEnabled", out object objectColorEnabled);
            Application.Resources.TryGetValue("ColorWarning", out object objectColorWarning);

            // Was er iets fout?
            if (objectColorEnabled is Color == false ||
                objectColorWarning is Color == false)
            {
                // Both colors are checked before anything else, so the later casts to Color cannot
                // fail.
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "Fout in opvragen kleuren project-resources.");

                return Color.LightGray;
            }

            // Controleer of array value niet leeg is.
            if (value == null)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");

                // With no data yet, the neutral ColorEnabled is returned instead of the warning
                // color.
                return objectColorEnabled;
            }

            // Initialiseer variablen.
            int huidigeWaarde = 0;
            // If an index never supplies a limit, that limit stays 0; with neither limit given,
            // only a reading of exactly 0 is treated as in range.
            int diagnoseWaardeMinValue = 0;
            int diagnoseWaardeMaxValue = 0;

            // Lees waardes uit - N.B. blijft feitelijk altijd drie argumenten - zie XAML.
            for (int i = 0; i < value.Length; i++)
            {
                if (value[i] == null)
                {
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Info, "De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");

                    return objectColorEnabled;
                }
                else if (value[i] is int)
                {
                    // Any int element overwrites the reading, whatever its index, so the last int
                    // in the array wins.
                    huidigeWaarde = (int)value[i];
                }
                else if (value[i] is DiagnoseBelevingsModuleTemp)
                {
                    // Position alone decides which limit is which, so the XAML binding order must
                    // stay reading, minimum, maximum. For example, 25 with limits casting to 10
                    // and 30 gives ColorEnabled, while 35 gives ColorWarning.
                    if (i == 1)
                    {
                        diagnoseWaardeMinValue = (int)(DiagnoseBelevingsModuleTemp)value[i];
                    }
                    else if (i == 2)
                    {
                        diagnoseWaardeMaxValue = (int)(DiagnoseBelevingsModuleTemp)value[i];
                    }
                    else
                    {
                        Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, $"{nameof(i)} = {i} wordt niet ondersteund.");
                        // An enum value at index 0 or beyond index 2 has no meaning here and stops
                        // the conversion.
                        return objectColorEnabled;
                    }
                }
                else
                {
                    Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, $"{nameof(Type)} = {value[i].GetType()} wordt niet ondersteund.");
                    return objectColorEnabled;
                }
            }

            // Controleer of value gelijk of gelegen is tussen minValue en maxValue.
            return huidigeWaarde >= diagnoseWaardeMinValue && huidigeWaarde <= diagnoseWaardeMaxValue ? (Color)objectColorEnabled : (Color)objectColorWarning;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return null;
        }
    }
}
