/*
 * Code-behind for a Xamarin.Forms page whose constructor only builds the XAML-declared layout
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class PairRemoteSIT : ContentPage
    {
        public PairRemoteSIT()
        {
            InitializeComponent();
        }
    }
}
