/*
 * Offline menu page whose tap handlers each pass the type of a destination page to
 * Application.CloseMenu, one handler per menu entry.
 */
using NorvaTro.Gfp.Controllers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOffline : ContentPage
    {
        public MenuOffline()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each handler passes a Type rather than a page instance, so no destination page is
        /// created in this class.
        /// </summary>
        void OnAboutMeTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(AboutMe));
        }

        void OnDiagnosticsTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Diagnostics));
        }

        void OnInfoTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(Info));
        }

        void OnSettingsDisplayTapped(object sender, EventArgs e)
        {
            Application.CloseMenu(typeof(SettingsDisplay));
        }
    }
}
