using System;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleStrip4 : ContentPage
    {
        /// <summary>
        /// Builds the XAML tree and wires the Clicked and PaintSurface handlers; IsInverted must
        /// resolve from application resources.
        /// </summary>
        public SettingsToggleStrip4()
        {
            // Required
            InitializeComponent();
        }

        /// EventHandlers
        /// <summary>
        /// Called when the strip 4 'off'-button is clicked
        /// </summary>
        /// <param name="sender">The object that called this method</param>
        /// <param name="e">The more specific type of event this method should be tied to</param>
        void SetFireIsStrip4UsedFalse(object sender, EventArgs e)
        {
            // Both buttons bind IsToggled to this value, the 'off'-button through IsInverted, so
            // writing it decides which of the two shows as toggled.
            Middleware.Interfaces.Fire.IsStrip4Used.Value = false;
        }

        /// <summary>
        /// Called when the strip 4 'on'-button is clicked
        /// </summary>
        /// <param name="sender">The object that called this method</param>
        /// <param name="e">The more specific type of event this method should be tied to</param>
        void SetFireIsStrip4UsedTrue(object sender, EventArgs e)
        {
            // The XAML enables both buttons only while Gfp.Instance.IsConnected is true.
            Middleware.Interfaces.Fire.IsStrip4Used.Value = true;
        }

        /// <summary>
        /// Called when the surface of an SKControl has to be built and filled
        /// </summary>
        /// <param name="sender">The object that called this method</param>
        /// <param name="e">The more specific type of event this method should be tied to</param>
        void PaintBackgroundIcon(System.Object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            // Cast the object into SKControl so it can be drawn with the provided canvas
            ((Controls.SKControl)sender).Paint(e.Surface.Canvas);
        }
    }
}
