/*
 * Xamarin.Forms page that sets the FenveDex flag IsDomoticsMeasureAutoUpdate while it is shown and
 * clears it when it leaves the screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Converters;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DiagnosticsMonitoringDomotics : ContentPage
	{
		public DiagnosticsMonitoringDomotics ()
		{
			InitializeComponent ();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            Middleware.Interfaces.FenveDex.IsDomoticsMeasureAutoUpdate = true;
        }

        protected override void OnDisappearing()
        {

            // Clearing the flag on each disappearance keeps it set only while this page is
            // visible.
            Middleware.Interfaces.FenveDex.IsDomoticsMeasureAutoUpdate = false;
            base.OnDisappearing();

        }
    }
}
