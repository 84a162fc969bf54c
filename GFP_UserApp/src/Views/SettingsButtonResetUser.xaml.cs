/*
 * Settings page whose button click hands a reset message, the reset controller and the
 * UserSettings flag to the application's ConfirmHandler.
 */
using System;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsButtonResetUser : ContentPage
    {
        public SettingsButtonResetUser()
        {
            InitializeComponent();
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The translated user-settings label fills the message template, so the text is
            // rebuilt from the current translations on each click.
            Application.ConfirmHandler(string.Format(Translations.ConfirmResetData, Translations.UserSettings), Application.ResetController, ResetFlags.UserSettings);
        }
    }
}
