/*
 * Settings page whose handlers write true or false into the shared Fire IsStrip2Used value and let
 * each SKControl draw itself.
 */
using System;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleStrip2 : ContentPage
    {
        public SettingsToggleStrip2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Event handler that records strip 2 as unused.
        /// </summary>
        private void SetFireIsStrip2UsedFalse(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsStrip2Used.Value = false;
        }

        private void SetFireIsStrip2UsedTrue(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsStrip2Used.Value = true;
        }

        private void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e)
        {
            // The cast throws InvalidCastException if this handler is attached to anything other
            // than an SKControl.
            var control = (SKControl) sender;
            control.Paint(e.Surface.Canvas);
        }
    }
}
