/*
 * Page that shows a room sensor's detection-counter history through the shared middleware
 * interface; construction calls SetSensorHistoryToday once, each appearance requests the history,
 * and two event handlers request it from a decreased or increased date.
 */
using System;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class RoomSensorHistoryDetectionCounterPage : ContentPage
    {
        public RoomSensorHistoryDetectionCounterPage()
        {
            InitializeComponent();

            Middleware.Interfaces.RoomSensor.SetSensorHistoryToday();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Runs on every appearance, after the constructor's call, so the history is requested
            // again whenever the page is shown.
            Middleware.Interfaces.RoomSensor.RequestSensorHistory();
        }

        protected override void OnDisappearing()
        {
            // Forces a full garbage collection each time the page is hidden, before the base
            // handler runs.
            GC.Collect();
            base.OnDisappearing();
        }

        private void DecreaseRequestedDate(System.Object sender, System.EventArgs e)
        {
            Middleware.Interfaces.RoomSensor.RequestSensorHistoryFromDecreasedDate();
        }

        private void IncreaseRequestedDate(System.Object sender, System.EventArgs e)
        {
            Middleware.Interfaces.RoomSensor.RequestSensorHistoryFromIncreasedDate();
        }
    }
}
