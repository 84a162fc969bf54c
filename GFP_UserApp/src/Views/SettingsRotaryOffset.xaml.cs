/*
 * Draws a settings page with the fireplace offset on a rotary dial and its value as text, and lets
 * the user drag the dial to change it. The paint handler maps the offset between its Min and Max
 * to a dial angle, then paints the background, dial, icon and value in order, so later layers sit
 * on top. The touch handler focuses the dial on press, writes the dial's value to the offset while
 * dragging, and unfocuses it on release. Each change invalidates the canvas so the paint handler
 * redraws from the new offset.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using SkiaSharp;
using SkiaSharp.Views.Forms;

using NorvaTro.Gfp;

using System.Linq;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryOffset : ContentPage
    {
        // images
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg", 0, false) { State=ControlState.Disabled};
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false) {           
            HasGap = true,
            State = ControlState.Normal
        };

        // labels
        private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset=48 };

        public SettingsRotaryOffset()
        {
            InitializeComponent();
        }
       
        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;

            var b = new SKBackground();
            b.Paint(canvas);

            // A missing offset value is drawn as 0.
            uint offset = Application.Gfp.Fireplace.Offset.Value.GetValueOrDefault();
            rotary.CalculateAngle(Application.Gfp.Fireplace.Offset.Min, Application.Gfp.Fireplace.Offset.Max, offset);
           
            rotary.Paint(canvas);

            // main image
            image.Paint(canvas);

            // main value
            text.Text = Shared.ParseString((double)offset, 0);
            text.Paint(canvas);
            
        }

        void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Touches off the dial are ignored, except Released and Cancelled, which always pass
            // so focus can still end.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView c = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        {
                            // Only a dial in Normal state takes focus on press.
                            if (rotary.State == ControlState.Normal)
                            {
                                rotary.UpdateColors(false,ControlState.Focused);
                                c.InvalidateSurface();
                            }
                        }
                        break;

                    case SKTouchAction.Moved:
                        {
                            // Drags change the offset only after a press has focused the dial.
                            if (rotary.State == ControlState.Focused)
                            {
                                object o = rotary.BindingContext;
                                if (o is double)
                                {
                                    double value = (double)o;
                                    // Rounding comes before the cast, so a dial value of 12.6
                                    // stores 13.
                                    Application.Gfp.Fireplace.Offset.Value = (uint)Math.Round(value);
                                    c.InvalidateSurface();
                                }
                            }

                        }
                        break;

                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                        {
                            if (rotary.State == ControlState.Focused)
                            {
                                // Ending a drag restores the state the dial had before it was
                                // focused.
                                rotary.UpdateColors(false, rotary.PreviousState);
                                c.InvalidateSurface();
                            }
                        }
                        break;

                    default:
                        {
                        }
                        break;
                }
            }
            // Every touch is marked handled, which keeps the canvas receiving the later events of
            // the same gesture.
            e.Handled = true;
        }
    }
}
