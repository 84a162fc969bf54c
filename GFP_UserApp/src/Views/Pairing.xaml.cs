namespace NorvaTro.Gfp.Hmi.Views
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Class for pairing
    /// </summary>
    public partial class Pairing : ContentPage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Pairing"/> class.
        /// </summary>
        public Pairing()
        {
            // Builds the layout from Pairing.xaml and connects the OK button to its click handler;
            // without it the page stays empty.
            this.InitializeComponent();
        }

        /// <summary>
        /// Show the pairing found view
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">EventAgs e</param>
        private void ShowViewPairingFound(object sender, System.EventArgs e)
        {
            // Pairing.xaml refers to this handler by name in the OK button's Clicked attribute, so
            // a rename must be made there too.
            Gfp.Application.ShowView<PairingFound>();
        }
    }
}
