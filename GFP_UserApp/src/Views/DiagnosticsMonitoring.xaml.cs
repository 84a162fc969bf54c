/*
 * A menu page for diagnostics monitoring, where each handler opens the diagnostics view of one
 * subsystem by passing that view's type to Application.ShowView. Every handler fits the standard
 * EventHandler signature, so any control event in the page's markup can call it.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsMonitoring : ContentPage
    {
        public DiagnosticsMonitoring()
        {
            // Builds the page from its XAML partial class; the controls declared there exist only
            // after this call.
            InitializeComponent();
        }

        private void ShowDiagnosticsMonitoringController(object sender, EventArgs e)
        {
            // Only the type argument chooses the view; sender and e are ignored, so the handler
            // behaves the same whatever raised it.
            Application.ShowView<DiagnosticsMonitoringController>();
        }

        private void ShowDiagnosticsMonitoringEFire(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringEFire>();
        }

        private void ShowDiagnosticsMonitoringAshbed(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringAshbed>();
        }

        private void ShowDiagnosticsMonitoringBelevingsModule(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringBelevingsModule>();
        }

        private void ShowDiagnosticsMonitoringActiveFlue(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringActiveFlue>();
        }

        private void ShowDiagnosticsMonitoringRoomSensor(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringRoomSensor>();
        }

        private void ShowDiagnosticsMonitoringDomotics(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringDomotics>();
        }

        private void ShowDiagnosticsMonitoringButtonPanel(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsMonitoringButtonPanel>();
        }

        private void ShowDiagnosticsMonitoringDisplayPanel(object sender, EventArgs e)
        {
            // Same pattern as above, for the display panel view.
            Application.ShowView<DiagnosticsMonitoringDisplayPanel>();
        }
    }
}
