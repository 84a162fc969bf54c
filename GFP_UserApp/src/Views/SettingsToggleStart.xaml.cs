/*
 * Settings page whose two handlers each write one fixed RemoteConfiguration value into the shared
 * Application.Gfp.Fireplace state; whichever runs last decides the stored setting.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleStart : ContentPage
    {
        public SettingsToggleStart()
        {
            // Loads the compiled XAML; it must run before any page element is touched.
            InitializeComponent();
        }
        private void SetFireplaceRemoteConfigurationToOneButton(object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.RemoteConfiguration.Value = RemoteConfiguration.OneButton;
        }

        private void SetFireplaceRemoteConfigurationToTwoButtons(object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.RemoteConfiguration.Value = RemoteConfiguration.TwoButton;
        }
    }
}
