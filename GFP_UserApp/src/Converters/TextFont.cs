/*
 * Chooses a font resource from a boolean so that bound text can switch between regular and bold.
 * True gives the "FontBaseBold" resource and false gives "FontBase", and converting back only logs
 * a warning.
 */
using System;
using Xamarin.Forms;
using Syncfusion.SfChart.XForms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class TextFont : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A non-boolean value is logged as a warning but still falls back to the regular font
            // instead of returning nothing.
            if (!(value is bool))
            {
                Logging.Log(this, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"De value dient {nameof(Boolean)} te zijn.");
                return Application.Resources["FontBase"];
            }
            if (!(bool)value)
            {
                return Application.Resources["FontBase"];
            }
            return Application.Resources["FontBaseBold"];
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Logging.Log(this, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return false;
        }
    }
}
