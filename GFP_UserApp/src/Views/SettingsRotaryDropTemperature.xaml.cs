/*
 * Draws the open-window temperature-drop setting on a Skia canvas and lets the user change it by
 * dragging a rotary dial. Each paint reads the model's range and value and positions the dial from
 * them. While the dial is focused, each touch move writes the dial's value back to the model and
 * invalidates the canvas, so the next paint redraws from the stored value.
 */
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using SkiaSharp.Views.Forms;
using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using NorvaTro.Gfp.Design;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryDropTemperature : ContentPage
    {
        /// <summary>
        /// The three controls are kept across paints so the rotary's state and bound value persist
        /// between touch events.
        /// </summary>
        readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Thermometer.svg") { State = ControlState.Disabled };
        readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big) { HasGap = true, State = ControlState.Normal };
        readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        public SettingsRotaryDropTemperature() => InitializeComponent();

        void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            if (Controllers.Gfp.Instance != null)
            {
                var surface = e.Surface.Canvas;

                // Drawn in this order so the rotary, icon and text land on top of the background.
                new SKBackground().Paint(surface);

                //Calculate angle and paint
                var min = Shared.ToFahrenheit(Application.Gfp.Fireplace.OpenWindowTriggerTempDrop.Min).GetValueOrDefault();
                var max = Shared.ToFahrenheit(Application.Gfp.Fireplace.OpenWindowTriggerTempDrop.Max).GetValueOrDefault();
                var value = Shared.ToFahrenheit(Application.Gfp.Fireplace.OpenWindowTriggerTempDrop.Value).GetValueOrDefault();
                rotary.CalculateAngle(min, max, value); rotary.Paint(surface);
                image.Paint(surface);

                // When not in Celsius, 32 is subtracted from the converted value before it is
                // formatted with the model's precision digits.
                text.Text = Shared.ParseString(value - (Shared.IsCelsius ? 0 : 32), Application.Gfp.Fireplace.OpenWindowTriggerTempDrop.Presizion);
                text.Paint(surface);
            }
            else
                Logging.Log(this, 2, 0, $"{Component.Onbekend}", LogLevel.Error, "DE GFP-INSTANTIE IS NULL");
        }
        void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Press and move events only count when they hit the rotary, but release, exit and
            // cancel are handled anywhere, so a drag that leaves the dial still ends focus.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Exited || e.ActionType == SKTouchAction.Cancelled)
            {
                var view = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case (SKTouchAction.Entered):
                    case (SKTouchAction.Pressed):
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            view.InvalidateSurface();
                        }
                        break;
                    case (SKTouchAction.Moved):
                        if (rotary.State == ControlState.Focused)
                        {
                            if (rotary.BindingContext is double s)
                            {
                                // The bound value is converted to Celsius and rounded to the
                                // model's precision before being stored.
                                s = Math.Round(Shared.ToCelsius(s).GetValueOrDefault(), Application.Gfp.Fireplace.OpenWindowTriggerTempDrop.Presizion);
                                Application.Gfp.Fireplace.OpenWindowTriggerTempDrop.Value = s;
                                view.InvalidateSurface();
                            }
                        }
                        break;
                    case (SKTouchAction.Exited):
                    case (SKTouchAction.Released):
                    case (SKTouchAction.Cancelled):
                        if (rotary.State == ControlState.Focused)
                        {
                            rotary.UpdateColors(false, rotary.PreviousState);
                            view.InvalidateSurface();
                        } //return to previous state
                        break;
                }
            }
            // Marking every event handled keeps the canvas receiving the rest of the touch
            // sequence.
            e.Handled = true; // we handled this
        }
    }
}
