/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML.
 */
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsVersionInfoCommunication : ContentPage
    {
        public DiagnosticsVersionInfoCommunication()
        {
            // Loads the XAML markup; named controls are null before this call.
            InitializeComponent();
        }
    }
}
