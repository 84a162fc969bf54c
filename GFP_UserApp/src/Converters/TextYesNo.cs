/*
 * Converts a bool to the translated Yes or No text in one direction only.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Shows a bool as the translated Yes or No text.
    /// </summary>
    public class TextYesNo : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unlike the version converter, this logs nothing, so null or any non-bool just shows
            // blank.
            if (!(value is bool))
            {
                return string.Empty;
            }

            return (bool)value ? Translations.ActionSheetTrue : Translations.ActionSheetFalse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Writing back is refused: a warning is logged and false is returned, whatever the
            // text.
            Logging.Log(string.Empty, 2u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return false;
        }
    }
}
