/*
 * Code-behind for a compiled XAML settings page whose button click hands a confirmation message,
 * the reset controller and the DealerPlusSettings flag to a confirm handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsButtonResetExpert : ContentPage
	{
		public SettingsButtonResetExpert ()
		{
			InitializeComponent ();
		}
		private void Button_Clicked(object sender, System.EventArgs e)
		{
			// The translated DealerPlusSettings name fills the placeholder in the ConfirmResetData
			// text.
			Application.ConfirmHandler(string.Format(Translations.ConfirmResetData, Translations.DealerPlusSettings), Application.ResetController, ResetFlags.DealerPlusSettings);
		}
	}
}
