/*
 * Shows and edits the fireplace's maximum pressure setting on a SkiaSharp canvas, using a rotary
 * gauge, an info icon and a value label. Every repaint reads min, max and the current value from
 * Application.Gfp.Fireplace.MaxPressure and positions the rotary from them. The touch handler
 * focuses the rotary on press. On move it rounds the rotary's BindingContext value, writes it to
 * the model and invalidates the canvas, so the next paint shows the new value. Release or cancel
 * puts the rotary back in its earlier state. The controls are fields, so their state carries over
 * between touch and paint events.
 */
using System;
using Xamarin.Forms;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryMaxPressure : ContentPage
    {
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg")
        {
            State = ControlState.Disabled
        };

        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false)
        {
            HasGap = true,
            State = ControlState.Normal
        };

        private readonly SKLabel text = new SKLabel(Alignment.BigText)
        {
            State = ControlState.Normal,
            TextSizeOffset = 48
        };

        public SettingsRotaryMaxPressure()
        {
            InitializeComponent();
        }

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;

            // background
            new SKBackground().Paint(canvas);

            // gauge
            double min = Application.Gfp.Fireplace.MaxPressure.Min;
            double max = Application.Gfp.Fireplace.MaxPressure.Max;
            // A missing value is drawn as 0 on both the gauge and the label, because
            // GetValueOrDefault returns 0 for a null double?.
            double? value = Application.Gfp.Fireplace.MaxPressure.Value;

            rotary.CalculateAngle(min, max, value.GetValueOrDefault());
            rotary.Paint(canvas);

            // image
            image.Paint(canvas);

            // text
            int p = Application.Gfp.Fireplace.MaxPressure.Presizion;
            text.Text = Shared.ParseString(value.GetValueOrDefault(), p);
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled get through even when rotary.Click is false, so lifting the
            // finger off the rotary still clears its focus.
            if(rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                // touch down
                // touch on rotary, set rotary to focused
                // touch move
                // update the position of th rotary, set rotary to focused
                // tuch up / cancelled
                // set rotary back to non focused
                SKCanvasView canvasView = (SKCanvasView)sender;
                double value;

                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        // Only a Normal rotary becomes Focused, so a rotary in any other state
                        // ignores the press.
                        if(rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            canvasView.InvalidateSurface();
                        }

                        break;
                    case SKTouchAction.Moved:
                        if(rotary.State == ControlState.Focused)
                        {
                            object obj = this.rotary.BindingContext;

                            // A move changes the setting only while the rotary's BindingContext
                            // holds a double; any other move is ignored.
                            if ((obj != null) && (obj is double))
                            {
                                // set value
                                value = (double)obj;
                                // With Presizion 1, a BindingContext of 3.46 is stored as 3.5.
                                value = Math.Round(value, Application.Gfp.Fireplace.MaxPressure.Presizion);
                                Application.Gfp.Fireplace.MaxPressure.Value = value;
                                canvasView.InvalidateSurface();
                            }

                        }
                        
                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                        if (rotary.State == ControlState.Focused)
                        {
                            // The rotary returns to its PreviousState rather than being forced to
                            // Normal.
                            rotary.UpdateColors(false, rotary.PreviousState);
                            canvasView.InvalidateSurface();
                        }

                        break;
                }
            }

            // Every event is marked handled, even ignored ones, so SkiaSharp keeps delivering the
            // Moved and Released events that follow a press.
            e.Handled = true;
        }
    }
}
