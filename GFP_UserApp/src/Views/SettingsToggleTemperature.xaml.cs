/*
 * Page that lets the user choose a temperature unit; its two event-handler-shaped methods each
 * write one unit into the shared GfpStorage settings.
 */
using System;
using Xamarin.Forms;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleTemperature : ContentPage
    {
        #region constructor
        public SettingsToggleTemperature()
        {
            // Builds the page's XAML-defined controls.
            InitializeComponent();
        }
        #endregion

        #region private functions
        /// <summary>
        /// Ignores sender and args, so any event raises it the same way.
        /// </summary>
        private void SetSettingsTemperatureToFahrenheit(object sender, EventArgs e)
        {
            // Overwrites whatever unit was stored before.
            GfpStorage.Settings.Temperature = Temperature.Fahrenheit;
        }
        private void SetSettingsTemperatureToCelsius(object sender, EventArgs e)
        {
            GfpStorage.Settings.Temperature = Temperature.Celsius;
        }
        #endregion
    }
}
