using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class SettingsIgnition : ContentPage
    {
		public SettingsIgnition ()
        {
            // Set before InitializeComponent so relative bindings like ToggleIgniteCommand resolve
            // against this page.
            BindingContext = this;

			InitializeComponent ();
        }
    }
}
