/*
 * Shows a settings page whose button builds a translated prompt and passes it, together with the
 * reset controller and the burner flag, to the application's generic confirm handler.
 */
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsButtonResetBurner : ContentPage
    {
        public SettingsButtonResetBurner()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The prompt is made by inserting the translated ResetBurner text into the
        /// ConfirmResetData format string.
        /// </summary>
        void Button_Clicked(object sender, EventArgs e)
        {
            // ResetController receives ResetFlags.Burner only after the user confirms.
            Application.ConfirmHandler<ResetFlags>(
                string.Format(Translations.ConfirmResetData, Translations.ResetBurner), 
                Application.ResetController, 
                ResetFlags.Burner);
        }
    }
}
