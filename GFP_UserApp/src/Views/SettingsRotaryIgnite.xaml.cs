/*
 * Shows the fireplace ignite volume on a Skia canvas and lets the user drag a rotary control to
 * change it. The paint handler reads min, max and current value from the shared
 * Application.Gfp.Fireplace.IgniteVolume and draws the background, rotary, info image and value
 * text. The touch handler focuses the rotary on press, writes the angle held in the rotary's
 * BindingContext back to IgniteVolume on move, and restores the earlier state on release. Each
 * change invalidates the surface, so painting runs again with the new value.
 */
using SkiaSharp.Views.Forms;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryIgnite : ContentPage
    {
        readonly Controls.SKImageButton image = new Controls.SKImageButton(Alignment.BigImage, "Info_outline.svg")
        {
            State = ControlState.Disabled
        };

        readonly Controls.SKStatusRotary rotary = new Controls.SKStatusRotary(Alignment.Big)
        {
            HasGap = true,
            State = ControlState.Normal
        };

        readonly Controls.SKLabel text = new Controls.SKLabel(Alignment.BigText)
        {
            State = ControlState.Normal,
            TextSizeOffset = 48
        };
        
        public SettingsRotaryIgnite()
        {
            InitializeComponent();
        }
        private void SKCanvasView_PaintSurface(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;

            // Background
            var background = new Controls.SKBackground();
            background.Paint(canvas);

            // Rotary
            double min = Application.Gfp.Fireplace.IgniteVolume.Min, max = Application.Gfp.Fireplace.IgniteVolume.Max;
            // A null value becomes 0, so both the rotary and the text then show 0.
            var value = Application.Gfp.Fireplace.IgniteVolume.Value.GetValueOrDefault();

            // The angle must be computed before painting so the drawn arc matches the current
            // value.
            rotary.CalculateAngle(min, max, value);
            rotary.Paint(canvas);

            // Info Image
            image.Paint(canvas);

            // Height Text
            text.Text = Shared.ParseString(value, 0);
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled get through even when the location misses the rotary, so a
            // drag that ends off the control still clears its focus.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                var canvasView = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        if (rotary.State == ControlState.Normal)
                        {
                            // Focus Control
                            rotary.UpdateColors(false, ControlState.Focused);
                            canvasView.InvalidateSurface();
                        }
                        break;

                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            if (rotary.BindingContext is double angle)
                            {
                                // For example, an angle of 37.6 is stored as 38.
                                Application.Gfp.Fireplace.IgniteVolume.Value = (int)(Math.Round(angle));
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
            // Marking every event as handled, even ignored ones, keeps Moved and Released events
            // coming for this touch.
            e.Handled = true;
        }
    }
}
