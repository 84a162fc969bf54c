/*
 * Settings menu page: each handler answers an event by passing one settings view type to
 * Application.ShowView, so which screen opens depends only on which handler runs. The page keeps
 * no state of its own.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class Settings : ContentPage
    {
        public Settings()
        {
            // Builds the page's XAML-declared content inside the constructor, before any of the
            // handlers below can be raised by that content.
            InitializeComponent();
        }

        /// <summary>
        /// Every handler has the (object, EventArgs) event signature and ignores sender and e, so
        /// any control's event can use it.
        /// </summary>
        private void ShowViewFireplace(object sender, EventArgs e)
        {
            Application.ShowView<SettingsFireplace>();
        }

        private void ShowViewEffect(object sender, EventArgs e)
        {
            Application.ShowView<SettingsEffect>();
        }

        private void ShowViewThermostat(object sender, EventArgs e)
        {
            Application.ShowView<SettingsThermostat>();
        }

        private void ShowViewSafety(object sender, EventArgs e)
        {
            Application.ShowView<SettingsSafety>();
        }

        private void ShowViewEco(object sender, EventArgs e)
        {
            Application.ShowView<SettingsEco>();
        }

        private void ShowViewDisplay(object sender, EventArgs e)
        {
            Application.ShowView<SettingsDisplay>();
        }

        private void ShowViewBurner(object sender, EventArgs e)
        {
            Application.ShowView<SettingsBurner>();
        }

        private void ShowViewIgnition(object sender, EventArgs e)
        {
            Application.ShowView<SettingsIgnition>();
        }

        /// <summary>
        /// Opens SettingsActiveFlue. This handler's name starts with ShowSettings rather than
        /// ShowView, and any event wiring must use it exactly as written.
        /// </summary>
        private void ShowSettingsActiveFlue(object sender, EventArgs e)
        {
            Application.ShowView<SettingsActiveFlue>();
        }

        private void ShowViewCalibration(object sender, EventArgs e)
        {
            Application.ShowView<SettingsCalibration>();
        }

        /// <summary>
        /// Like the others, it only requests SettingsReset and does nothing after the call returns.
        /// </summary>
        private void ShowViewReset(object sender, EventArgs e)
        {
            Application.ShowView<SettingsReset>();
        }
    }
}
