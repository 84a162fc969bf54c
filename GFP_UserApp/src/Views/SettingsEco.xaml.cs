/*
 * Settings page whose entries open further settings pages: six commands and two event handlers
 * each call Application.ShowView with one target page type, and the page binds to itself so that
 * markup bindings can find the commands.
 */
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsEco : ContentPage
    {
        /// <summary>
        /// These have no setters and raise no change notification, so bindings see only the value
        /// each one holds when BindingContext is set.
        /// </summary>
        public ICommand RotaryDropTimeCommand { get; }
        public ICommand RotaryMaxTemperatureCommand { get; }
        public ICommand RotaryTempDropCommand { get; }
        public ICommand RotaryTimeoutCommand { get; }
        public ICommand ToggleRoomCommand { get; }
        public ICommand ToggleWindowCommand { get; }

        public SettingsEco()
        {
            InitializeComponent();
            RotaryDropTimeCommand = new Command(() => Application.ShowView<SettingsRotaryDropTime>());
            RotaryMaxTemperatureCommand = new Command(() => Application.ShowView<SettingsRotaryMaxTemperature>());
            RotaryTempDropCommand = new Command(() => Application.ShowView<SettingsRotaryDropTemperature>());
            RotaryTimeoutCommand = new Command(() => Application.ShowView<SettingsRotaryTimeout>());
            ToggleRoomCommand = new Command(() => Application.ShowView<SettingsToggleRoom>());
            ToggleWindowCommand = new Command(() => Application.ShowView<SettingsToggleWindow>());
            // This must stay after the command assignments, because setting it first would bind
            // every command while it is still null.
            BindingContext = this;
        }

        /// <summary>
        /// Navigates through a handler with the standard event signature rather than through a
        /// bound command.
        /// </summary>
        private void ShowSettingsToggleHeatingAutoSwitchOff(object sender, EventArgs e)
        {
            Application.ShowView<SettingsToggleHeatingAutoSwitchOff>();
        }

        private void ShowSettingsRotaryHeatingSwitchOffTime(object sender, EventArgs e)
        {
            Application.ShowView<SettingsRotaryHeatingSwitchOffTime>();
        }

    }
}
