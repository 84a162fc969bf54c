/*
 * Maps a Bluetooth state, a boolean or a location status to the translated Ok text or to
 * Translations.ActionSheetFalse. It shows "-" where the state is unknown or the input cannot be
 * used. Bluetooth states are handled first in their own switch, while booleans and location
 * statuses share the later path. Converting back only logs a warning and returns false.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using Xamarin.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class TextOkNo : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unknown and any undefined enum value both give "-"; an undefined value also writes a
            // warning log.
            if (value is BluetoothStateType)
            {
                switch ((BluetoothStateType)value)
                {
                    case BluetoothStateType.Unknown:
                        return "-";
                    case BluetoothStateType.Enabled:
                        return Translations.Ok;
                    case BluetoothStateType.Disabled:
                        return Translations.ActionSheetFalse;
                    default:
                        Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"{nameof(value)} = {(BluetoothStateType)value} wordt niet ondersteund.");
                        return "-";
                }
            }
            // Null and every other type end up here, because both type tests fail, and they show
            // "-" rather than an empty string.
            if (!((value is Boolean) | (value is LocationStatus)))
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Info_4, $"De value dient {nameof(Boolean)} of {nameof(LocationStatus)} te zijn.");
                return "-";
            }

            if (value is Boolean)
            {
                if ((Boolean)value)
                {
                    return Translations.Ok;
                }
                return Translations.ActionSheetFalse;
            }

            // Only LocationStatus.Available counts as ok; every other status gives the negative
            // text.
            if ((LocationStatus)value == LocationStatus.Available)
            {
                return Translations.Ok;
            }
            return Translations.ActionSheetFalse;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return false;
        }
    }
}
