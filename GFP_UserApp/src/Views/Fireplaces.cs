/*
 * Shows the list of stored fireplaces and routes the user from it to control, pairing, warnings or
 * a new scan. The constructor puts the offline menu into the flyout, builds the page with its view
 * model, then starts the permission requests without waiting for them. While the page is visible,
 * the view model runs and, on Android only, the flyout can be opened by swiping. Tapping a paired
 * fireplace starts a Gfp instance for it, and tapping an unpaired one opens the pairing view.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using NorvaTro.Gfp.Hmi.Views;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Services;
using Component = NorvaTro.Gfp.Design.Component;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class Fireplaces : ContentPage
    {
        public Fireplaces()
        {
            // This runs before InitializeComponent and casts MainPage to FlyoutPage, so the app's
            // main page must already be a FlyoutPage when this page is built.
            ShowOfflineMenuView();

            InitializeComponent();
            this.BindingContext = new ViewModels.Fireplaces();

            // RequestAccess is async void, so the constructor returns before any permission prompt
            // finishes.
            RequestAccess();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((FlyoutPage)Xamarin.Forms.Application.Current.MainPage).IsGestureEnabled = (Device.RuntimePlatform == Device.Android);
            (this.BindingContext as ViewModels.Fireplaces)?.Start();
        }

        /// <summary>
        /// This undoes OnAppearing in reverse order: it stops the view model and turns the flyout
        /// gesture off before the base call.
        /// </summary>
        protected override void OnDisappearing()
        {
            (this.BindingContext as ViewModels.Fireplaces)?.Stop();
            ((FlyoutPage)Xamarin.Forms.Application.Current.MainPage).IsGestureEnabled = false;
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so Xamarin.Forms does not pop this page.
            return true; // niets toezeggen in het Anfroid backBotton 
        }


        private async void RequestAccess()
        {
            // Each request is awaited before the next starts, so the prompts appear one at a time
            // in this order.
            await Application.FpScan.RequestAccessToConnecting();
            await Application.FpScan.RequestAccessToScanning();
            await Application.FpScan.RequestBluetoothLocationPermission();
            await Application.FpScan.RequestBluetoothLocationService();
        }

        private void ShowControl(object sender, ItemTappedEventArgs e)
        {
            if (!(e.Item is IStoredFp sfp))
            {
                Logging.Log($"{Component.Onbekend}", "De Item dient IStoredFp te zijn.", LogLevel.Error);
                return;
            }

            ((ListView)sender).SelectedItem = null;
            if (sfp.IsPaired)
            {
                var res = Application.StartGfp(sfp);
                // A negative result counts as failure, which is only logged.
                if (res < 0)
                    Logging.Log($"{Component.Onbekend}", "De Gfp-instantie kan niet gestart worden.", LogLevel.Critical);
            }
            else Application.ShowView<Pairing>();
        }

        private void DeleteFireplace(object sender, EventArgs e)
        {
            // The menu item's CommandParameter is expected to be the row's stored fireplace.
            if (!(((MenuItem)sender).CommandParameter is IStoredFp sfp))
            {
                Logging.Log($"{Component.Onbekend}", "De CommandParameter dient IStoredFp te zijn.", LogLevel.Error);
                return;
            }

            Controllers.FpScan.Instance.RemoveFireplace(sfp);
        }

        private void ShowWarning(object sender, EventArgs e)
            => Application.ShowView<Warnings>();

        private void ShowPairing(object sender, EventArgs e)
            => Application.ShowView<Pairing>();

        private void StartScan(object sender, EventArgs e)
        {
            // The network status is checked before a scan is started with the argument 30.
            Controllers.FpScan.Instance.CheckNetworkStatus();
            Controllers.FpScan.Instance.StartScan(30);
        }

        #region Offline Hamburger Menu

        private int ShowOfflineMenuView()
        {
            // The offline menu is wrapped in a NavigationPage whose title is the translated menu
            // text.
            var miv = new MenuOffline();

            ((FlyoutPage)Xamarin.Forms.Application.Current.MainPage).Flyout =
                new NavigationPage(miv)
                {
                    Title = Translations.Menu
                };

            return 0;
        }

        #endregion
    }
}
