/*
 * Draws a settings page on one canvas: a large rotary with a gap showing the active flue CO2 value
 * between its min and max, a disabled info icon, and the value as text. Pressing the rotary
 * focuses it. Dragging writes the rotary's value back to the middleware, rounded to its precision.
 * Release, exit or cancel restores the earlier state. Each change invalidates the surface, so the
 * next paint reads the updated value.
 */
using NorvaTro.Gfp.Interfaces;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryCO2 : ContentPage
    {
        /// <summary>
        /// The controls are fields, so focus state set during touch handling carries over between
        /// repaints.
        /// </summary>
        private readonly Controls.SKImageButton image = new Controls.SKImageButton(Controls.Alignment.BigImage, "Info_outline.svg", 0, false)
        {
            State = Controls.ControlState.Disabled
        };
        private readonly Controls.SKStatusRotary rotary = new Controls.SKStatusRotary(Controls.Alignment.Big, false)
        {
            HasGap = true,
            State = Controls.ControlState.Normal
        };
        private readonly Controls.SKLabel text = new Controls.SKLabel(Controls.Alignment.BigText)
        {
            State = Controls.ControlState.Normal,
            TextSizeOffset = 48
        };

        public SettingsRotaryCO2() { InitializeComponent(); }

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;

            new Controls.SKBackground().Paint(canvas);

            var min = Middleware.Interfaces.Fire.ActiveFlueCO2.Min;
            var max = Middleware.Interfaces.Fire.ActiveFlueCO2.Max;
            var value = Middleware.Interfaces.Fire.ActiveFlueCO2.Value;
            // The angle is recomputed from the current min, max and value on every paint, before
            // drawing.
            rotary.CalculateAngle(min, max, value);
            rotary.Paint(canvas);

            image.Paint(canvas);

            var presizion = Middleware.Interfaces.Fire.ActiveFlueCO2.Presizion;
            // Uses the same precision as the rounding applied when dragging, so the text matches
            // the stored value.
            text.Text = Shared.ParseString(value, presizion);
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled pass even when the touch lies outside the rotary, so focus is
            // dropped when the finger lifts off the control. Exited is not in this check, so it
            // only acts when the touch is inside the rotary.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                var view = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        if (rotary.State == Controls.ControlState.Normal)
                        {
                            rotary.UpdateColors(false, Controls.ControlState.Focused);
                            view.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Moved:
                        if (rotary.State == Controls.ControlState.Focused)
                        {
                            // The value is written only when the binding context holds a double;
                            // otherwise the drag leaves it unchanged.
                            if (rotary.BindingContext is double result)
                            {
                                var presizion = Middleware.Interfaces.Fire.ActiveFlueCO2.Presizion;
                                Middleware.Interfaces.Fire.ActiveFlueCO2.Value = Math.Round(result, presizion);
                                view.InvalidateSurface();
                            }
                        }
                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                        if (rotary.State == Controls.ControlState.Focused)
                        {
                            rotary.UpdateColors(false, rotary.PreviousState);
                            view.InvalidateSurface();
                        }
                        break;
                }
            }
            // Touches are always marked handled, so the view keeps receiving the later events of
            // the same gesture.
            e.Handled = true;
        }
    }
}
