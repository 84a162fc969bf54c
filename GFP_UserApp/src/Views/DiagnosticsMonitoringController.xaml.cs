/*
 * Keeps diagnostic auto-update on Application.Gfp.FenveDex switched on only while this page is on
 * screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsMonitoringController : ContentPage
    {
        public DiagnosticsMonitoringController()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Application.Gfp.FenveDex.DiagnosticAutoUpdate = true;
        }

        protected override void OnDisappearing()
        {
            // The flag is cleared before the base call, the reverse of OnAppearing, which sets it
            // after the base call.
            Application.Gfp.FenveDex.DiagnosticAutoUpdate = false;
            base.OnDisappearing();
        }
    }
}
