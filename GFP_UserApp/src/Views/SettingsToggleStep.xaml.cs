/*
 * Page code-behind whose two event handlers switch the fireplace's StepsConnected value off or on.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleStep : ContentPage
    {
        public SettingsToggleStep()
        {
            // Builds the controls declared in this page's XAML, which the XamlCompilation
            // attribute compiles ahead of time.
            InitializeComponent();
        }

        void DisableFireplaceStep(Object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.StepsConnected.Value = false;
        }

        void EnableFireplaceStep(Object sender, EventArgs e)
        {
            // Repeated calls are harmless, since both handlers assign a fixed value.
            Application.Gfp.Fireplace.StepsConnected.Value = true;
        }
    }
}
