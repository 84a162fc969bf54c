/*
 * Code-behind for a settings view whose two handlers write fixed true or false values to a shared
 * middleware fire flag, and whose paint handler lets the sending control draw itself.
 */
using System;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleFitnessProgram
    {
        public SettingsToggleFitnessProgram()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Assigns a constant rather than inverting the current value, so repeated events leave the
        /// flag false.
        /// </summary>
        private void ResetFireActiveFlueFitnessProgramActive(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsActiveFlueFitnessProgramActive.Value = false;
        }

        private void SetFireActiveFlueFitnessProgramActive(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.IsActiveFlueFitnessProgramActive.Value = true;
        }

        /// <summary>
        /// The sender must be an SKControl, or the cast throws InvalidCastException.
        /// </summary>
        private void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e)
        {
            ((SKControl)sender).Paint(e.Surface.Canvas);
        }
    }
}
