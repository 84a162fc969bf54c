/*
 * Converts Celsius readings to rounded Fahrenheit for display. A single number becomes text, and
 * an array of room sensor history records is converted element by element. IsOffset is passed to
 * Shared.ToFahrenheit on each conversion, and the int converter parameter sets the number of
 * decimals. A null value gives an empty string, but a wrong parameter or value type throws
 * NotSupportedException instead of being logged.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class Temperature<T> : IValueConverter
    {
        public Boolean IsOffset { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            // Controleren of de waarde houdbaar is...
            if (parameter is int == false)
                throw new NotSupportedException("De parameter dient Int32 te zijn.");

            var digits = (int)parameter;

            if (value is double || value is int || value is uint)
            {
                var value2 = System.Convert.ToDouble(value);

                // The rounded value goes with the same digit count to Shared.ParseString.
                // Math.Round rounds halves to even, so 70.25 with one digit becomes 70.2.
                return Shared.ParseString(ToRoundedFahrenheit(value2, digits), digits);
            }

            if (value is Controllers.Honeywell.RoomSensorHistoryData[])
            {
                var value2 = (Controllers.Honeywell.RoomSensorHistoryData[])value;
                var valueOut = new Model.RoomSensorHistoryData[value2.Length];

                for (var i = 0; i < value2.Length; i++)
                {
                    // Each element goes through an explicit conversion to the model type. Its
                    // Temperature is then replaced by the rounded Fahrenheit value read from the
                    // source element.
                    valueOut[i] = (Model.RoomSensorHistoryData)value2[i];

                    var temperature = value2[i].Temperature;
                    var temperatureRounded = ToRoundedFahrenheit(temperature, digits);
                    valueOut[i].Temperature = temperatureRounded;
                }

                return valueOut;
            }

            throw new NotSupportedException("De value dient Double, Int32, UInt32 of RoomSensorHistoryData[] te zijn.");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.Log(this, 2, 0, $"{Design.Component.Onbekend}", LogLevel.Warn, $"De functie ConvertBack wordt niet ondersteund.");
            return 0;
        }

        private double ToRoundedFahrenheit(double celsius, int digits) => Math.Round((double)Shared.ToFahrenheit(celsius, IsOffset), digits);
    }
}
