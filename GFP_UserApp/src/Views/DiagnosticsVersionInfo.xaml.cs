/*
 * Diagnostics menu page for version information, where each handler ignores its sender and
 * arguments and passes one view type to Application.ShowView, so the page keeps no state and the
 * handlers can run in any order, any number of times.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlFilePath("Hmi\\Views\\Diagnostics\\DiagnosticsVersionInfo.xaml")]
    public partial class DiagnosticsVersionInfo : ContentPage
    {
        public DiagnosticsVersionInfo()
        {
            // Builds the content declared in the page's XAML; without this call the page's content
            // is not created.
            InitializeComponent();
        }

        /// <summary>
        /// The type argument alone picks the target view, so adding an entry means adding a handler
        /// with a new view type.
        /// </summary>
        void ShowDiagnosticsVersionInfoController(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsVersionInfoController>();
        }

        void ShowDiagnosticsVersionInfoCommunication(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsVersionInfoCommunication>();
        }

        void ShowDiagnosticsVersionInfoAshbed(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsVersionInfoAshbed>();
        }

        void ShowDiagnosticsVersionInfoBelevingsModule(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsVersionInfoBelevingsModule>();
        }

        void ShowDiagnosticsVersionInfoActiveFlue(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsVersionInfoActiveFlue>();
        }

        void ShowDiagnosticsVersionInfoRoomSensor(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsVersionInfoRoomSensor>();
        }

        void ShowDiagnosticsVersionInfoDomotics(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsVersionInfoDomotics>();
        }

        void ShowDiagnosticsVersionInfoButtonPanel(object sender, EventArgs e)
        {
            Application.ShowView<DiagnosticsVersionInfoButtonPanel>();
        }

        void ShowDiagnosticsVersionInfoDisplayPanel(object sender, EventArgs e)
        {
            // The last entry, following the same one-call pattern as the other handlers.
            Application.ShowView<DiagnosticsVersionInfoDisplayPanel>();
        }
    }
}
