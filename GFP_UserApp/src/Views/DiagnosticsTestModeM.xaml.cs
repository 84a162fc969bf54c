namespace NorvaTro.Gfp.Hmi.Views
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DiagnosticsTestModeM : Xamarin.Forms.ContentPage
    {
        // Main constructor
        public DiagnosticsTestModeM()
        {
            // InitializeComponent loads the XAML, which binds each button to one of the handlers
            // below by method name. Renaming a handler means changing the XAML too, or the page
            // fails to load.
            InitializeComponent();
        }

        // Appearing event
        protected override void OnAppearing()
        {
            #region Base
            // The base call comes first. Auto update is switched on only after the page has done
            // its own appearing work.
            base.OnAppearing(); // MUST be called!
            #endregion // Base

            // Set property to allow auto updating diagnostic data
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAutoUpdateMaster = true;
        }

        // Disappearing event
        protected override void OnDisappearing()
        {
            // Set property to disallow auto updating diagnostic data
            Middleware.Interfaces.FenveDex.IsDiagnosticEFireAutoUpdateMaster = false;

            #region Base
            // The flag is already cleared at this point, so auto update stops before the page
            // finishes leaving. If the flag stayed true, the controller would keep refreshing test
            // data after the screen closed, because this page is the only place shown that resets
            // it.
            base.OnDisappearing(); // MUST be called!
            #endregion // Base
        }

        //////////   EFC Testing   //////////

        // Solenoid 1 Test Button
        private void ToggleDiagnosticEFireSolenoid1EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid1EnabledMaster;
            // Each press reads the current Value from the controller and writes back its opposite.
            // The new state therefore follows what the controller holds at that moment, not how
            // the button looks, and two presses return the part to where it started. The handlers
            // below use the same pattern.
            tempProp.Value = !tempProp.Value;
        }

        // Solenoid 2 Test Button
        private void ToggleDiagnosticEFireSolenoid2EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireSolenoid2EnabledMaster;
            tempProp.Value = !tempProp.Value;
        }

        // Transducer 1 Test Button
        private void ToggleDiagnosticEFireTransducer1EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer1EnabledMaster;
            tempProp.Value = !tempProp.Value;
        }

        // Transducer 2 Test Button
        private void ToggleDiagnosticEFireTransducer2EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireTransducer2EnabledMaster;
            tempProp.Value = !tempProp.Value;
        }

        // Flame Fan Test Button
        private void ToggleDiagnosticEFireFan1EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireFan1EnabledMaster;
            tempProp.Value = !tempProp.Value;
        }

        // Flame LED Test Button
        private void ToggleDiagnosticEFireFlameLedEnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireFlameLedEnabledMaster;
            tempProp.Value = !tempProp.Value;
        }

        // Amplifier Test Button
        private void ToggleDiagnosticEFireAmpEnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireAmpEnabledMaster;
            tempProp.Value = !tempProp.Value;
        }

        // Fuelbed Test Button
        private void ToggleDiagnosticEFireFuelbedEnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireFuelbedEnabledMaster;
            tempProp.Value = !tempProp.Value;
        }

        // Relay 4 Test Button
        private void ToggleDiagnosticEFireRel4EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel4EnabledMaster;
            // Relay 4 is flipped here directly on its property. Relays 2 and 3 below are instead
            // toggled through dedicated controller methods.
            tempProp.Value = !tempProp.Value;
        }


        //////////   EFC Testing   //////////

        // Update Button handlers for Heater Test
        // Heater Relay 2
        private void ToggleDiagnosticEFireRel2EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle Heater Relay 2
            Middleware.Interfaces.FenveDex.ToggleDiagnosticEFireRelais2_Heating1kW_heatfan();
        }

        // Heater Relay 3
        private void ToggleDiagnosticEFireRel3EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle Heater Relay 3
            Middleware.Interfaces.FenveDex.ToggleDiagnosticEFireRelais3_HeatingExtrakW();
        }

        // Relay 1 Test Button
        private void ToggleDiagnosticEFireRel1EnabledMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireRel1EnabledMaster;
            // Relay 1 uses the same direct property flip as relay 4, not the controller method
            // used for relays 2 and 3 above.
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 2 Red Test Button
        private void ToggleDiagnosticEFireStrip2RMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2RMaster;
            // Each strip has separate red, green and blue flags. The colour shown is whatever mix
            // of the three channels is currently on, and a channel changes only when its own
            // button is pressed.
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 2 Green Test Button
        private void ToggleDiagnosticEFireStrip2GMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2GMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 2 Blue Test Button
        private void ToggleDiagnosticEFireStrip2BMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip2BMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 1 Red Test Button
        private void ToggleDiagnosticEFireStrip1RMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1RMaster;
            // Strip 1 appears after strip 2 here, but each handler touches only its own channel,
            // so the order of these methods has no effect.
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 1 Green Test Button
        private void ToggleDiagnosticEFireStrip1GMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1GMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 1 Blue Test Button
        private void ToggleDiagnosticEFireStrip1BMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip1BMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 3 Red Test Button
        private void ToggleDiagnosticEFireStrip3RMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3RMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 3 Green Test Button
        private void ToggleDiagnosticEFireStrip3GMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3GMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 3 Blue Test Button
        private void ToggleDiagnosticEFireStrip3BMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip3BMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 4 Red Test Button
        private void ToggleDiagnosticEFireStrip4RMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4RMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 4 Green Test Button
        private void ToggleDiagnosticEFireStrip4GMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4GMaster;
            tempProp.Value = !tempProp.Value;
        }

        // LED Strip 4 Blue Test Button
        private void ToggleDiagnosticEFireStrip4BMaster(object sender, System.EventArgs e)
        {
            // Toggle property
            var tempProp = Middleware.Interfaces.FenveDex.IsDiagnosticEFireStrip4BMaster;
            tempProp.Value = !tempProp.Value;
        }
    }
}
