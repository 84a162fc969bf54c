using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiagnosticsVersionInfoBelevingsModule : ContentPage
    {
        public DiagnosticsVersionInfoBelevingsModule()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Asks the module again on every visit; the value labels stay disabled until connected and
        /// the data is marked actual.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Request External Device Information from Belevings for displaying actual versions and IDs 
            Middleware.Interfaces.FenveDex.RequestExternalDeviceInfoBeleving();

        }


    }
}
