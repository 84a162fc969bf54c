/*
 * Forwards the page's lifecycle and date buttons to the shared RoomSensor middleware interface.
 * Construction calls SetSensorHistoryToday, each appearance calls RequestSensorHistory, and the
 * two button handlers call the decreased-date and increased-date request methods.
 */
using NorvaTro.Valbetra.Languages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class RoomSensorHistoryAirQualityPage : ContentPage
    {
        public RoomSensorHistoryAirQualityPage()
        {
            InitializeComponent();

            // This runs only once per page instance, so showing the same instance again does not
            // repeat it.
            Middleware.Interfaces.RoomSensor.SetSensorHistoryToday();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            Middleware.Interfaces.RoomSensor.RequestSensorHistory();
        }

        protected override void OnDisappearing()
        {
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
