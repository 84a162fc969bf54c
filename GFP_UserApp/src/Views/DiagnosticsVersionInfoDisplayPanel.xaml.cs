/*
 * Declares a Xamarin.Forms page whose content comes from its companion XAML, adding no behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsVersionInfoDisplayPanel : ContentPage
    {
        public DiagnosticsVersionInfoDisplayPanel()
        {
            // Builds the page from its XAML; named elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
