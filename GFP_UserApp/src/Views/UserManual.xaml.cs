/*
 * A XAML-compiled content page whose event handler passes the translated instructions URL to
 * Application.Surf.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class UserManual : ContentPage
    {
        public UserManual () { InitializeComponent (); }
        /// <summary>
        /// Both arguments are ignored, so the current translation alone decides which URL is
        /// opened.
        /// </summary>
        private void SurfToInstructionsUrl (object sender, EventArgs e) { Application.Surf(Translations.InstructionsUrl); }
    }
}
