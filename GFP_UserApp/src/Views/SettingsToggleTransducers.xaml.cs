/*
 * Settings page whose two button handlers write false or true into the shared middleware flag
 * Fire.IsTransducersMax, while its SkiaSharp surfaces draw through one paint handler.
 */
using System;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using SK = Syncfusion.SfChart.XForms.ChartSeriesBase;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsToggleTransducers : ContentPage
    {
        //Constructor
        public SettingsToggleTransducers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any view wired to this handler must be an SKControl, because the cast throws for other
        /// senders.
        /// </summary>
        private void PaintBackgroundIcon(object sender, SKPaintSurfaceEventArgs e)
        {
            ((SKControl) sender).Paint(e.Surface.Canvas);
        }
        private void SetFireTransducersMin(object sender, EventArgs e)
        {

            // False selects the minimum transducer setting.
            Middleware.Interfaces.Fire.IsTransducersMax.Value = false;

        }

        private void SetFireTransducersMax(object sender, EventArgs e)
        {
            // True selects the maximum transducer setting.
            Middleware.Interfaces.Fire.IsTransducersMax.Value = true;

        }
    }
}
