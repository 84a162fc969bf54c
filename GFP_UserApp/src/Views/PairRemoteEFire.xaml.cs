/*
 * Code-behind for another Xamarin.Forms page that only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PairRemoteEFire : ContentPage
    {
        public PairRemoteEFire()
        {
            InitializeComponent();
        }
    }
}
