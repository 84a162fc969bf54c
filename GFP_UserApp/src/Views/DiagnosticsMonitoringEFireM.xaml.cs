/*
 * Page that sets FenveDex.IsDiagnoseEFireAutoUpdateMaster to true only while it is visible, and
 * whose handler starts the master e-Fire LED test.
 */
using System;

using Xamarin.Forms;
using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsMonitoringEFireM : ContentPage
    {
        public DiagnosticsMonitoringEFireM()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Middleware.Interfaces.FenveDex.IsDiagnoseEFireAutoUpdateMaster = true;
        }

        protected override void OnDisappearing()
        {
            // The flag is cleared before the base call, the reverse of the order in OnAppearing.
            Middleware.Interfaces.FenveDex.IsDiagnoseEFireAutoUpdateMaster = false;
            base.OnDisappearing();
        }

        /// <summary>
        /// Test the status LED for the e-Fire
        /// </summary>
        /// 
        private async void TestFireLed(object sender, EventArgs e)
        {
            // As an async void handler, it gives no task back to the event source.
            await Middleware.Interfaces.FenveDex.TestEFireLedMaster();
        }
    }
}
