/*
 * Scales the Usage of every Statistic in a bound array to the energy unit from
 * GfpStorage.Settings, reusing the factors from EnergyConsumption so chart and single-value
 * displays agree. Null or non-array input yields an empty array instead of null, so a chart bound
 * to it always receives an array.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    public class EnergyConsumptionChart : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                Logging.LogInformation($"De waarde is 'null'. Nadat de verbinding gemaakt is, wordt de waarde opgevraagd.");
                return Array.Empty<Statistic>();
            }
            if (!(value is Statistic[]))
            {
                Logging.LogNotSupported($"{nameof(Type)} = {value.GetType()} wordt niet ondersteund.");
                return Array.Empty<Statistic>();
            }

            // The elements are copied into a new array of the same length, and the scaling is
            // applied to that array, which is the one returned.
            Statistic[] convertedValue = new Statistic[((Statistic[])value).Length];
            Array.Copy((Statistic[])value, convertedValue, ((Statistic[])value).Length);

            for (int i = 0; i < convertedValue.Length; i++)
            {
                // The setting is checked once per element; in m3 each Usage is multiplied by
                // 0.1144, so a Usage of 10 becomes 1.144.
                switch (GfpStorage.Settings.EnergyUnit)
                {
                    case EnergyUnit.m3:
                        convertedValue[i].Usage *= EnergyConsumption.FACTOR_FROM_KWH_TO_M3;
                        break;
                    case EnergyUnit.kg:
                        convertedValue[i].Usage *= EnergyConsumption.FACTOR_FROM_KWH_TO_KG;
                        break;
                    case EnergyUnit.kWh:
                        break;
                    // An unknown unit logs once per element and leaves every Usage unchanged.
                    default:
                        Logging.LogNotSupported($"{nameof(GfpStorage.Settings.EnergyUnit)} = {GfpStorage.Settings.EnergyUnit} wordt niet ondersteund.");
                        break;
                }
            }
            return convertedValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return Array.Empty<Statistic>();
        }
    }
}
