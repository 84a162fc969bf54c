/*
 * A Xamarin.Forms page whose button click builds a factory-reset confirmation text and hands it,
 * with the reset controller and Factory flag, to the application's confirm handler.
 */
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsButtonResetFactory : ContentPage
    {
        public SettingsButtonResetFactory()
        {
            InitializeComponent();

        }

        void Button_Clicked(object sender, System.EventArgs e)
        {
            // The translated factory-settings name fills the placeholder in the reset-confirmation
            // format string.
            string text = string.Format(Translations.ConfirmResetData, Translations.FactorySettings); 

            ResetFlags flags = ResetFlags.Factory;
            // No reset happens in this page.
            Application.ConfirmHandler(text, Application.ResetController, flags);
        }
    }
}
