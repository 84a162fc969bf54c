using System;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Shows a paired device as two lines: its id in hex bytes and its type, then its sessions and
    /// when it was last active (left out while it is active now, DateTime.MaxValue, or never was).
    /// </summary>
    public class TextUserManagementDevice : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is UserManagementDevice device))
            {
                Logging.Log(string.Empty, 2u, 0u, $"{Design.Component.Onbekend}", LogLevel.Info_4, $"De value dient {nameof(UserManagementDevice)} te zijn.");
                return string.Empty;
            }

            string text = $"{BitConverter.ToString(device.Id).Replace('-', ':')} {device.Type}{Environment.NewLine}#{device.Sessions}";
            if (device.LastActive != DateTime.MinValue && device.LastActive != DateTime.MaxValue)
            {
                text += $" {device.LastActive.ToString("g", culture)}";
            }

            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(string.Empty, 2u, 0u, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return null;
        }
    }
}
