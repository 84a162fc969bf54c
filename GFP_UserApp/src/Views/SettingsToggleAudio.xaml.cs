/*
 * Code-behind for an audio toggle view: two handlers write false or true into the shared
 * Middleware Fire.IsAudioUsed value, and a paint handler passes the Skia canvas to the sending
 * control's Paint.
 */
using System;
using Xamarin.Essentials;
using static NorvaTro.Gfp.Middleware;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Controllers;
namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleAudio
    {
        public SettingsToggleAudio()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Each handler sets a fixed value rather than flipping it, so repeated taps leave the same
        /// state.
        /// </summary>
        private void SetFireIsAudioUsedFalse(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsAudioUsed.Value = false;
        }
        private void SetFireIsAudioUsedTrue(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsAudioUsed.Value = true;
        }
        private void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e)
        {
            ((Controls.SKControl)sender).Paint(e.Surface.Canvas);
        }
    }
}
