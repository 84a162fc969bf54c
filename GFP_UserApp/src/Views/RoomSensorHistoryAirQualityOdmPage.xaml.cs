/*
 * Page that shows sensor history by delegating every request to the middleware room sensor
 * interface. The constructor sets the requested day to today, each appearance requests history for
 * the current day, and the two handlers step the day back or forward.
 */
using System;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class RoomSensorHistoryAirQualityOdmPage : ContentPage
    {
        public RoomSensorHistoryAirQualityOdmPage()
        {
            InitializeComponent();
            // Set once per page instance, so the chosen day is kept when the page reappears.
            Middleware.Interfaces.RoomSensor.SetSensorHistoryToday();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Middleware.Interfaces.RoomSensor.RequestSensorHistory();
        }
        protected override void OnDisappearing()
        {
            // Forces a garbage collection before the base handler runs, each time the page leaves
            // view.
            GC.Collect();
            base.OnDisappearing();
        }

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
