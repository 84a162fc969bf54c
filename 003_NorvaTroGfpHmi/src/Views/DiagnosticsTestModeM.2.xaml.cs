using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsTestModeM : ContentPage
    {
        public DiagnosticsTestModeM()
        {
            // Builds the layout from the page markup; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
