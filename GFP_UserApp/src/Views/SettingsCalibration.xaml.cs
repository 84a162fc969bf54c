/*
 * Page that opens calibration settings screens: two commands and one event handler each open
 * another settings view, and the page serves as its own binding context.
 */
using System.Windows.Input;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsCalibration : ContentPage
    {
        #region Commands
        public ICommand RotaryTemperatureCommand { get; }
        public ICommand VolumeCalibrationCommand { get; }
        #endregion

        public SettingsCalibration()
        {
            InitializeComponent();

            RotaryTemperatureCommand = new Command(() =>
            {
                Application.ShowView<SettingsRotaryTemperature>();
            });

            // Unlike the other two routes, which go through Application.ShowView, this view opens
            // modally inside a new NavigationPage so it gets its own title bar showing a
            // LogoTitle.
            VolumeCalibrationCommand = new Command(async () =>
            {
                var page = new SettingsButtonVolumeCalibration();
                var titleView = new LogoTitle { BindingContext = null };
                NavigationPage.SetTitleView(page, titleView);

                NavigationPage navPage = new NavigationPage(page);
                // Passing false makes the modal push run without animation.
                await Navigation.PushModalAsync(navPage, false);
            });

            // The command properties raise no change notice, so this is set only after both are
            // assigned; otherwise bindings would read null commands.
            BindingContext = this;
        }

        #region Button actions
        void ShowSettingsRotaryHumidity(object sender, System.EventArgs e)
        {
            Application.ShowView<SettingsRotaryHumidity>();
        }
        #endregion
    }
}
