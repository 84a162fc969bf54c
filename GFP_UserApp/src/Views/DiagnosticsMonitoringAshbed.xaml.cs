/*
 * Xamarin.Forms page that sets the shared IsDiagnoseAsbedAutoUpdate flag to true while it is shown
 * and back to false when it is hidden.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiagnosticsMonitoringAshbed : ContentPage
	{
		public DiagnosticsMonitoringAshbed()
		{
			InitializeComponent ();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			// Stays true until OnDisappearing runs.
			Middleware.Interfaces.FenveDex.IsDiagnoseAsbedAutoUpdate = true;
		}

		protected override void OnDisappearing()
		{
			// Cleared before the base call, so it is already false when base teardown runs.
			Middleware.Interfaces.FenveDex.IsDiagnoseAsbedAutoUpdate = false;

			base.OnDisappearing();
		}
	}
}
