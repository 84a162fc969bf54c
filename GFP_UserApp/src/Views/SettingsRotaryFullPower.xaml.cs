/*
 * Draws a settings page that shows the full-power thermostat hours as a rotary dial, an info icon
 * and a number, and lets the user drag the dial to change that value. The paint handler places the
 * dial from the Min, Max and Value of the shared ThermostatHoursFullPower setting. The touch
 * handler writes the rounded dial value back into that setting and invalidates the surface, so the
 * next paint redraws from the new value.
 */
namespace NorvaTro.Gfp.Hmi.Views
{
    using Controls;

    using SkiaSharp;
    using SkiaSharp.Views.Forms;

    using Xamarin.Forms;
    using Application = NorvaTro.Gfp.Application;

    public partial class SettingsRotaryFullPower
    {
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg") { State = ControlState.Disabled };
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false) { HasGap = true, State = ControlState.Normal };
        private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        public SettingsRotaryFullPower()
        {
            this.InitializeComponent();
        }

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;
            new SKBackground().Paint(canvas);

            // A null Value is treated as 0 both for the dial angle and for the label text.
            this.rotary.CalculateAngle(
                Application.Gfp.FenveDex.ThermostatHoursFullPower.Min,
                Application.Gfp.FenveDex.ThermostatHoursFullPower.Max,
                Application.Gfp.FenveDex.ThermostatHoursFullPower.Value.GetValueOrDefault());

            this.rotary.Paint(canvas);
            this.image.Paint(canvas);

            this.text.Text = $"{Application.Gfp.FenveDex.ThermostatHoursFullPower.Value.GetValueOrDefault()}";
            this.text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Only touches that hit the dial get through, except Released and Cancelled, which
            // always do. This lets a drag that ends off the dial still leave the Focused state.
            if (this.rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                var canvasView = (SKCanvasView)sender;
                switch (e.ActionType)
                {
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        if (this.rotary.State == ControlState.Normal)
                        {
                            this.rotary.UpdateColors(false, ControlState.Focused);
                            canvasView.InvalidateSurface();
                        }

                        break;
                    case SKTouchAction.Moved:
                        if (this.rotary.State == ControlState.Focused
                            && this.rotary.BindingContext is double angle)
                        {
                            // The dial's BindingContext holds its current value as a double.
                            // Math.Round rounds halves to even, so 7.6 becomes 8 and 6.5 becomes
                            // 6.
                            Application.Gfp.FenveDex.ThermostatHoursFullPower.Value = (int)System.Math.Round(angle);
                            canvasView.InvalidateSurface();
                        }

                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                        if (this.rotary.State == ControlState.Focused)
                        {
                            // Returns the dial to the state it had before focus instead of forcing
                            // Normal.
                            this.rotary.UpdateColors(false, this.rotary.PreviousState);
                            canvasView.InvalidateSurface();
                        }

                        break;
                }
            }

            // Every touch is marked handled, even ignored ones, so the view keeps receiving the
            // rest of the gesture.
            e.Handled = true;
        }
    }
}
