/*
 * Code-behind for a page that drives the room sensor's light-intensity history through the shared
 * Middleware.Interfaces.RoomSensor object, resetting the date once per page instance and
 * requesting history whenever the page is shown or the date is stepped.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class RoomSensorHistoryLightIntensityPage : ContentPage
    {
        public RoomSensorHistoryLightIntensityPage()
        {
            InitializeComponent();
            // Runs only when the page is created, not on each appearance.
            Middleware.Interfaces.RoomSensor.SetSensorHistoryToday();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs every time the page is shown, including returns to it.
            Middleware.Interfaces.RoomSensor.RequestSensorHistory();
        }

        protected override void OnDisappearing()
        {       
            // Forces a full garbage collection each time the page leaves view.
            GC.Collect();
            base.OnDisappearing();
        }

        /// <summary>
        /// Both event arguments are ignored.
        /// </summary>
        private void DecreaseRequestedDate(object sender, EventArgs e)
        {
            Middleware.Interfaces.RoomSensor.RequestSensorHistoryFromDecreasedDate();
        }

        private void IncreaseRequestedDate(object sender, EventArgs e)
        {
            Middleware.Interfaces.RoomSensor.RequestSensorHistoryFromIncreasedDate();
        }
    }
}
