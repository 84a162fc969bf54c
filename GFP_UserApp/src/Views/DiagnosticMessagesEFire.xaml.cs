/*
 * Page whose two event handlers each open a new DiagnosticMessages page for the EFire product, one
 * for the Master sub-unit and one for Slave1.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Valbetra.Controllers.Honeywell;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views {
    public partial class DiagnosticMessagesEFire : ContentPage {
        public DiagnosticMessagesEFire() {
            // Loads the XAML layout, which must happen before any of its controls exist.
            InitializeComponent();
        }

        private void ShowDiagnosticMessagesEFireM(object sender, EventArgs e) {
            // Builds a new page on each call, so repeated taps open fresh instances.
            Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.EFire, SysDiagnoseSubId.Master));
        }

        private void ShowDiagnosticMessagesEFireS1(object sender, EventArgs e) {
            Application.ShowView<Page>(new DiagnosticMessages(SysDiagnoseProductId.EFire, SysDiagnoseSubId.Slave1));
        }
	}
}
