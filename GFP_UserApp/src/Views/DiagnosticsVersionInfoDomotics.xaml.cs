/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML and compiled at build
 * time; it only loads that layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsVersionInfoDomotics : ContentPage
    {
        public DiagnosticsVersionInfoDomotics()
        {
            // Builds the controls declared in the XAML; any named elements stay null until this
            // call runs.
            InitializeComponent();
        }
    }
}
