using System;

using Xamarin.Forms;
using Xamarin.Essentials;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// The Page will only show up if a Gartavan is found but the network adapter isn't authorized for network access.
    /// </summary>
    public partial class AuthorizeWiFi : ContentPage
    {
        public AuthorizeWiFi()
        {
            InitializeComponent();
            // The XAML binds the solution label to WarningsGartavanUnauthorizedSolution, so the page
            // must be its own binding context.
            BindingContext = this;
        }

        /// <summary>
        /// A Gartavan has been found but we cant access it. The solution text with the button caption filled in.
        /// </summary>
        public string WarningsGartavanUnauthorizedSolution
        {
            // The translated text's placeholder gets the button caption, so the instructions name
            // the same label the user sees on the button.
            get { return string.Format(Translations.WarningsGartavanUnauthorizedSolution, Translations.WarningsGartavanUnauthorizedButton); }
        }

        /// <summary>
        /// Show dialog box for Network Autorization.
        /// </summary>
        void CheckFireplaceAccess(object sender, EventArgs e) => FpScan.Instance.AuthorizeNetworkAdapter();

        /// <summary>
        /// Show the instructional film on navigating the Authorize network access. 
        /// </summary>
        async void ShowInstructionalFilm(object sender, EventArgs e)
        {
            // Only reachable once the film button, hidden in the XAML, is made visible.
            await Browser.OpenAsync("https://www.youtube.com/watch?v=C99bxTOZWUM");
        }
    }
}
