/*
 * Scales a double binding value by a double converter parameter; for example, a value of 400 with
 * parameter 0.25 gives 100.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class RelativeSize<T> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Controleren of de waarde houdbaar is...
            if ((value is double) == false)
            {
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De value dient Double te zijn.");
                return 0;
            }

            // Controleren of de waarde houdbaar is...
            if ((parameter is double) == false)
            {
                // The parameter must already be a boxed double. Null or any other type, a string
                // among them, is logged and gives 0 instead of a product.
                Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De parameter dient Double te zijn.");
                return 0;
            }

            return (double)parameter * (double)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return 0;
        }
    }
}
