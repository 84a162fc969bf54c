/*
 * Code-behind for a settings page whose two event handlers write the fireplace ignite width on the
 * shared application object, setting it to zero or to that setting's own Max.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleIgnite : ContentPage
    {
        public SettingsToggleIgnite()
        {
            InitializeComponent();
        }

        private void SetFireplaceIgniteWidthToMinimal(object sender, EventArgs e)
        {
            // The minimal option always writes zero, whatever the setting's current value.
            Application.Gfp.Fireplace.IgniteWidth.Value = 0u;
        }

        private void SetFireplaceIgniteWidthToAll(object sender, EventArgs e)
        {
            Application.Gfp.Fireplace.IgniteWidth.Value = (uint)Application.Gfp.Fireplace.IgniteWidth.Max;
        }
    }
}
