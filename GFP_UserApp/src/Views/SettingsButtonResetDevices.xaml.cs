using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsButtonResetDevices : ContentPage
    {
        public SettingsButtonResetDevices()
        {
            InitializeComponent();
        }

        private void Button_Clicked(object sender, System.EventArgs e)
        {
            // Asks for confirmation before resetting with ResetFlags.ExternalDevices; the XAML enables
            // this button only while GfpState is Idle.
            Application.ConfirmHandler(string.Format(Translations.ConfirmResetData, Translations.ResetExternalDevices), Application.ResetController, ResetFlags.ExternalDevices);
        }
    }
}
