/*
 * Settings page whose handler copies an entry's text into OemModel.Value each time the entry loses
 * focus.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsTextModel : ContentPage
    {
        public SettingsTextModel()
        {
            InitializeComponent();
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // A null Text is stored as an empty string, so this handler never writes null into
            // OemModel.Value.
            string text = ((Entry)e.VisualElement).Text ?? string.Empty;
            Application.Gfp.FenveDex.OemModel.Value = text;
        }
    }
}
