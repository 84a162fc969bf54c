/*
 * Code-behind for a compiled Xamarin.Forms page; its constructor only builds the layout declared
 * in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsVersionInfoButtonPanel : ContentPage
    {
        public DiagnosticsVersionInfoButtonPanel()
        {
            // Creates the XAML-declared controls; named elements stay null until this call runs.
            InitializeComponent();
        }

    }
}
