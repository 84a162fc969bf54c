/*
 * Code-behind for a compiled XAML page that builds its controls and, from an event handler, asks
 * Application.ShowView to display the SettingsTextFireplaceName view.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Controllers.Honeywell;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Services;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Fireplace : ContentPage
    {
        public Fireplace()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Takes the standard event-handler signature, so it can be attached to a control's event;
        /// sender and e are ignored.
        /// </summary>
        private void ShowViewSettingsTextFireplaceName(object sender, EventArgs e)
        {
            Application.ShowView<SettingsTextFireplaceName>();
        }
    }
}
