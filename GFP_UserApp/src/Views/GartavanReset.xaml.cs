/*
 * Code-behind for a Xamarin.Forms page; the constructor only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GartavanReset : ContentPage
    {
        public GartavanReset()
        {
            InitializeComponent();
        }
    }
}
