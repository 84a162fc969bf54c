/*
 * Code-behind for a XAML page whose two event handlers each pass a different page type to
 * Application.ShowView.
 */
using System;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsMonitoringEFire : ContentPage
    {
        public DiagnosticsMonitoringEFire()
        {
            // Builds the controls declared in the page's XAML before anything uses them.
            InitializeComponent();
        }

        private void ShowDiagnosticsMonitoringEFireM(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringEFireM>();
        }

        private void ShowDiagnosticsMonitoringEFireS1(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringEFireS1>();
        }
    }
}
