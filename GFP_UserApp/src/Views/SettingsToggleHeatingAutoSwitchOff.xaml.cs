/*
 * Settings page whose two handlers pass false or true to the fireplace's IsHeatingAutoSwitchOff,
 * turning heating auto switch-off off or on, while a paint handler has the sending control draw
 * its background icon.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using NorvaTro.Gfp.Hmi.Controls;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleHeatingAutoSwitchOff : ContentPage
    {
        public SettingsToggleHeatingAutoSwitchOff()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Expects the sender to be an SKControl, which draws itself onto the surface's canvas.
        /// </summary>
        private void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e)
            => (sender as SKControl).Paint(e.Surface.Canvas);

        private void DisableHeatingAutoSwitchOff(object sender, EventArgs e) =>
            Application.Gfp.Fireplace.IsHeatingAutoSwitchOff(false);

        private void EnableHeatingAutoSwitchOff(object sender, EventArgs e) =>
            Application.Gfp.Fireplace.IsHeatingAutoSwitchOff(true);
    }
}
