/*
 * Page code that passes its lifecycle and two event handlers to the room-sensor middleware,
 * setting the history date once, requesting history on each appearance and stepping the date.
 */
using System;
using Xamarin.Forms;

using NorvaTro.Gfp.Hmi.Converters;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoomSensorHistoryTemperatureHumidityPage : ContentPage
    {

        public RoomSensorHistoryTemperatureHumidityPage()
        {
            InitializeComponent();
            // Runs once per page instance, so showing the same instance again keeps the last
            // chosen date.
            Middleware.Interfaces.RoomSensor.SetSensorHistoryToday();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Called on every appearance, so returning to the page requests the data again.
            Middleware.Interfaces.RoomSensor.RequestSensorHistory();
        }

        protected override void OnDisappearing()
        {
            GC.Collect();
            base.OnDisappearing();
        }

        /// <summary>
        /// Neither handler reads its sender or event arguments.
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
