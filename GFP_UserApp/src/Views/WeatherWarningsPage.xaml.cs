/*
 * Builds the weather-warnings page and the explanatory warning views shown when internet, the
 * location service or the location permission is missing. The constructor picks a location
 * provider and attaches a WeatherWarningsViewModel, which OnAppearing asks to re-check
 * requirements. Each of the three handlers fills a ViewModels.Warning with translated title,
 * button and text, then opens Views.Warning through Application.ShowView. The optional Action
 * passed with it is what the warning's button runs; the internet page passes null.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Services;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class WeatherWarningsPage : ContentPage
    {
        /// <summary>
        /// Fallback provider, kept so locationProvider is never left null.
        /// </summary>
        readonly Location sharedLocationProvider;
        readonly ILocation locationProvider;

        public WeatherWarningsPage()
        {
            InitializeComponent();

            sharedLocationProvider = new Location();
            // DependencyService.Get returns null when no platform ILocation is registered, so the
            // locally created Location is used instead.
            locationProvider = DependencyService.Get<ILocation>() ?? sharedLocationProvider;

            // Set after InitializeComponent; OnAppearing casts BindingContext back to this type,
            // so replacing it with another type would throw there.
            this.BindingContext = new WeatherWarningsViewModel();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, so the checks repeat when the user comes back to the page,
            // for example from the settings screens.
            base.OnAppearing();

            ((WeatherWarningsViewModel)BindingContext).CheckInternetLocationServiceAndLocationPermission();
        }
        
        // Show the internet page
        private void ShowInternetPage(object sender, EventArgs e)
        {
            ViewModels.Warning warning = new ViewModels.Warning()
            {
                Title = Translations.Internet,
                ActionButton = Translations.MenuSettings,
            };
            // Two translated paragraphs separated by one blank line.
            warning.ActionText = Translations.WeatherForecastInternet + Environment.NewLine + Environment.NewLine + Translations.WeatherForecastManualInternet;
            
            // A null action leaves the warning's button with no callback from this page.
            Application.ShowView<Views.Warning>(new Warning(warning, null));
        }

        // Show the location service page
        private async void ShowLocationServicePage(object sender, EventArgs e)
        {
            ViewModels.Warning warning = new ViewModels.Warning()
            {
                Title = Translations.WarningsHoneywellService,
                ActionButton = Translations.MenuSettings,
            };
            warning.ActionText = Translations.WeatherForecastRequirementsService + Environment.NewLine + Environment.NewLine + Translations.WeatherForecastActivateService;
            
            // Android keeps the text as built; iOS appends three lines of manual steps.
            switch (Device.RuntimePlatform)
            {
                case "Android":
                    break;
                case "iOS":
                    warning.ActionText += Environment.NewLine + Translations.WeatherForecastManualApple + Environment.NewLine + Translations.WeatherForecastManualServiceAppleA + Environment.NewLine + Translations.WeatherForecastManualServiceAppleB;
                    break;
                default:
                    // Unrecognised platforms get no extra text; the platform name is logged at
                    // Critical level.
                    Logging.Log<WeatherWarningsPage>(this, 2u, 0u, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Critical, Device.RuntimePlatform ?? "");
                    break;
            }

            var locationServiceStatus = await locationProvider.CheckService();
            // The button asks the platform to turn the location service on.
            Action action = () => locationProvider.RequestService();

            Application.ShowView<Views.Warning>(new Warning(warning, action));
        }

        // Show the location permission page
        private void ShowLocationPermissionPage(object sender, EventArgs e)
        {
            ViewModels.Warning warning = new ViewModels.Warning()
            {
                Title = Translations.WarningsHoneywellPermission,
                ActionButton = Translations.WarningHoneywellPermissionButton,
            };
            warning.ActionText = Translations.WeatherForecastRequirementsPermission + Environment.NewLine + Environment.NewLine + Translations.WeatherForecastGrantPermission;
            
            // Async lambda stored as a plain Action, so the caller cannot await it; the permission
            // work is marshalled onto the main thread.
            Action action = async () =>
           {
               // Required for permission check
               await Device.InvokeOnMainThreadAsync(async () =>
               {
                   PermissionStatus permissionStatus = await Permissions.CheckStatusAsync<Permissions.LocationWhenInUse>();
                   switch (permissionStatus)
                   {
                       // Unknown means no decision yet, so the system prompt is requested.
                       case PermissionStatus.Unknown:
                           await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                           break;
                       case PermissionStatus.Denied:
                           // On Android a denied permission is requested again; elsewhere the user
                           // is sent to the app's settings page.
                           if (Device.RuntimePlatform == "Android")
                           {
                               await Permissions.RequestAsync<Permissions.LocationWhenInUse>();
                           }
                           else
                           {
                               // string.Format inserts the cancel label and the permission-button
                               // label into the placeholders of the combined translated text.
                               string message = string.Format(Translations.WeatherForecastManualPermissionAppleA + Environment.NewLine +
                                                Translations.WeatherForecastManualPermissionAppleB + Environment.NewLine + Environment.NewLine +
                                                Translations.WeatherForecastGrantPermission,
                                                Translations.ActionSheetCancel, Translations.WarningHoneywellPermissionButton);
                               
                               await Application.Popup.ShowAsync(Translations.Info, message);
                               // Opened only after the popup's task completes.
                               AppInfo.ShowSettingsUI();
                           }
                           break;
                       default:
                           // Any other status, Granted included, is only logged as an error and
                           // nothing is requested.
                           Logging.Log<WeatherWarningsPage>(this, 2u, 0u, $"{NorvaTro.Gfp.Design.Component.Onbekend}", LogLevel.Error, $"{permissionStatus}");
                           break;
                   }
               });
           };
            
            Application.ShowView<Views.Warning>(new Warning(warning, action));
        }
    }
}
