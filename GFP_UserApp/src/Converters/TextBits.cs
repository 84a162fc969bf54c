/*
 * Turns a UInt32 into a fixed-width string of '0' and '1' characters for display, with the width
 * taken from the binding parameter. Convert throws on bad input instead of logging it, then builds
 * the string starting from the highest requested bit; converting back only logs a warning.
 */
using System;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class TextBits<T> : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is UInt32))
            {
                throw new NotSupportedException($"De value dient {nameof(UInt32)} te zijn.");
            }

            // Only a boxed UInt32 passes these tests; a boxed Int32 or a string parameter is
            // rejected.
            if (!(parameter is UInt32))
            {
                throw new NotSupportedException($"De parameter dient {nameof(UInt32)} te zijn.");
            }

            // Both type checks above have passed, so this rejects only a width of zero.
            if ((UInt32)parameter < 1)
            {
                throw new NotSupportedException($"De parameter dient groter dan 0 te zijn.");
            }

            var text = new StringBuilder();
            // Counts the width down so the highest bit comes first: value 5 with parameter 4
            // checks bits 3, 2, 1 and 0 and yields "0101".
            for (UInt32 bitNumber = (UInt32)parameter; bitNumber > 0; bitNumber--)
            {
                byte bitNummer = (byte)(bitNumber - 1);
                if (Controllers.Shared.IsBitSet((UInt32)value, bitNummer))
                {
                    text = text.Append("1");
                }
                else
                {
                    text = text.Append("0");
                }
            }
            return text.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Logging.Log(this, 2u, 0u, $"{Gfp.Design.Component.Onbekend}", LogLevel.Warn, $"De functie {nameof(ConvertBack)} wordt niet ondersteund.");
            return false;
        }
    }
}
