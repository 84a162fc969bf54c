/*
 * Settings page that opens the consumption, temperature or language settings page by passing that
 * page's type to Application.ShowView.
 */
using System.Windows.Input;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsDisplay : ContentPage
    {
        public ICommand ToggleConsumptionCommand { get; }
        public ICommand ToggleTemperatureCommand { get; }

        public SettingsDisplay()
        {
            InitializeComponent();

            ToggleConsumptionCommand = new Command(() => Application.ShowView<SettingsToggleConsumption>());
            ToggleTemperatureCommand = new Command(() => Application.ShowView<SettingsToggleTemperature>());
            // Set after the commands are assigned, because these get-only properties raise no
            // change notice and bindings would otherwise read null.
            BindingContext = this;
        }

        void OnLanguageTapped(object sender, System.EventArgs e)
        {
            Application.ShowView<SettingsLanguage>();
        }
    }
}
