namespace NorvaTro.Gfp.Hmi.Views
{
    using System;

    using SkiaSharp.Views.Forms;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Xamarin.Forms.Xaml.Diagnostics;

    /// <summary>
    ///     A slider to configure the fog balance.
    /// </summary>
    public partial class SettingsSliderBalance
    {
        /// <summary>
        ///     Initializes the settings.
        /// </summary>
        public SettingsSliderBalance()
        {
            // Both thresholds sit 5 units inside the calibration range; with Min 0 and Max 100
            // they become 5 and 95. The int cast truncates fractional bounds before the offset is
            // applied.
            FogBalance.ImproveBelow = (int)Middleware.Interfaces.Fire.TransducerCalibration.Min + 5;
            FogBalance.ImproveAbove = (int)Middleware.Interfaces.Fire.TransducerCalibration.Max - 5;

            // Both sliders start disabled and are enabled only while the device is connected and
            // calibration is enabled.
            this.InitializeComponent();
        }

        /// <summary>
        /// Repaint the background SVG icon
        /// </summary>
        /// <param name="sender">Control that is painted</param>
        /// <param name="e">Context of graphic editor</param>
        void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e) => ((Controls.SKControl)sender).Paint(e.Surface.Canvas);

        /// <summary>
        ///     Show the new view with intelligent navigation.
        /// </summary>
        /// <param name="sender">Object that triggered the call.</param>
        /// <param name="e">Click arguments.</param>
        private void ShowSettingsButtonTransducer(object sender, EventArgs e)
        {   
            Gfp.Application.ShowView<SettingsButtonTransducer>(null, null, null, null);
        }
    }
}
