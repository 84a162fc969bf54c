/*
 * Xamarin.Forms page code-behind; its constructor only calls the generated InitializeComponent to
 * load the XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class PairRemoteWiFi : ContentPage
    {
        public PairRemoteWiFi()
        {
            InitializeComponent();
        }
    }
}
