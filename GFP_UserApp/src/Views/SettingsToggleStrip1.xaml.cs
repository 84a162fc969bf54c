/*
 * Settings page whose two event handlers write false or true into the shared
 * Middleware.Interfaces.Fire.IsStrip1Used value, and whose paint handler passes the SkiaSharp
 * canvas to the sending SKControl.
 */
using System;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleStrip1 : ContentPage
    {
        public SettingsToggleStrip1()
        {
            // Loads the page's XAML markup, so the declared controls exist only after this call.
            InitializeComponent();
        }

        private void SetFireIsStrip1UsedFalse(object sender, EventArgs e)
        {
            // The value is set on the shared middleware object, not on this page.
            Middleware.Interfaces.Fire.IsStrip1Used.Value = false;
        }

        private void SetFireIsStrip1UsedTrue(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsStrip1Used.Value = true;
        }

        /// <summary>
        /// Method to paint background icon.
        /// </summary>
        /// <param name="sender">The object that triggered the event.</param>
        /// <param name="e">The event data.</param>
        private void PaintBackgroundIcon(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            ((SKControl)sender).Paint(e.Surface.Canvas);
        }
    }
}
