/*
 * Draws the fireplace's heating switch-off time as a background, a rotary gauge, a fixed image and
 * a number, reading the shared application model on each paint. Touching the rotary moves it from
 * normal to focused. Drags while it is focused write the rounded value back into the model.
 * Release or cancel returns it to its previous state. Each state or value change invalidates the
 * canvas so the paint handler redraws from the model.
 */
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryHeatingSwitchOffTime : ContentPage
    {
        /// <summary>
        /// The image is created disabled and its state is never changed here, so it is only drawn.
        /// </summary>
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Wachttijd_Auto_Uit.svg", 0) { State = ControlState.Disabled };
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big) { HasGap = true, State = ControlState.Normal };
        private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        public SettingsRotaryHeatingSwitchOffTime()
        {
            InitializeComponent();
        }

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var surface = e.Surface;
            var canvas = surface.Canvas;

            // Paint background
            SKBackground background = new SKBackground();
            background.Paint(canvas);

            // Paint rotary
            rotary.CalculateAngle(Application.Gfp.Fireplace.HeatingSwitchOffTime.Min, Application.Gfp.Fireplace.HeatingSwitchOffTime.Max, Application.Gfp.Fireplace.HeatingSwitchOffTime.Value);
            rotary.Paint(canvas);

            // Paint image
            image.Paint(canvas);

            // Paint text
            text.Text = $"{ Application.Gfp.Fireplace.HeatingSwitchOffTime.Value}";
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled get through even when the point is off the rotary, so lifting
            // a finger outside it still drops focus.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                var sKCanvasView = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused); // From normal to focused
                            sKCanvasView.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused && rotary.BindingContext is double)
                        {
                            double value = (double)rotary.BindingContext;
                            // The value is rounded to the nearest whole number before the uint
                            // cast, so 7.6 becomes 8.
                            Application.Gfp.Fireplace.HeatingSwitchOffTime.Value = (uint)Math.Round(value);
                            sKCanvasView.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                        if (rotary.State == ControlState.Focused)
                        {
                            rotary.UpdateColors(false, rotary.PreviousState); // From focused to normal
                            sKCanvasView.InvalidateSurface();
                        }
                        break;
                }
            }

            // Marking every event handled lets the view keep receiving the later move and release
            // events of the gesture.
            e.Handled = true;
        }
    }
}
