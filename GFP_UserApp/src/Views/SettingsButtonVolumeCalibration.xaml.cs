/*
 * Settings page that starts a volume calibration on the fireplace and closes itself by popping the
 * modal stack; the hardware back button is swallowed, so leaving goes only through the page's own
 * return handler.
 */
using System;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// View pagina volume kalibratie
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsButtonVolumeCalibration
    {
        #region constructor

        /// <summary>
        /// constructor
        /// </summary>
        public SettingsButtonVolumeCalibration()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Reporting the back press as handled keeps the page open.
            return true;
        }

        async void ReturnToPreviousView(object sender, EventArgs e)
        {
            // Passing false pops without animation.
            await Navigation.PopModalAsync(false);
        }

        /// <summary>
        /// Start volume calibration
        /// </summary>
        void StartCalibrateVolume(object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.CalibrateVolume();
        }

        #endregion
    }
}
