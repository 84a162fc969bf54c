/*
 * Settings page whose two event handlers turn the fireplace logburner setting off or on by writing
 * a boolean to Application.Gfp.Fireplace.Logburner.Value.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleLogburner : ContentPage
    {
        public SettingsToggleLogburner()
        {
            InitializeComponent();
        }

        private void DisableFireplaceLogburner(object sender, EventArgs e)
        {
            // Each handler writes a fixed value instead of flipping the current one, so a repeated
            // event leaves the setting as it is.
            Application.Gfp.Fireplace.Logburner.Value = false;
        }

        private void EnableFireplaceLogburner(object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.Logburner.Value = true;
        }
    }
}
