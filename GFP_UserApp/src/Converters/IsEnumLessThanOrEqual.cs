using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee cultureinvariant Enum waardes vergeleken kunnen worden ongeacht de mapping. 
    /// Zo kan men controleren of een Enum value y kleiner/gelijk dan/aan een Enum value x mogelijke mappings zijn: 0 == Brown tot 3 == White.
    /// </summary>

    // Voorbeeld XAML. 
    // IsVisible = "{Binding GfpenContainer.GfpSelected.Color, Converter = {StaticResource IsEnumLessThanOrEqual}, ConverterParameter = {x:Static Xamarin:Color.White}}

    public class IsEnumLessThanOrEqual : IValueConverter
    {
        /// <summary>
        /// Compares by position in the declaration order of value's enum type, not by numeric
        /// value, so it gives the same answer whatever numbers the members are mapped to.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Controleer of argument is aangegeven.
            if ((value is Enum) == false)
            {
                // A non-enum value, including null before the binding is filled, is reported as
                // false.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient Enum te zijn.");

                return false;
            }

            // Controleer of argument is aangegeven.
            if ((parameter is Enum) == false)
            {
                // Check parameter separately so the log says which argument was wrong.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De parameter dient Enum te zijn.");

                return false;
            }

            // Lees lijst met opsommingstypen values in.
            IList<string> values = Enum.GetNames(value.GetType());

            // Controleer of bindende value kleiner dan of gelijk aan parameter is.
            return values.IndexOf(value.ToString()) <= values.IndexOf(parameter.ToString());
        }

        /// <summary>
        /// One-way converter: there is no way back from a bool to an enum value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return null;
        }
    }
}
