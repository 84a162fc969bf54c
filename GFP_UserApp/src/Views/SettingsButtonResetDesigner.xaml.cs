/*
 * A settings page whose button hands a formatted reset prompt, the application's ResetController
 * and the ODM settings flag to Application.ConfirmHandler.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsButtonResetDesigner : ContentPage
    {
        public SettingsButtonResetDesigner()
        {
            // InitializeComponent loads the compiled XAML, so any elements and event wiring
            // declared there exist only after it runs.
            InitializeComponent();
        }

        /// <summary>
        /// The prompt is built by inserting the ResetOdmSettings text into the ConfirmResetData
        /// format string.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            // The reset does not run here; ConfirmHandler receives the prompt, ResetController and
            // the flag.
            Application.ConfirmHandler(
                string.Format(Translations.ConfirmResetData, Translations.ResetOdmSettings),
                Application.ResetController,
                ResetFlags.OdmSettings);
        }
    }
}
