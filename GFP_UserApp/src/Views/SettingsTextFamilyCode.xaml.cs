/*
 * Settings page that copies an entry's text into the stored family-code value whenever that entry
 * loses focus.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsTextFamilyCode : ContentPage
    {
        public SettingsTextFamilyCode()
        {
            InitializeComponent();
        }

        private void Entry_Unfocused(System.Object sender, Xamarin.Forms.FocusEventArgs e)
        {
            // A cleared entry can report null text, so it is stored as an empty string rather than
            // null.
            var text = (e.VisualElement as Xamarin.Forms.Entry).Text ?? string.Empty;
            Application.Gfp.FenveDex.OemFamilyCode.Value = text;
        }
    }
}
