/*
 * A page for picking which kind of remote to pair: each handler ignores its sender and event data
 * and calls Application.ShowView with the matching pairing page type.
 */
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectController : ContentPage
    {
        public SelectController()
        {
            // Loads the compiled XAML layout, which must exist before any handler can fire.
            InitializeComponent();
        }

        private void ShowPairRemoteBluetooth(object sender, System.EventArgs e)
        {
            // The type argument alone selects the page.
            Application.ShowView<PairRemoteBluetooth>();
        }

        private void ShowPairRemoteEFire(object sender, System.EventArgs e)
        {
            Application.ShowView<PairRemoteEFire>();
        }

        private void ShowPairRemoteWiFi(object sender, System.EventArgs e)
        {
            Application.ShowView<PairRemoteWiFi>();
        }

        private void ShowPairRemoteSIT(object sender, System.EventArgs e)
        {
            Application.ShowView<PairRemoteSIT>();
        }
    }
}
