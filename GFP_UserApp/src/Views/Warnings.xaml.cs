/*
 * Code-behind for a page of connectivity and permission warnings. Most click handlers build a
 * ViewWarning model from translated title, body and button strings. Each pairs that model with a
 * callback into Application.FpScan and passes both to a new Warning page shown through
 * Application.ShowView. Three handlers repeat the same OS-version check to choose base or legacy
 * permission wording. The page also asks FpScan to re-check network status each time it appears.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ViewWarning = NorvaTro.Gfp.Hmi.ViewModels.Warning;
using Translation = NorvaTro.Gfp.Languages.Translations;
using ViewModel = NorvaTro.Gfp.Hmi.ViewModels;
using Controller = NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Warnings : ContentPage
    {
        public Warnings()
        {
            // Loads the XAML-defined layout, so it must run before any element declared there is
            // used.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs after the base call on every appearance, not only the first, so the status is
            // refreshed whenever the user returns to this page.
            Application.FpScan.CheckNetworkStatus();
        }

        // Honeywell
        private void RequestAccessToConnecting(object sender, EventArgs e)
        {
            string message = string.Empty;
            string button = string.Empty;
            // Major version 12 or higher takes the base wording. For example, 12.0 or 13.1 gets
            // base, while 11.x gets legacy.
            if (DeviceInfo.Version.Major >= 12)
            {
                message = Translation.WarningHoneywellPermissionBase;
                button = Translation.WarningHoneywellPermissionButtonBase;
            }
            else
            {
                message = Translation.WarningHoneywellPermissionLegacy;
                button = Translation.WarningHoneywellPermissionButtonLegacy;
            }

            // The four arguments fill indices 0 to 3 of the denied template in this order: cancel
            // label, permissions label, chosen message, chosen button.
            string text = string.Format(Translation.WarningHoneywellPermissionDenied,
                Translation.ActionSheetCancel, Translation.WarningHoneywellPermissions, message, button);

            ViewWarning warning = new ViewWarning()
            {
                Title = Translation.AccessToConnecting,
                ActionText = text,
                ActionButton = Translation.WarningHoneywellPermissionButtonBase
            };

            // Assigned to Action, this async lambda returns to its caller at the first await. The
            // receiving page therefore gets no task to wait on or observe.
            Action onYes = async () => await Application.FpScan.RequestAccessToConnecting();
            Application.ShowView<Warning>(new Warning(warning, onYes));
        }

        private void BtAdapterClicked(object sender, EventArgs e)
        {
            ViewWarning warning = new ViewWarning()
            {
                Title = Translation.WarningHoneywellEnable,
                ActionText = Translation.WarningHoneywellAdapterText
                             + (Device.RuntimePlatform == Device.iOS ? "\n\n" + Translation.WarningHoneywellManual : string.Empty),
                ActionButton = Translation.WarningHoneywellAdapterButton
            };

            // The FpType argument selects which adapter EnableAdapter targets; WiFiAdapterClicked
            // passes WiFi to the same method.
            Action onYes = () => Application.FpScan.EnableAdapter(Controller.FpType.Bluetooth);
            Application.ShowView<Warning>(new Warning(warning, onYes));
        }

        private void RequestAccessToScanning(object sender, EventArgs e)
        {
            string message = string.Empty;
            string button = string.Empty;
            // Same version split as RequestAccessToConnecting; only the title and the FpScan
            // request below differ.
            if (DeviceInfo.Version.Major >= 12)
            {
                message = Translation.WarningHoneywellPermissionBase;
                button = Translation.WarningHoneywellPermissionButtonBase;
            }
            else
            {
                message = Translation.WarningHoneywellPermissionLegacy;
                button = Translation.WarningHoneywellPermissionButtonLegacy;
            }

            string text = string.Format(Translation.WarningHoneywellPermissionDenied,
                Translation.ActionSheetCancel, Translation.WarningHoneywellPermissions, message, button);

            ViewWarning warning = new ViewWarning()
            {
                Title = Translation.AccessToScanning,
                ActionText = text,
                ActionButton = Translation.WarningHoneywellPermissionButtonBase
            };

            Action onYes = async () => await Application.FpScan.RequestAccessToScanning();
            Application.ShowView<Warning>(new Warning(warning, onYes));
        }

        private void AuthorizeBluetooth(object sender, EventArgs e)
        {
            ViewWarning warning = new ViewWarning()
            {
                Title = Translation.WarningsHoneywellUnauthorizedTitle,
                ActionText = Translation.WarningsHoneywellUnauthorizedText,
                ActionButton = Translation.WarningGartavanButton
            };

            // Unlike the permission handlers, this callback is synchronous and builds no
            // version-dependent text.
            Action onYes = () => Application.FpScan.AuthorizeNetworkAdapter();
            Application.ShowView<Warning>(new Warning(warning, onYes));
        }

        private void BtPermissionClicked(object sender, EventArgs e)
        {
            string message = string.Empty;
            string button = string.Empty;
            // Same version split as the other permission handlers. Here the formatted result is
            // appended to a longer body rather than used alone.
            if (DeviceInfo.Version.Major >= 12)
            {
                message = Translation.WarningHoneywellPermissionBase;
                button = Translation.WarningHoneywellPermissionButtonBase;
            }
            else
            {
                message = Translation.WarningHoneywellPermissionLegacy;
                button = Translation.WarningHoneywellPermissionButtonLegacy;
            }

            string text = string.Format(Translation.WarningHoneywellPermissionDenied,
                Translation.ActionSheetCancel, Translation.WarningHoneywellPermissions, message, button);

            ViewWarning warning = new ViewWarning()
            {
                Title = Translation.WarningsHoneywellPermissionLegacy,
                ActionText = Translation.WarningHoneywellPermissionText + Environment.NewLine + Environment.NewLine + text,
                ActionButton = Translation.WarningHoneywellPermissionButtonBase
            };

            Action onYes = async () => await Application.FpScan.RequestBluetoothLocationPermission();
            Application.ShowView<Warning>(new Warning(warning, onYes));
        }

        private void BtServiceClicked(object sender, EventArgs e)
        {
            ViewWarning warning = new ViewWarning()
            {
                Title = Translation.WarningsHoneywellService,
                ActionText = Translation.WarningHoneywellServiceText,
                ActionButton = Translation.WarningHoneywellServiceButton
            };

            Action onYes = async () =>
            {
                // The popup appears only when the request completes with false. A successful
                // request shows nothing further.
                if (!(await Application.FpScan.RequestBluetoothLocationService()))
                {
                    string value = Translation.DiagnosticError;
                    // The popup pairs a specific title with the generic diagnostic error text, so
                    // the user sees no detail about why enabling failed.
                    Application.ShowPopup(Translation.CannotRequestEnableLocation, value);
                }
            };
            Application.ShowView<Warning>(new Warning(warning, onYes));
        }

        private void WiFiAdapterClicked(object sender, EventArgs e)
        {
            // The title is a fixed literal and is not drawn from Translation, unlike every other
            // title on this page.
            ViewWarning warning = new ViewWarning()
            {
                Title = "WiFi",
                ActionText = Translation.WarningGartavanAdapter
                             + (Device.RuntimePlatform == Device.iOS ? "\n\n" + Translation.WarningGartavanManual : string.Empty),
                ActionButton = Translation.WarningGartavanButton
            };

            // Same call as the Bluetooth adapter handler, with the WiFi adapter type selected.
            Action onYes = () => Application.FpScan.EnableAdapter(Controller.FpType.WiFi);
            Application.ShowView<Warning>(new Warning(warning, onYes));
        }

        private void AuthorizeWiFi(object sender, EventArgs e)
        {
            // No model or callback is built here. ShowView receives only the page type, so
            // constructing the AuthorizeWiFi page is left to it.
            Application.ShowView<AuthorizeWiFi>();
        }
    }
}
