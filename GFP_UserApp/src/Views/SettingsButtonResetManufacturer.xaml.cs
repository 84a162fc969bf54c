/*
 * Settings page whose button passes a translated confirmation message, the application's reset
 * controller and the OEM-settings reset flag to Application.ConfirmHandler.
 */
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsButtonResetManufacturer : ContentPage
    {
        public SettingsButtonResetManufacturer()
        {
            // Builds the page from its compiled XAML.
            InitializeComponent();
        }

        void Button_Clicked(System.Object sender, System.EventArgs e)
        {
            // Inserts the OEM-settings label into the confirm-reset message template; no reset
            // runs here.
            Application.ConfirmHandler(string.Format(Translations.ConfirmResetData, Translations.ResetOemSettings), Application.ResetController, ResetFlags.OemSettings);
        }
    }
}
