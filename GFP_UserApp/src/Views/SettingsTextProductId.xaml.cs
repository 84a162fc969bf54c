using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// Settings page to edit the OEM product id of the device.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsTextProductId : ContentPage
    {
        public SettingsTextProductId()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Text binds OneWay, so edits reach the device only here, on focus loss.
        /// </summary>
        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // Null text is stored as empty.
            string text = ((Entry)e.VisualElement).Text ?? string.Empty;
            Application.Gfp.FenveDex.OemProductId.Value = text;
        }
    }
}
