/*
 * Settings page whose two event handlers write the shared fireplace end-width setting, one
 * clearing it to zero and the other raising it to its Max.
 */
using NorvaTro.Gfp.Languages;

using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleEnd : ContentPage
    {
        public SettingsToggleEnd()
        {
            InitializeComponent();
        }

        private void SetFireplaceEndWidthToMinimal(object sender, System.EventArgs e)
        {
            Application.Gfp.Fireplace.EndWidth.Value = 0;
        }

        private void SetFireplaceEndWidthToAll(object sender, System.EventArgs e)
        {
            // Max is cast to uint before it is stored in Value.
            Application.Gfp.Fireplace.EndWidth.Value = (uint) Application.Gfp.Fireplace.EndWidth.Max;
        }
    }
}
