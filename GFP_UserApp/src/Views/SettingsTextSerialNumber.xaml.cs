/*
 * Page with an entry that, on losing focus, writes its text into
 * Application.Gfp.FenveDex.OemSerialNr.Value.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsTextSerialNumber : ContentPage
    {
        //------------------------------------------------------------------------
        // Constructor
        //------------------------------------------------------------------------
        public SettingsTextSerialNumber()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs on focus loss, not on each keystroke, so the value is written once per edit.
        /// </summary>
        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            // The text may be null, so it is replaced by an empty string and the stored value is
            // never null.
            string value = ((Entry)e.VisualElement).Text ?? String.Empty;
            Application.Gfp.FenveDex.OemSerialNr.Value = value;
        }
    }
}
