/*
 * Code-behind for a Xamarin.Forms page whose content is declared entirely in its XAML.
 */
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Disclaimer : ContentPage
    {
        public Disclaimer()
        {
            InitializeComponent();
        }
    }
}
