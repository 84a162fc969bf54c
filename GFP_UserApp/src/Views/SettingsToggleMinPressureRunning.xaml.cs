/*
 * Sets the flue minimum running pressure from a settings page: each of three tap handlers writes
 * one fixed value (40, 60 or 110) to the shared middleware value, and a paint handler has the
 * sending control draw itself.
 */
using System;

using NorvaTro.Gfp.Interfaces;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleMinPressureRunning : ContentPage
    {
        public SettingsToggleMinPressureRunning()
        {
            InitializeComponent();
        }

        void SetActiveFlueMinPressureRunningLow(object sender, EventArgs e)
        {
            // Each handler overwrites the value outright, so the last tap wins.
            Middleware.Interfaces.Fire.ActiveFlueMinPressureRunning.Value = 40;
        }

        void SetActiveFlueMinPressureRunningMid(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.ActiveFlueMinPressureRunning.Value = 60;
        }

        void SetActiveFlueMinPressureRunningHigh(object sender, EventArgs e)
        {
            Middleware.Interfaces.Fire.ActiveFlueMinPressureRunning.Value = 110;
        }

        /// <summary>
        /// The cast throws InvalidCastException unless the sender is a Controls.SKControl.
        /// </summary>
        void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e)
        {
            ((Controls.SKControl)sender).Paint(e.Surface.Canvas);
        }
    }
}
