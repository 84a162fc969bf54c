/*
 * Decides whether the clock thermostat is available purely from the state of the Gfp controller
 * singleton; the bound values in the array are never read, so they only decide when the result is
 * recalculated.
 */
using System;
using System.Globalization;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Converters
{
    /// <summary>
    /// Deze klasse geeft aan of de klokthermostaat beschikbaar is.
    /// </summary>
    public class IsClockThermostatAvailable : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Controllers.Gfp.Instance == null)
            {
                Logging.LogWarning("De Gfp Instance is null.");
                return false;
            }

            // Without the thermostat privilege the clock thermostat is never available.
            if (Controllers.Gfp.Instance.Fireplace.ThermostatPrivilege.Value == false)
                return false;

            // Otherwise only an ItcRemote fireplace that lacks the clock privilege and has a
            // software id below V0020 is excluded; failing any one of these three conditions keeps
            // it available.
            if (Controllers.Gfp.Instance.Fireplace.ThermostatClockPrivilege.Value == false &&
                Controllers.Gfp.Instance.FireplaceType == Services.FireplaceType.ItcRemote &&
                Controllers.Gfp.Instance.FenveDex.SoftwareId.Value < ItcControllerSoftwareVersion.V0020)
                return false;

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
        {
            Logging.LogNotSupported();
            return null;
        }
    }
}
