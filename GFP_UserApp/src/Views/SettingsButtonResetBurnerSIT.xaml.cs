/*
 * Settings page offering two burner SIT reset paths: a controller reset limited to the burner
 * flag, or a switch to the manual reset view. The page's description text comes from translated
 * strings.
 */
using System;
using NorvaTro.Gfp.Controllers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Languages;
using static NorvaTro.Gfp.Controllers.Gfp;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsButtonResetBurnerSIT : ContentPage
    {
        /// <summary>
        /// Getter-only with an initializer, so the translated text is formatted once per page
        /// instance and does not follow a later language change.
        /// </summary>
        public string Description { get; } = string.Format(Translations.ResetBurnerSITDescription, Translations.ResetBurnerSIT, Translations.GartavanReset);

        public SettingsButtonResetBurnerSIT()
        {
            InitializeComponent();
        }

        void ResetBurner(object sender, EventArgs e)
        {
            // Nothing is reset until the user confirms; only the burner flag is passed to
            // the controller reset.
            Application.ConfirmHandler(string.Format(Translations.ConfirmResetData, Translations.ResetBurnerSIT), Application.ResetController, ResetFlags.Burner);
        }

		void ResetBurnerManual(object sender, EventArgs e)
		{
			// Performs no reset here; it only shows the manual reset view.
			Application.ShowView<GartavanReset>();
		}
	}
}
