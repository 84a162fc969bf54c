/*
 * Page for switching the room's maximum room temperature limit: its two event handlers write false
 * or true to Application.Gfp.Room.MaxRoomTemperatureEnable.Value.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleRoom : ContentPage
    {
        public SettingsToggleRoom()
        {
            // Builds the XAML-defined controls, so it must run before any of them is used.
            InitializeComponent();
        }

        private void DisableRoomMaxRoomTemperature(object sender, EventArgs e)
        {
            Application.Gfp.Room.MaxRoomTemperatureEnable.Value = false;
        }

        private void EnableRoomMaxRoomTemperature(object sender, EventArgs e)
        {
            Application.Gfp.Room.MaxRoomTemperatureEnable.Value = true;
        }
    }
}
