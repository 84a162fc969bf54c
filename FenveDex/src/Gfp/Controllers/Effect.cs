/*
 * Abstract data controller for fireplace mood effects that holds the auto-start, enable, mood id
 * and intensity properties. On iOS only, it turns automatic updating of the mood-module settings
 * on when the controller starts and off before it stops. The virtual update methods here only log
 * that the data cannot be read, so a subclass must override them to do real work.
 * TestBelevingsModuleSpots reports its outcome through a TaskCompletionSource instead of a return
 * value.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Controllers
{
	public abstract class Effect : Data
	{
		protected const string UPDATE_BELEVING_LED_STARTUP = "UpdateBelevingsModuleLedStartup";
		protected const string UPDATE_BELEVING_LED_FORCE = "UpdateBelevingsModuleLedForce";
		public GfpProperty<bool?> AutoStart { get; protected set; }

		public GfpProperty<bool?> Enable { get; protected set; }

		public GfpProperty<int> MoodId { get; protected set; }

		/// <summary>
		/// True when bit 31 of MoodId is set, which for this int means the value is negative.
		/// </summary>
		public bool IsMoodUid => (MoodId.Value & 0x8000_0000) > 0;

		public GfpProperty<int?> MoodIntensity { get; protected set; }

		private bool isGlowledModuleConnected;

		public bool IsGlowledModuleConnected
		{
			get => isGlowledModuleConnected;
			protected set => SetAndNotifyProperty(ref isGlowledModuleConnected, value);
		}

		/// <summary>
		/// Indicates whether the current light pattern of the fireplace can be adjusted or if the 
		/// light pattern is fixed and predefined. In this case, no color picker
		/// should be shown in the Belevingen page.
		/// </summary>
		public bool LightPatternAdjustable { get; protected set; }

		protected override void StartController()
		{
			base.StartController();

			if (Device.RuntimePlatform == Device.iOS)
			{
				// Passes the middleware's current auto-update flag, so starting does not force
				// updating on.
				UpdateBewegingsModuleSettings(Middleware.Interfaces.Effect.IsBelevingsModuleSettingsAutoUpdate);
			}
		}

		protected override void StopController()
		{
			if (Device.RuntimePlatform == Device.iOS)
			{
				UpdateBewegingsModuleSettings(false);
			}

			base.StopController();
		}


		internal virtual void UpdateBewegingsModuleSettings(bool isEnabled)
		{
			Logging.Log(this, "De settings van de belevingsmodule kunnen niet uitgelezen worden.");
		}

		internal virtual void UpdateDiagnosticsBewegingsModuleLedStartup()
		{
			Logging.Log(this,
				"De LED startup diagnose van de belevingsmodule kan niet uitgelezen worden.");
		}

		internal void TestBelevingsModuleSpots(TaskCompletionSource<int> tcs)
		{
			// The check runs later through Shared.ScheduledAction; tcs.Task yields 0 after a
			// forced LED update was requested, or -1 with a warning when neither the bed nor the
			// spot module is connected.
			Shared.ScheduledAction(() =>
			{
				if (Middleware.Interfaces.Effect.IsBedBasicConnected ||
					Middleware.Interfaces.Effect.IsSpotBasicConnected)
				{
					UpdateRequest(UPDATE_BELEVING_LED_FORCE);
					tcs.SetResult(0);
				}
				else
				{
					Logging.Log(this, $"De belevingsmodule dient aangesloten te zijn.", LogLevel.Warn_1);
					tcs.SetResult(-1);
				}
			});
		}
		/// <summary>
		/// Besides this controller's own properties, it also registers the shared middleware effect
		/// properties, so they are disposed together with this controller.
		/// </summary>
		protected void AddDisposableProperties()
		{
			AddDisposables(
				AutoStart,
				Enable,
				MoodId,
				MoodIntensity,
				Middleware.Interfaces.Effect.BedBasicIntensity,
				Middleware.Interfaces.Effect.SpotBasicIntensity,
				Middleware.Interfaces.Effect.Strip1Intensity,
				Middleware.Interfaces.Effect.Strip2Intensity,
				Middleware.Interfaces.Effect.Strip3Intensity,
				Middleware.Interfaces.Effect.Strip4Intensity,
				Middleware.Interfaces.Effect.AudioVolume,
				Middleware.Interfaces.Effect.IsBelevingEdit,
                Middleware.Interfaces.Effect.MyMoodName,
                Middleware.Interfaces.Effect.MoodEditTopTransition,
                Middleware.Interfaces.Effect.MoodEditTopPixel,
                Middleware.Interfaces.Effect.FireLedIntensity,
				Middleware.Interfaces.Effect.MoodEditFireLed,
                Middleware.Interfaces.Effect.MoodEditBottomTransition,
                Middleware.Interfaces.Effect.MoodEditBottomPixel,
				Middleware.Interfaces.Effect.MoodEditGroundTransition,
				Middleware.Interfaces.Effect.MoodEditGroundPixel
			);
		}
	}
}
