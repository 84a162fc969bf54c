/*
 * Settings page whose two event handlers switch the fireplace thermostat clock privilege off or on
 * by setting its Value to false or true.
 */
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleClockThermostat : ContentPage
    {
        public SettingsToggleClockThermostat()
        {
            // Builds the page's controls from its XAML, which the XamlCompilation attribute
            // compiles ahead of time.
            InitializeComponent();
        }

        void DisableFireplaceThermostatClockPrivilege(object sender, System.EventArgs e)
        {
            Application.Gfp.Fireplace.ThermostatClockPrivilege.Value = false;
        }

        void EnableFireplaceThermostatClockPrivilege(object sender, System.EventArgs e)
        {
            Application.Gfp.Fireplace.ThermostatClockPrivilege.Value = true;
        }
    }
}
