/*
 * Xamarin.Forms page that, when shown, clears the shared IsUserManagementReceived flag and asks
 * FenveDex to update paired devices if its state is Running. Otherwise it logs an error naming the
 * skipped call and the current state. Leaving the page sets the flag back to true.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using Syncfusion.XForms.TabView;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserManagement : ContentPage
    {
        public UserManagement()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Een nieuwe UserManagement laden als UserManagement open is
            if (Controllers.Gfp.Instance.FenveDex.State == NorvaTro.Gfp.Controllers.State.Running)
            {
                // Cleared before the update call, so the flag is already false while
                // UpdatePairedDevices runs.
                Middleware.Interfaces.FenveDex.IsUserManagementReceived = false;
                Controllers.Gfp.Instance.FenveDex.UpdatePairedDevices();
            }
            else
            {
                // Nothing is updated here, and the flag keeps its previous value.
                Logging.Log(System.String.Empty, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"De functie {nameof(Controllers.Gfp.Instance.FenveDex.UpdatePairedDevices)} kan niet uitgevoerd worden, want {nameof(Controllers.Gfp.Instance.FenveDex.State)} is {Controllers.Gfp.Instance.FenveDex.State}.");
            }
        }

        protected override void OnDisappearing()
        {
            // Restores the flag that OnAppearing cleared, before the base handler runs.
            Middleware.Interfaces.FenveDex.IsUserManagementReceived = true;
            base.OnDisappearing();
        }
    }
}
