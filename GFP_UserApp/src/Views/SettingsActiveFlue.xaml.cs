/*
 * Page listing the active flue settings. Each time it becomes visible it asks the middleware fire
 * interface for the current active flue settings. Its event handlers each open a separate page for
 * one setting by passing that page's type to Application.ShowView.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Controllers;
using System.Timers;
using System;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsActiveFlue : ContentPage
    {
        // ****************************************
        // ***** Constructor **********************
        // ****************************************
        public SettingsActiveFlue()
        {
            InitializeComponent();
        }
        
        // ****************************************
        // ***** Events ***************************
        // ****************************************
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs after base.OnAppearing on every appearance, not only the first, so coming
            // back from one of the setting pages requests the settings again.
            Middleware.Interfaces.Fire.RequestActiveFlueSettings();
        }

        /// <summary>
        /// Each handler has the standard event signature so the XAML can bind it to a control
        /// event, and each ignores sender and e.
        /// </summary>
        private void ShowSettingsRotaryPressureRunning(object sender, EventArgs e)
        {
            Application.ShowView<SettingsRotaryPressureRunning>();
        }
        private void ShowSettingsToggleMinPressureRunning(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleMinPressureRunning>();
        }
        private void ShowSettingsRotaryCO2(object sender, EventArgs e)
        {
            Application.ShowView<SettingsRotaryCO2>();
        }
        private void ShowSettingsToggleFitnessProgram(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleFitnessProgram>();
        }
        private void ShowSettingsRotaryPressureOffset(object sender, EventArgs e)
        {
            Application.ShowView<SettingsRotaryPressureOffset>();
        }
    }
}
