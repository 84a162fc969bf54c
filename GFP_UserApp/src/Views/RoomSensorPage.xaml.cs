/*
 * Code-behind for a page that shows room sensor data and opens the matching history page when an
 * item is tapped. While the page is visible, it switches on automatic room sensor updates on the
 * shared controller instance and switches them off when the page leaves. Users at the Odm access
 * level get their own air quality history page and are the only ones who can open the accuracy
 * history.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class RoomSensorPage : ContentPage
    {
        public RoomSensorPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set after the base call, so updates run only while the page is on screen.
            NorvaTro.Gfp.Controllers.Gfp.Instance.Room.IsRoomsensorAutoUpdate = true;
        }

        protected override void OnDisappearing()
        {
            // Cleared before the base call, the reverse of the order in OnAppearing.
            NorvaTro.Gfp.Controllers.Gfp.Instance.Room.IsRoomsensorAutoUpdate = false;
            base.OnDisappearing();
        }

        private void ShowRoomSensorHistoryAirQualityPage(object sender, EventArgs e)
        {
            // The early return keeps the standard page from opening on top of the Odm page.
            if (GfpStorage.Settings.AccessLevel == AccessLevel.Odm)
            {
                Application.ShowView<RoomSensorHistoryAirQualityOdmPage>();
                return;
            }
            Application.ShowView<RoomSensorHistoryAirQualityPage>();
        }

        private void ShowRoomSensorHistoryLightIntensityPage(object sender, EventArgs e)
        {
            Application.ShowView<RoomSensorHistoryLightIntensityPage>();
        }

        private void ShowRoomSensorHistoryTemperatureHumidityPage(object sender, EventArgs e)
        {
            Application.ShowView<RoomSensorHistoryTemperatureHumidityPage>();
        }

        private void ShowRoomSensorHistoryDetectionCounterPage(object sender, EventArgs e)
        {
            Application.ShowView<RoomSensorHistoryDetectionCounterPage>();
        }

        private void ShowRoomSensorHistoryAtmosphericPressurePage(object sender, EventArgs e)
        {
            Application.ShowView<RoomSensorHistoryAtmosphericPressurePage>();
        }

        private void ShowRoomSensorHistoryAccuracyPage(object sender, EventArgs e)
        {
            // At any other access level this tap does nothing.
            if (GfpStorage.Settings.AccessLevel == AccessLevel.Odm)
            {
                Application.ShowView<RoomSensorHistoryAccuracyPage>();
            }
        }
    }
}
