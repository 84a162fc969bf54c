/*
 * A settings page whose button click passes a confirmation message, the reset controller and the
 * OdmAll flag to Application.ConfirmHandler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Controllers;

using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsButtonResetAll : ContentPage
	{
		public SettingsButtonResetAll ()
		{
			InitializeComponent ();
		}

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The message comes from inserting the ResetOdmAllSettings text into the
            // ConfirmResetData format string.
            Application.ConfirmHandler<ResetFlags>(String.Format(Translations.ConfirmResetData, Translations.ResetOdmAllSettings), Application.ResetController, ResetFlags.OdmAll);
        }
    }
}
