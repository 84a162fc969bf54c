/*
 * Page that works through the middleware room sensor interface: construction sets the sensor
 * history to today, every appearance requests history, and the two event handlers request history
 * from a decreased or increased date.
 */
using System;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class RoomSensorHistoryAccuracyPage : ContentPage
    {
        public RoomSensorHistoryAccuracyPage()
        {
            InitializeComponent();
            // This runs only once per page instance, not on each appearance.
            Middleware.Interfaces.RoomSensor.SetSensorHistoryToday();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Middleware.Interfaces.RoomSensor.RequestSensorHistory();
        }

        protected override void OnDisappearing()
        {
            // Forces a full garbage collection each time the page disappears, before the base
            // handler runs.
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
