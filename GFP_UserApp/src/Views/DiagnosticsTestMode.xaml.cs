/*
 * Code-behind for a diagnostics view: one handler flips the shared fire running mode between Test
 * and None, and two others open further diagnostics views.
 */
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp.Hmi.Views {
	public partial class DiagnosticsTestMode {
		public DiagnosticsTestMode() {
			InitializeComponent();
		}

		private void ToggleDiagnosticTestModeEnabled(object sender, System.EventArgs e) {
			switch (Middleware.Interfaces.Fire.RunningMode.Value) {
			case RunningMode.Test:
				Middleware.Interfaces.Fire.RunningMode.Value = RunningMode.None;
				break;
			case RunningMode.None:
				Middleware.Interfaces.Fire.RunningMode.Value = RunningMode.Test;
				break;
			// Any other running mode is left unchanged and only logged as an error, so this
			// handler never switches the system out of a mode other than Test or None.
			default:
				Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{nameof(RunningMode)} '{Middleware.Interfaces.Fire.RunningMode.Value}' wordt niet ondersteund.");
				break;
			}
		}

		private void ShowDiagnosticsTestModeM(object sender, System.EventArgs e) {
			Application.ShowView<DiagnosticsTestModeM>();
		}

		private void ShowDiagnosticsTestModeS1(object sender, System.EventArgs e) {
			Application.ShowView<DiagnosticsTestModeS1>();
		}
	}
}
