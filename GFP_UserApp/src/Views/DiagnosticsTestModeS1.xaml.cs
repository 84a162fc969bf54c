/*
 * Serves as a test-mode screen whose handlers each invert one boolean diagnostic output held on
 * the shared Middleware.Interfaces.FenveDex object, while the page itself stores no state of its
 * own. OnAppearing raises FenveDex.IsDiagnosticEFireAutoUpdateSlave and OnDisappearing lowers it,
 * so the flag tracks the page's visibility as long as nothing else writes it. The toggle methods
 * have the (object, EventArgs) event-handler signature and nothing in this class calls them. Each
 * one reads a property's Value and writes back its negation, and leaving the page does not reset
 * any of those values.
 */
using NorvaTro.Gfp.Hmi.Views;
using NorvaTro.Gfp.Interfaces;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsTestModeS1 : ContentPage
    {
        /// <summary>
        /// Runs InitializeComponent, the generated Xamarin.Forms loader for this page's XAML, so
        /// the elements declared there exist before the page is shown.
        /// </summary>
        public DiagnosticsTestModeS1()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The base implementation runs first and the flag is raised after it, the mirror of
            // OnDisappearing, which lowers the flag before calling base.
            base.OnAppearing();
            // This is set on every appearance rather than once in the constructor because
            // OnDisappearing clears it. Otherwise a page that is shown, left and shown again would
            // have no auto-update on its second visit.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAutoUpdateSlave = true;  
        }

        protected override void OnDisappearing()
        {
            // Cleared before base.OnDisappearing so live updating stops as soon as this page
            // leaves the screen. The flag lives on FenveDex rather than on the page, so
            // leaving it set would keep the unit updating after the technician has moved on.
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAutoUpdateSlave = false;  
            base.OnDisappearing();
        }

        /// <summary>
        /// Flips Solenoid2 by reading Value and assigning its negation: false becomes true, and a
        /// second tap returns it to false. The result depends only on what FenveDex holds at the
        /// moment of the tap, not on anything the page remembers.
        /// </summary>
        private void ToggleDiagnosticEFireSolenoid2EnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledSlave.Value;
        }

        /// <summary>
        /// This uses the same read-negate-write pattern as every other toggle. The two transducer
        /// handlers touch separate properties, so enabling Transducer1 leaves Transducer2 as it
        /// was.
        /// </summary>
        private void ToggleDiagnosticEFireTransducer1EnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledSlave.Value;
        }

        private void ToggleDiagnosticEFireTransducer2EnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledSlave.Value;
        }

        private void ToggleDiagnosticEFireFan1EnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledSlave.Value;
        }

        private void ToggleDiagnosticEFireFlameLedEnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledSlave.Value;
        }

        /// <summary>
        /// Each write goes straight to the Value setter, so whatever follows a change is decided by
        /// FenveDex, not by this page.
        /// </summary>
        private void ToggleDiagnosticEFireAmpEnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledSlave.Value;
        }

        private void ToggleDiagnosticEFireFuelbedEnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledSlave.Value;
        }

        /// <summary>
        /// Each relay handler changes only its own property, and none of them looks at the other
        /// relays. Any combination of relays 1 to 4 can therefore be switched on from this page.
        /// </summary>
        private void ToggleDiagnosticEFireRel4EnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledSlave.Value;
        }

        private void ToggleDiagnosticEFireRel2EnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel2EnabledSlave.Value;
        }

        private void ToggleDiagnosticEFireRel3EnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel3EnabledSlave.Value;
        }

        private void ToggleDiagnosticEFireRel1EnabledSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledSlave.Value;
        }

        /// <summary>
        /// Every strip has three separate flags named R, G and B, toggled one at a time. For
        /// example, turning on Strip2R and then Strip2B leaves Strip2G unchanged.
        /// </summary>
        private void ToggleDiagnosticEFireStrip2RSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip2GSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip2BSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip1RSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip1GSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip1BSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip3RSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip3GSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip3BSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip4RSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RSlave.Value;
        }

        private void ToggleDiagnosticEFireStrip4GSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GSlave.Value;
        }

        /// <summary>
        /// This is the last of twelve strip handlers (four strips, three channels each). Like every
        /// toggle here, it writes without checking IsDiagnosticEFireAutoUpdateSlave.
        /// </summary>
        private void ToggleDiagnosticEFireStrip4BSlave(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BSlave.Value = !Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BSlave.Value;
        }
    }
}
