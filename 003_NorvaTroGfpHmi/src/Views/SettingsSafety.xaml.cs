using System.Windows.Input;

using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class SettingsSafety : ContentPage
	{
		public ICommand RotaryControllerTemperatureCommand { get; }
		public ICommand RotaryFullPowerCommand { get; }
		public ICommand RotaryNoHeatCommand { get; }
		public ICommand ToggleHeatCommand { get; }
		public ICommand TogglePowerCommand { get; }
		public ICommand ToggleStartCommand { get; }

		public SettingsSafety()
		{
			InitializeComponent();

			// Each command only opens its sub-page; Application.ShowView decides how the view is
			// shown.
			RotaryControllerTemperatureCommand = new Command(() => Application.ShowView<SettingsRotaryControllerTemperature>());
			RotaryFullPowerCommand = new Command(() => Application.ShowView<SettingsRotaryFullPower>());
			RotaryNoHeatCommand = new Command(() => Application.ShowView<SettingsRotaryNoHeat>());
			ToggleHeatCommand = new Command(() => Application.ShowView<SettingsToggleHeat>());
			TogglePowerCommand = new Command(() => Application.ShowView<SettingsTogglePower>());
			ToggleStartCommand = new Command(() => Application.ShowView<SettingsToggleStart>());

			// The page binds to itself, so XAML command bindings resolve against these properties;
			// they are get-only and set before this line, so the values exist when bindings first
			// read them.
			BindingContext = this;
		}
	}
}
