/*
 * Shows the fireplace minimum-pressure setting as a rotary dial drawn on a Skia canvas and lets
 * the user change it by dragging. The paint handler reads min, max, value and precision from
 * Application.Gfp.Fireplace.MinPressure and draws the dial, icon and numeric text. The touch
 * handler focuses the dial on press, writes the rounded dial value back to that same setting while
 * moving, and restores the dial's previous state on release. Each touch step invalidates the
 * canvas, so the new value shows on the next paint.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryMinPressure : ContentPage
    {
        readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg", 0, false) { State = ControlState.Disabled };
        readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false) { HasGap = true, State = ControlState.Normal };
        readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        public SettingsRotaryMinPressure()
        {
            InitializeComponent();
        }

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;
            new SKBackground().Paint(canvas);

            var min = Application.Gfp.Fireplace.MinPressure.Min;
            // A missing value is drawn as 0.
            double max = Application.Gfp.Fireplace.MinPressure.Max, val = Application.Gfp.Fireplace.MinPressure.Value.GetValueOrDefault();
            rotary.CalculateAngle(min, max, val);
            rotary.Paint(canvas);
            image.Paint(canvas);
            // Presizion is the number of decimal digits, used both for the label text and for
            // rounding in the touch handler.
            int s = Application.Gfp.Fireplace.MinPressure.Presizion;
            text.Text = Shared.ParseString(val, s);
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled get through even off the dial, so a drag that ends elsewhere
            // still leaves the focused state.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView canvasView = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            canvasView.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            var rotVal = rotary.BindingContext;
                            if (rotVal is double rot)
                            {
                                // With Presizion 1, a dial value of 2.347 is stored as 2.3.
                                rot = Math.Round(rot, Application.Gfp.Fireplace.MinPressure.Presizion);

                                Application.Gfp.Fireplace.MinPressure.Value = rot;

                                canvasView.InvalidateSurface();
                            }
                        }
                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                        if (rotary.State == ControlState.Focused)
                        {
                            rotary.UpdateColors(false, rotary.PreviousState);
                            canvasView.InvalidateSurface();
                        }
                        break;
                }
            }
            // Always marking the event handled keeps SkiaSharp sending the Moved and Released
            // events after a press.
            e.Handled = true;
        }
    }
}
