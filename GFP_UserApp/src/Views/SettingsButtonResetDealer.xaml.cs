/*
 * A settings page with one button that asks the user to confirm resetting the dealer settings,
 * passing the reset action and its flag to Application.ConfirmHandler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using static NorvaTro.Gfp.Languages.Translations;

namespace NorvaTro.Gfp.Hmi.Views
{
    //---------------------------------------------------------------------------------
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsButtonResetDealer : ContentPage
    //---------------------------------------------------------------------------------
    {

        //-----------------------------------------------------------------------------
        public SettingsButtonResetDealer()
        //-----------------------------------------------------------------------------
        {
            // Builds the page from its compiled XAML; controls declared there don't exist until
            // this call returns.
            InitializeComponent();
        }

        //-----------------------------------------------------------------------------
        void Button_Clicked(object sender, EventArgs e)
        //-----------------------------------------------------------------------------
        {
            // The prompt fills the translated ConfirmResetData template with the DealerSettings
            // text, and the reset is handed over uncalled, with its flag.
            Application.ConfirmHandler(string.Format(ConfirmResetData, DealerSettings), Application.ResetController, ResetFlags.DealerSettings);
        }
    }
}
