/*
 * Fireplace settings page that exposes one command per setting, each passing a different settings
 * view type to Application.ShowView when run. The constructor first builds the XAML controls, then
 * creates the commands, and finally makes the page its own binding context so XAML bindings can
 * resolve these command properties.
 */
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsFireplace : ContentPage
    {
        /// <summary>
        /// Get-only and assigned once in the constructor, before BindingContext is set, so bindings
        /// read non-null commands.
        /// </summary>
        public ICommand RotaryNominalPowerCommand { get; }
        public ICommand TextFamilyCodeCommand { get; }
        public ICommand TextModelCommand { get; }
        public ICommand TextProductIdCommand { get; }
        public ICommand TextProductIdNumberCommand { get; }
        public ICommand TextSerialNumberCommand { get; }
        public ICommand ToggleLogburnerSettingCommand { get; }
        public ICommand ToggleStepSettingCommand { get; }

        public SettingsFireplace()
        {
            InitializeComponent();

            // Built without a canExecute delegate, so controls bound to these commands stay
            // enabled.
            RotaryNominalPowerCommand = new Command(() =>
            {
                Application.ShowView<SettingsRotaryNominalPower>();
            });

            TextFamilyCodeCommand = new Command(() =>
            {
                Application.ShowView<SettingsTextFamilyCode>();
            });

            TextModelCommand = new Command(() =>
            {
                Application.ShowView<SettingsTextModel>();
            });

            TextProductIdCommand = new Command(() =>
            {
                Application.ShowView<SettingsTextProductId>();
            });

            TextProductIdNumberCommand = new Command(() =>
            {
                Application.ShowView<SettingsTextProductIdNumber>();
            });

            TextSerialNumberCommand = new Command(() =>
            {
                Application.ShowView<SettingsTextSerialNumber>();
            });

            ToggleLogburnerSettingCommand = new Command(() =>
            {
                Application.ShowView<SettingsToggleLogburner>();
            });

            ToggleStepSettingCommand = new Command(() =>
            {
                Application.ShowView<SettingsToggleStep>();
            });

            // Kept last because bindings resolve on assignment and these properties raise no
            // change notification, so commands created afterwards would stay unbound.
            BindingContext = this;
        }
    }
}
