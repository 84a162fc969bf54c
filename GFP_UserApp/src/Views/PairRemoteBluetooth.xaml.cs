/*
 * Code-behind for a Xamarin.Forms page whose content is defined entirely by its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PairRemoteBluetooth : ContentPage
    {
        public PairRemoteBluetooth()
        {
            // Creates the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
