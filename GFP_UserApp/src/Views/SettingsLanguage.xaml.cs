/*
 * Lets the user choose the app language from a set of buttons. Each button handler passes a
 * two-letter culture code to SetLanguage, which switches the translation culture so that the
 * confirmation alert appears in the chosen language. On confirmation the code is written to the
 * stored settings; otherwise the previous culture is restored. While the page is visible it
 * listens for settings saves and closes the application through a platform service when the
 * Language setting is saved.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Xamarin.Forms;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Hmi.Views
{
	public partial class SettingsLanguage : ContentPage
	{
		// FINAL STRINGS
		private const string POSITIVE_TEXT = "✓";
		/// <summary>
		/// Symbols serve as the alert's accept and cancel labels, so they stay the same whatever
		/// culture is being previewed.
		/// </summary>
		private const string NEGATIVE_TEXT = "✗";

		// CONSTRUCTOR
		public SettingsLanguage()
		{
			InitializeComponent();
		}

		// BASE METHODS
		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Subscribing here and unsubscribing in OnDisappearing keeps the page listening to
			// this static event only while it is shown.
			GfpStorage.SettingsSaved += OnSettingsSaved;
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
			GfpStorage.SettingsSaved -= OnSettingsSaved;
		}

		// DEFINED METHODS
		private void OnSettingsSaved(object sender, EventArgs e)
		{
			// Expects PropertyChangedEventArgs, and only a save of Language leads to closing.
			if (((PropertyChangedEventArgs)e).PropertyName == "Language")
				DependencyService.Get<IStop>().CloseApplication();
		}

		// POP-UP BUTTONS METHODS
		private void SetLanguageCzech(object sender, EventArgs e) { SetLanguage("cs"); }
		private void SetLanguageDanish(object sender, EventArgs e) { SetLanguage("da"); }
		private void SetLanguageDeutsch(object sender, EventArgs e) { SetLanguage("de"); }
		private void SetLanguageGreek(object sender, EventArgs e) { SetLanguage("el"); }
		private void SetLanguageEnglish(object sender, EventArgs e) { SetLanguage("en"); }
		private void SetLanguageEspañol(object sender, EventArgs e) { SetLanguage("es"); }
		private void SetLanguageFrançais(object sender, EventArgs e) { SetLanguage("fr"); }
		private void SetLanguageHebrew(object sender, EventArgs e) { SetLanguage("he"); }
		private void SetLanguageMagyar(object sender, EventArgs e) { SetLanguage("hu"); }
		private void SetLanguageItaliano(object sender, EventArgs e) { SetLanguage("it"); }
		/// <summary>
		/// Norsk uses "nb" (Bokmål).
		/// </summary>
		private void SetLanguageNorsk(object sender, EventArgs e) { SetLanguage("nb"); }
		private void SetLanguageNederlands(object sender, EventArgs e) { SetLanguage("nl"); }
		private void SetLanguagePolski(object sender, EventArgs e) { SetLanguage("pl"); }
		private void SetLanguagePortuguese(object sender, EventArgs e) { SetLanguage("pt"); }
		private void SetLanguageRomanian(object sender, EventArgs e) { SetLanguage("ro"); }
		private void SetLanguageRussian(object sender, EventArgs e) { SetLanguage("ru"); }
		private void SetLanguageTurkish(object sender, EventArgs e) { SetLanguage("tr"); }

		// STANDARD METHODS
		private async void SetLanguage(String cultureName)
		{
			// Kept so that a declined prompt can restore it.
			CultureInfo ci = Translations.Culture;
			// Set before the strings are read, so the title and message come out in the new
			// language.
			Translations.Culture = new CultureInfo(cultureName);

			String title = Translations.LanguageTitle, message = Translations.LanguageMessage;
			// Yes stores the code, and OnSettingsSaved reacts if storage then reports a Language
			// save; No reverts to the saved culture.
			if (await Application.MainControl?.DisplayAlert(title, message, POSITIVE_TEXT, NEGATIVE_TEXT))
				GfpStorage.Settings.Language = cultureName;
			else
				Translations.Culture = ci;
		}
	}
}
