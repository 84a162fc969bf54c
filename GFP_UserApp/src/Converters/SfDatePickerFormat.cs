/*
 * Chooses the Syncfusion picker's DateFormat from the first character of the culture's short date
 * pattern, ignoring the bound value. Day-first, month-first and year-first patterns map to the
 * matching format. An unrecognised letter or any exception is logged and ends at the dd_MM_yyyy
 * fallback.
 */
using System;
using System.Globalization;
using Syncfusion.XForms.Pickers;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class SfDatePickerFormat : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Controleren of de waarde houdbaar is en omzetten...
                switch (culture.DateTimeFormat.ShortDatePattern[0])
                {
                    // Examples: "dd/MM/yyyy" starts with 'd', "M/d/yyyy" with 'M' and "yyyy-MM-dd"
                    // with 'y'. Only the leading letter is checked, so separators and the order of
                    // the later parts make no difference.
                    case 'd': return DateFormat.dd_MM_yyyy;
                    case 'M': return DateFormat.MM_dd_yyyy;
                    case 'y': return DateFormat.yyyy_MM_dd;

                    default:
                        Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Error, "De ShortDatePattern '" + culture.DateTimeFormat.ShortDatePattern + "' dient te beginnen met 'd', 'M' of 'y'.");
                        break;
                }
            }
            catch (ArgumentNullException ae)
            {
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De {nameof(culture.DateTimeFormat.ShortDatePattern)} heeft een fout veroorzaakt. {ae}.");
            }
            catch (InvalidOperationException ioe)
            {
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De {nameof(culture.DateTimeFormat.ShortDatePattern)} heeft een fout veroorzaakt. {ioe}.");
            }
            catch (Exception e)
            {
                // This general catch also takes an empty pattern, whose [0] index throws
                // IndexOutOfRangeException, and a null culture.
                Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De {nameof(culture.DateTimeFormat.ShortDatePattern)} heeft een fout veroorzaakt. {e}.");
            }

            return DateFormat.dd_MM_yyyy;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return 'd';
        }
    }
}
