/*
 * Xamarin.Forms page whose button asks the user to confirm a reset, then hands the request to the
 * reset controller.
 */
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsButtonResetFenveDex : ContentPage
    {
        public SettingsButtonResetFenveDex()
        {
            InitializeComponent();
        }
        void Button_Clicked(object sender, EventArgs e)
        {
            // The prompt is the reset-data template with the fireplace label inserted; the
            // controller and ResetFlags.Itc go to the confirm handler together.
            Application.ConfirmHandler(string.Format(Translations.ConfirmResetData, Translations.ResetFireplace), Application.ResetController, ResetFlags.Itc);
        }
    }
}
