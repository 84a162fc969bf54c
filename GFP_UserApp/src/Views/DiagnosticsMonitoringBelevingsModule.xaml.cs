/*
 * Page that binds to its own view model and keeps the static FenveDex auto-update flag on only
 * while it is shown, and forwards a button event to a spot test.
 */
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Hmi.ViewModels;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// Interaction logic for DiagnosticsMonitoringBelevingsModule.xaml
    /// </summary>
    [System.ComponentModel.DesignTimeVisible(false)]
    public partial class DiagnosticsMonitoringBelevingsModule : Xamarin.Forms.ContentPage
    {
        /// <summary>
        /// Created with the page, so binding data lives exactly as long as this page instance.
        /// </summary>
        DiagnosticsMonitoringBelevingsModuleViewModel _vm = new DiagnosticsMonitoringBelevingsModuleViewModel();

        public DiagnosticsMonitoringBelevingsModule()
        {
            InitializeComponent();
            BindingContext = _vm;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set on every appearance, since disappearing clears it.
            Middleware.Interfaces.FenveDex.IsDiagnoseBelevingsModuleAutoUpdate = true;
        }

        protected override void OnDisappearing()
        {
            // Cleared before the base call so updates stop as the page leaves.
            Middleware.Interfaces.FenveDex.IsDiagnoseBelevingsModuleAutoUpdate = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// An async void event handler returns to its caller at the first await.
        /// </summary>
        private async void TestBelevingsModuleSpots(object sender, System.EventArgs e)
        {
            await Middleware.Interfaces.FenveDex.TestBelevingsModuleSpots();
        }
    }
}
