/*
 * Shows sensor history through the shared RoomSensor middleware: construction selects today's
 * date, each appearance requests history, and two event handlers step the requested date back or
 * forward.
 */
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Syncfusion.SfChart.XForms;
namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class RoomSensorHistoryAtmosphericPressurePage : ContentPage
    {
        public RoomSensorHistoryAtmosphericPressurePage()
        {
            InitializeComponent();
            // This runs only once per page instance, not in OnAppearing, so a page that is shown
            // again keeps its last selected date.
            Middleware.Interfaces.RoomSensor.SetSensorHistoryToday();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            Middleware.Interfaces.RoomSensor.RequestSensorHistory();
        }
        protected override void OnDisappearing()
        {
            // Forces a garbage collection each time the page disappears, before the base handler
            // runs.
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
