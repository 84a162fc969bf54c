/*
 * Sets the FenveDex slave E-fire diagnose auto-update flag while the page is visible and clears it
 * when the page is hidden; a handler awaits the slave E-fire LED test.
 */
using NorvaTro.Gfp.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsMonitoringEFireS1 : ContentPage
    {
        public DiagnosticsMonitoringEFireS1()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Set on every appearance, so the flag is on again when the user returns to the page.
            Middleware.Interfaces.FenveDex.IsDiagnoseEFireAutoUpdateSlave = true;
        }

        protected override void OnDisappearing()
        {
            Middleware.Interfaces.FenveDex.IsDiagnoseEFireAutoUpdateSlave = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// As an async void event handler, it does not catch exceptions from the awaited test.
        /// </summary>
        async void TestFireLed(object sender, EventArgs e)
        {
            await Middleware.Interfaces.FenveDex.TestEFireLedSlave();
        }
    }
}
