/*
 * A settings page that switches the heating flame between following its minimum and its maximum by
 * writing one shared middleware boolean, false for minimum and true for maximum, and that hands
 * its background canvas painting to the control raising the paint event.
 */
using static NorvaTro.Gfp.Middleware;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleHeating : ContentPage
    {
        public SettingsToggleHeating()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Minimum is represented by clearing the max flag, not by a separate flag.
        /// </summary>
        private void SetFireHeatingFlameFollowingMin(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.Fire.IsHeatingFlameFollowingMax.Value = false;
        }

        private void SetFireHeatingFlameFollowingMax(object sender, System.EventArgs e)
        {
            Middleware.Interfaces.Fire.IsHeatingFlameFollowingMax.Value = true;
        }

        /// <summary>
        /// The sender must be an SKControl; any other sender makes the cast throw
        /// InvalidCastException.
        /// </summary>
        private void PaintBackgroundIcon(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            ((SKControl)sender).Paint(e.Surface.Canvas);
        }

    }
}
