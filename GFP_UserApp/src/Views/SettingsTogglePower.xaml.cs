/*
 * Settings page whose two event handlers turn the Enabled flag of ThermostatHoursFullPower off or
 * on, on the static Application.Gfp.FenveDex object.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsTogglePower : ContentPage
    {
        public SettingsTogglePower()
        {
            InitializeComponent();
        }
        private void DisableFenveDexThermostatHoursFullPower(object sender, EventArgs e)
        {
            // The value is set outright rather than toggled, so repeated events leave it false.
            Application.Gfp.FenveDex.ThermostatHoursFullPower.Enabled = false;
        }

        private void EnableFenveDexThermostatHoursFullPower(object sender, EventArgs e)
        {
            // Repeated events leave it true.
            Application.Gfp.FenveDex.ThermostatHoursFullPower.Enabled = true;
        }
    }
}
