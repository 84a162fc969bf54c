/*
 * Settings page that sets the fire interface's IsStrip3Used value to false or true from two event
 * handlers, and hands canvas painting to the control raising the paint event.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Hmi.Controls;
using SkiaSharp.Views.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsToggleStrip3 : ContentPage
    {
        public SettingsToggleStrip3()
        {
            InitializeComponent();
        }

        private void SetFireIsStrip3UsedFalse(object sender, EventArgs e) { Middleware.Interfaces.Fire.IsStrip3Used.Value = false; }

        private void SetFireIsStrip3UsedTrue(object sender, EventArgs e) { Middleware.Interfaces.Fire.IsStrip3Used.Value = true; }

        /// <summary>
        /// The sender must be an SKControl, or the cast throws InvalidCastException.
        /// </summary>
        private void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e) { ((SKControl)sender).Paint(e.Surface.Canvas); }
    }
}
