/*
 * Page code-behind that loads its XAML layout once when constructed, then calls a middleware
 * request each time the page is shown.
 */
using NorvaTro.Gfp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Diagnostics;
using static NorvaTro.Gfp.Controllers.Gfp;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class DiagnosticsVersionInfoAshbed : ContentPage
    {
        public DiagnosticsVersionInfoAshbed()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // This runs on every appearance, not just the first, so the request repeats whenever
            // the user returns to this page.
            Middleware.Interfaces.FenveDex.RequestExternalDeviceInfoAshbed();
        }
    }
}
