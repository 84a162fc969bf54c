using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// Room sensor monitoring page
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsMonitoringRoomSensor : ContentPage
    {
        /// <summary>
        /// page constructor
        /// </summary>
        public DiagnosticsMonitoringRoomSensor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// on page appearing event
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Live readings update only while this page is shown; the value labels stay greyed
            // until the readings are current.
            Middleware.Interfaces.RoomSensor.IsSensorDiagnoseAutoUpdate = true;
        }

        /// <summary>
        /// on page disappearing event
        /// </summary>
        protected override void OnDisappearing()
        {
            // Clear the shared flag on leaving, or diagnostic readings keep updating after the
            // page is gone.
            Middleware.Interfaces.RoomSensor.IsSensorDiagnoseAutoUpdate = false;
            base.OnDisappearing();
        }
    }
}
