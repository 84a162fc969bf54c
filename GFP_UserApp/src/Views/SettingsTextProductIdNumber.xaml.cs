/*
 * Settings page that stores an entry's text into the OEM product ID value whenever that entry
 * loses focus.
 */
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsTextProductIdNumber : ContentPage
    {
        public SettingsTextProductIdNumber()
        {
            InitializeComponent();
        }

        //=====================================================================
        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // Null text is stored as an empty string.
            var s = ((Entry)e.VisualElement).Text ?? string.Empty;
            Application.Gfp.FenveDex.OemProductIdNr.Value = s;
        }

    }
}
