/*
 * Page with two handlers: one passes the stored dealer phone value to Application.Call, the other
 * passes the dealer-search address from Translations to Application.Surf.
 */
using System;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MaintenanceExpired : ContentPage
    {
        public MaintenanceExpired()
        {
            InitializeComponent();
        }

        void CallDealer(object sender, EventArgs e)
        {
            Application.Call(Application.Gfp.Dealer.Phone.Value);
        }

        void FindDealer(object sender, EventArgs e)
        {
            Application.Surf(Translations.FindDealerUrl);
        }
    }
}
