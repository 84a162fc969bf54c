using NorvaTro.Gfp.Middleware.Interfaces;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// Interaction logic for DiagnosticsMonitoringBelevingsModule.xaml
    /// </summary>
    public partial class DiagnosticsMonitoringBelevingsModule : Xamarin.Forms.ContentPage
    {
        public DiagnosticsMonitoringBelevingsModule()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            FenveDex.IsDiagnoseBelevingsModuleAutoUpdate = true;
        }

        protected override void OnDisappearing()
        {
            // Cleared when the page is left, so live readings stop refreshing while it is not
            // shown.
            FenveDex.IsDiagnoseBelevingsModuleAutoUpdate = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// Async void as a button handler; any exception from the test is not caught here.
        /// </summary>
        private async void TestBelevingsModuleSpots(object sender, System.EventArgs e)
        {
            await FenveDex.TestBelevingsModuleSpots();
        }
    }
}
