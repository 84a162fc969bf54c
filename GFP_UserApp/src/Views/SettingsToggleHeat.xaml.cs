/*
 * A settings page with two event handlers that turn the ThermostatDaysNoHeat option off or on by
 * setting its Enabled flag on Application.Gfp.FenveDex.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleHeat : ContentPage
    {
        public SettingsToggleHeat()
        {
            // Builds the page from its compiled XAML.
            InitializeComponent();
        }

        private void DisableFenveDexThermostatDaysNoHeat(object sender, EventArgs e)
        {
            // Writes false rather than toggling, so repeated events keep the option off.
            Application.Gfp.FenveDex.ThermostatDaysNoHeat.Enabled = false;
        }

        private void EnableFenveDexThermostatDaysNoHeat(object sender, EventArgs e)
        {
            Application.Gfp.FenveDex.ThermostatDaysNoHeat.Enabled = true;
        }
    }
}
