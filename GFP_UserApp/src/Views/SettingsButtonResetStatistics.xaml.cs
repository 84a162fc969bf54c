using System;
using NorvaTro.Gfp.Controllers;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsButtonResetStatistics
    {
        public SettingsButtonResetStatistics()
        {
            InitializeComponent();
        }

        #region ===================== Events Ui

        private void Button_Clicked(object sender, EventArgs e)
        {
            // The XAML enables this button only while GfpState is Idle; the flag resets the
            // statistics.
            Application.ConfirmHandler(
                string.Format(Languages.Translations.ConfirmResetData, Languages.Translations.Statistics), 
                Application.ResetController, 
                ResetFlags.Statistics);
        }

        #endregion
    }
}
