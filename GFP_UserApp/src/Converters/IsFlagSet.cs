using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Converter waarmee gecontroleerd kan worden of een Enum value bestaat uit bepaalde vlag waardes.
    /// </summary>
    
    // Voorbeeld 1 - XAML.
    // IsVisible = "{Binding GfpenContainer.GfpSelected.DeviceModel, Converter = {StaticResource IsFlagSet}, ConverterParameter = {x:Static Modbus:ModbusCoil.AirScrubberSupported}}

    // Voorbeeld 2 - XAML.
    // Action = "{Binding GfpenContainer.GfpSelected.DeviceModel, Converter = {StaticResource IsFlagSet}, ConverterParameter = {x:Static Modbus:ModbusCoil.HmiGfp8400}}
    
    public class IsFlagSet : IValueConverter
    {
        /// <summary>
        /// HasFlag is true when every bit of parameter is set in value, so a combined parameter
        /// needs all of its flags.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Controleer of argument is aangegeven.
            if ((value is Enum) == false)
            {
                // Null or non-enum input gives false rather than an exception, so bound controls
                // stay hidden or disabled.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De value dient Enum te zijn.");

                return false;
            }

            // Controleer of argument is aangegeven.
            if ((parameter is Enum) == false)
            {
                // HasFlag throws when the two enums are of different types, so the parameter type
                // should match the bound value's type.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, "De parameter dient Enum te zijn.");

                return false;
            }

            // Controleer of meegegeven argument bestaat uit specifieke (ingegeven) vlaggen.
            return ((Enum)value).HasFlag((Enum)parameter);
        }

        /// <summary>
        /// One-way only; returning null leaves the source untouched.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De functie ConvertBack wordt niet ondersteund.");

            return null;
        }
    }
}
