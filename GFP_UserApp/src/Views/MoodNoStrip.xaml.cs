/*
 * Shows a page of mood choices for the fireplace. Each button handler either passes a fixed mood
 * code to the effect middleware or opens another view. While the page is on screen it listens to
 * the shared fireplace's PropertyChanged event, and it returns to the root page once the flame
 * reports Starting.
 */
namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class MoodNoStrip
    {
		public MoodNoStrip()
		{
			InitializeComponent();
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This handler is removed again in OnDisappearing, so the page stops reacting while
            // hidden and the shared fireplace does not keep this page alive.
            Controllers.Gfp.Instance.Fireplace.PropertyChanged += ShowControlWhenFireplaceIsStarting;
        }

        protected override void OnDisappearing()
        {
            Controllers.Gfp.Instance.Fireplace.PropertyChanged -= ShowControlWhenFireplaceIsStarting;

            base.OnDisappearing();
        }
        /// <summary>
        /// This is async void because it is an event handler. Only a FlameState change whose new
        /// value is Starting pops back to root. Any other flame value, or any other property name,
        /// logs a warning under component Onbekend.
        /// </summary>
        private async void ShowControlWhenFireplaceIsStarting(object sender,
                                                              System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "FlameState")
            {
                if (Controllers.Gfp.Instance.Fireplace.FlameState.Value ==
                    Controllers.FlameState.Starting)
                {
                    await Navigation.PopToRootAsync();
                }
                else
                {
                    Logging.Log(this,
                                2,
                                0,
                                $"{Design.Component.Onbekend}",
                                LogLevel.Warn,
                                "De haard dient te starten.");
                }
            }
            else
            {
                Logging.Log(this,
                            2,
                            0,
                            $"{Design.Component.Onbekend}",
                            LogLevel.Warn,
                            $"PropertyName '{e.PropertyName}' wordt niet ondersteund.");
            }
        }

        private void ShowMaintenanceExpired(object sender, System.EventArgs e)
		{
            // The maintenance view opens only when FenveDex reports that maintenance has expired;
            // otherwise the tap does nothing.
            if (Middleware.Interfaces.FenveDex.IsMaintenanceExpired)
                Application.ShowView<MaintenanceExpired>();
        }

        private void SetMoodConstant(object sender, System.EventArgs e)
		{
			// Each SetMood handler passes its own fixed code straight to Effect.SetMood, without
			// checking flame state.
			Middleware.Interfaces.Effect.SetMood(200032);
        }

        private void SetMoodCampfire(object sender, System.EventArgs e)
		{
			Middleware.Interfaces.Effect.SetMood(200003);
        }

        private void SetMoodEco(object sender, System.EventArgs e)
		{
			Middleware.Interfaces.Effect.SetMood(200033);
        }

        private void SetMoodRelaxed(object sender, System.EventArgs e)
		{
			Middleware.Interfaces.Effect.SetMood(200005);
        }

        private void SetMoodParty(object sender, System.EventArgs e)
		{
			Middleware.Interfaces.Effect.SetMood(200049);
        }

        private void ShowMoodSetting(object sender, System.EventArgs e)
		{
			Application.ShowView<MoodSetting>();
        }
    }
}
