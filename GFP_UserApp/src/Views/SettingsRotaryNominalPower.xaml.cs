/*
 * Shows the fireplace's nominal power on a rotary control and lets the user change it. Each
 * repaint draws the background, sets the rotary's angle from the current value within the Min–Max
 * range, then draws the icon and the value formatted to the configured precision. On touch, a
 * press moves the rotary into Focused. While it stays Focused, dragging writes the rotary's double
 * value back to NominalPower, and a release restores the rotary's previous state. After each
 * change the canvas is invalidated, so the paint handler redraws from the updated value.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using System.Linq;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryNominalPower : ContentPage
    {
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Vermogen.svg", 0, false) { State = ControlState.Disabled };
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false) { HasGap = true, State = ControlState.Normal };

        private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        public SettingsRotaryNominalPower()
        {
            InitializeComponent();
        }

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var surface = e.Surface;
            var canvas = surface.Canvas;

            var background = new SKBackground();
            background.Paint(canvas);

            // A null value is treated as 0 for both the rotary angle and the label text.
            var value = Application.Gfp.Fireplace.NominalPower.Value;
            rotary.CalculateAngle(Application.Gfp.Fireplace.NominalPower.Min, Application.Gfp.Fireplace.NominalPower.Max, value ?? 0);
            rotary.Paint(canvas);

            image.Paint(canvas);

            var precisie = Application.Gfp.Fireplace.NominalPower.Presizion;
            text.Text = Shared.ParseString(value ?? 0, precisie);
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled pass even when the touch is outside the rotary, so lifting a
            // finger off the control still ends focus. Other actions, including Exited, only count
            // when they hit the rotary.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                var canvas = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            canvas.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            // Only a double held in BindingContext is written back. It is rounded
                            // with the same precision the paint handler passes to the label
                            // formatter.
                            if (rotary.BindingContext is double value)
                            {
                                value = Math.Round(value, Application.Gfp.Fireplace.NominalPower.Presizion);
                                Application.Gfp.Fireplace.NominalPower.Value = value;
                                canvas.InvalidateSurface();
                            }
                        }
                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                        if (rotary.State == ControlState.Focused)
                        {
                            rotary.UpdateColors(false, rotary.PreviousState);
                            canvas.InvalidateSurface();
                        }
                        break;
                }
            }

            // Marking every event as handled, even ignored ones, keeps SkiaSharp sending the rest
            // of the gesture, such as Moved and Released, to this handler.
            e.Handled = true;
        }
    }
}
