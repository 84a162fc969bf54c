/*
 * Shows two opposite switches for the fireplace maintenance date and keeps exactly one of them on;
 * choosing either raises Toggled with the new enabled value.
 */
namespace NorvaTro.Gfp.Hmi.Views
{
    using Xamarin.Forms;

    using NorvaTro.Gfp.Controllers;
    using NorvaTro.Gfp.Hmi.Controls;
    using NorvaTro.Gfp.Languages;

    public partial class SettingsToggleMaintenance : ContentPage
    {
        /// <summary>
        /// Carries true for on and false for off.
        /// </summary>
        internal event System.EventHandler<bool> Toggled;

        public SettingsToggleMaintenance()
        {
            InitializeComponent();

            // Both switches start from the same flag, so exactly one begins on.
            off.IsToggled = !Controllers.Gfp.Instance.Fireplace.MaintenanceDate.Enabled;
            on.IsToggled = Controllers.Gfp.Instance.Fireplace.MaintenanceDate.Enabled;
        }

        private void ToggleMaintenanceOff(object sender, System.EventArgs e)
        {
            off.IsToggled = true;
            on.IsToggled = false;

            // Reading the handler into a local first keeps the null check and the call on the same
            // delegate.
            var handler = this.Toggled;
            if (handler != null)
                NorvaTro.Gfp.Application.Invoke(handler, false);
        }

        private void ToggleMaintenanceOn(object sender, System.EventArgs e)
        {
            off.IsToggled = false;
            on.IsToggled = true;

            var handler = this.Toggled;
            if (handler != null)
                NorvaTro.Gfp.Application.Invoke(handler, true);
        }
    }
}
