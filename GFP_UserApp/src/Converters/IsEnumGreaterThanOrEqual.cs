/*
 * Tells whether the bound enum value ranks at or above the parameter, judged by position in the
 * name list of the value's enum type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using NorvaTro.Gfp.Design;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class IsEnumGreaterThanOrEqual : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Enum))
            {
                Logging.LogWarning("De value dient Enum te zijn.");
                return false;
            }
            if (!(parameter is Enum))
            {
                Logging.LogWarning("De parameter dient Enum te zijn.");
                return false;
            }

            // Enum.GetNames orders names by underlying value; each side's text is looked up there,
            // and a name absent from that list gives index -1, which ranks below every listed
            // name.
            IList<string> enums = Enum.GetNames(value.GetType());
            return enums.IndexOf($"{value}") >= enums.IndexOf($"{parameter}");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return null;
        }
    }
}
