/*
 * Boots the Xamarin.Forms app: it ties each page's BindableModel binding context to the page's
 * visibility, shows Main as the first page, and passes the start, sleep and resume events on to
 * Application.
 */
using System.Runtime.CompilerServices;
using NorvaTro.Gfp.Hmi.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: InternalsVisibleTo("UnitTest_Hmi")]
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace NorvaTro.Gfp
{
    public partial class App : Xamarin.Forms.Application
    {
        public App()
        {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            InitializeComponent();
            // The as cast lets pages whose binding context is null or not a BindableModel pass
            // without a call.
            PageAppearing += (s, e) => (e.BindingContext as BindableModel)?.Start();
            PageDisappearing += (s, e) => (e.BindingContext as BindableModel)?.Stop();

            MainPage = new Main();
        }

        protected override void OnStart()
        {
            Application.Initialize();
        }

        protected override void OnSleep()
        {
            Application.Sleep();
        }

        protected override void OnResume()
        {
            Application.Resume();
        }

        private DataTemplate CreateImageTemplate()
        {
            return new DataTemplate(() =>
            {
                // Each use of the template builds a new Image bound to its item's ImageName.
                var image = new Image();
                image.SetBinding(Image.SourceProperty, "ImageName");
                return image;
            });
        }
    }
}
