/*
 * Settings page offering three commands, each opening a different thermostat view through
 * Application.ShowView; the page serves as its own binding source so its XAML can bind to these
 * commands.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsThermostat : ContentPage
	{
        public ICommand GraphThermostatCommand { get; }

		public ICommand ToggleClockThermostatCommand { get; }
		public ICommand ToggleThermostatCommand { get; }

		public SettingsThermostat ()
		{
			InitializeComponent ();

            GraphThermostatCommand = new Command(() => { Application.ShowView<SettingsGraphThermostat>(); });

			ToggleClockThermostatCommand = new Command(() => { Application.ShowView<SettingsToggleClockThermostat>(); });
			ToggleThermostatCommand = new Command(() => { Application.ShowView<SettingsToggleThermostat>(); });

			// Set last because the command properties raise no change notification, so bindings
			// must first resolve after all three commands exist.
			BindingContext = this;
		}
	}
}
