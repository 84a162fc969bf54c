/*
 * Code-behind for a menu page in which each tap handler passes the Type of one page (Dealer,
 * Diagnostics, Fireplace and so on) to Application.CloseMenu, leaving that call to act on the
 * choice.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOnline : ContentPage
    {
        public MenuOnline()
        {
            // InitializeComponent loads the compiled XAML layout and has to run before any element
            // of the page is used.
            InitializeComponent();
        }

        /// <summary>
        /// Every handler ignores sender and e, so only the Type passed decides the destination.
        /// </summary>
        private void OnDealerTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Dealer));
        }

        private void OnDiagnosticsTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Diagnostics));
        }

        private void OnFireplaceTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Fireplace));
        }

        private void OnInfoTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Info));
        }

        private void OnMaintenanceTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Maintenance));
        }

        private void OnSettingsTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Settings));
        }

        private void OnStatisticsTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Statistics));
        }
    }
}
