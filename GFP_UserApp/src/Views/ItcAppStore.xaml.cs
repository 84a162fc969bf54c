/*
 * Shows a page describing a separate app for each platform and, when StoreSurf fires, opens the
 * matching store listing through the Xamarin.Essentials Launcher. The constructor fills the two
 * description labels after InitializeComponent. The handler picks a URL by Device.RuntimePlatform
 * and logs, rather than throws, on an unknown platform or a failed launch.
 */
using NorvaTro.Valbetra.Design;
using NorvaTro.Gfp.Languages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ItcAppStore : ContentPage
    {
        private const string GOOGLE_PLAY_URL = "https://play.google.com/store/apps/details?id=YOUR_PACKAGE_NAME";
        private const string APP_STORE_URL   = "itms-apps://apps.apple.com/app/idYOUR_APP_ID";
        
        public ItcAppStore()
        {
            InitializeComponent();
            
            // Each translated template gets the Menu, Info and MenuPairRemote captions as format
            // arguments. This must run after InitializeComponent, which creates these labels.
            newTelvomexAppDescriptionAndroid.Text = string.Format(Translations.NewTelvomexAppDescriptionAndroid, Translations.Menu, Translations.Info, Translations.MenuPairRemote);
            newTelvomexAppDescriptionApple.Text   = string.Format(Translations.NewTelvomexAppDescriptionApple, Translations.Menu, Translations.Info, Translations.MenuPairRemote);
        }

        private async void StoreSurf(object sender, System.EventArgs e)
        {
            try
            {
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        await Launcher.OpenAsync(GOOGLE_PLAY_URL);
                        break;
                    
                    case Device.iOS:
                        await Launcher.OpenAsync(APP_STORE_URL);
                        break;

                    default:
                        Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, Device.RuntimePlatform + " wordt niet ondersteund.");
                        break;
                }
            }
            catch (System.Exception exception)
            {
                // Catching here keeps failures inside this async void handler, since there is no
                // caller that could observe an exception escaping it.
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, $"{exception}");
            }
        }
    }
}
