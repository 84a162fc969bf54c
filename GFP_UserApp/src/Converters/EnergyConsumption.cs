/*
 * Turns a uint reading from the bound source into a double scaled to the energy unit chosen in
 * GfpStorage.Settings, so one raw number can be shown as kWh, m3 or kg. The two factors are
 * internal so that EnergyConsumptionChart applies identical scaling to its chart data.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class EnergyConsumption : IValueConverter
    {
        /// <summary>
        /// Multipliers applied to the raw value; for example 1000 becomes 114.4 for m3 and 79 for
        /// kg.
        /// </summary>
        internal const double FACTOR_FROM_KWH_TO_M3 = 0.1144;
        internal const double FACTOR_FROM_KWH_TO_KG = 0.079;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                Logging.LogInformation($"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                // A boxed int 0, not a double, is returned on null or on a wrong type.
                return 0;
            }
            if (!(value is uint))
            {
                Logging.LogNotSupported($"{nameof(Type)} = {value.GetType()} wordt niet ondersteund.");
                return 0;
            }
            double convertedValue = (uint)value;

            // The unit is read at conversion time and not cached, so a changed setting is applied
            // on the next evaluation of the binding.
            switch (GfpStorage.Settings.EnergyUnit)
            {
                case EnergyUnit.m3:
                    convertedValue *= FACTOR_FROM_KWH_TO_M3;
                    break;
                case EnergyUnit.kg:
                    convertedValue *= FACTOR_FROM_KWH_TO_KG;
                    break;
                case EnergyUnit.kWh:
                    break;
                // An unknown unit is logged and the value is returned unscaled, as for kWh.
                default:
                    Logging.LogNotSupported($"{nameof(GfpStorage.Settings.EnergyUnit)} = {GfpStorage.Settings.EnergyUnit} wordt niet ondersteund.");
                    break;
            }

            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return 0;
        }
    }
}
