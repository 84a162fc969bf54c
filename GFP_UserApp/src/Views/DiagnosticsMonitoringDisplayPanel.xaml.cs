using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsMonitoringDisplayPanel : ContentPage
    {
        /// <summary>
        /// Initialise the display panel monitoring view
        /// </summary>
        public DiagnosticsMonitoringDisplayPanel()
        {
            // The voltage label starts disabled and is only enabled by the IsActual style when
            // both IsConnected and IsDisplayPanelMeasureActual are true.
            InitializeComponent();
        }

        /// <summary>
        /// This function will set "FenveDex.IsDisplayPanelMeasureAutoUpdate" to true when 
        /// the display panel page is showing on screen.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Middleware.Interfaces.FenveDex.IsDisplayPanelMeasureAutoUpdate = true;
        }

        /// <summary>
        /// This function will set "FenveDex.IsDisplayPanelMeasureAutoUpdate" to false when 
        /// leaving the display panel page.
        /// </summary>
        protected override void OnDisappearing()
        {
            // Cleared before the base call, mirroring OnAppearing, so automatic updating runs only
            // while this page is shown.
            Middleware.Interfaces.FenveDex.IsDisplayPanelMeasureAutoUpdate = false;
            base.OnDisappearing();
        }
    }
}
