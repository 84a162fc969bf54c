/*
 * Shows the fire fan speed as a rotary gauge on a Skia canvas and lets the user drag the rotary to
 * change it. PaintRotary reads the middleware fan speed, places the rotary between its Min and
 * Max, and draws the background, rotary, icon and numeric label. TouchRotary focuses the rotary on
 * press, writes the rotary's value back to the middleware while dragging, and restores the earlier
 * state on release. Each change invalidates the surface, so the next paint reads the updated
 * value.
 */
using System;
using SkiaSharp.Views.Forms;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using Xamarin.Forms;
using ContentPage = Xamarin.Forms.ContentPage;
using SKCanvasView = SkiaSharp.Views.Forms.SKCanvasView;
using SKPaintSurfaceEventArgs = SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs;
using SKTouchAction = SkiaSharp.Views.Forms.SKTouchAction;
using SKTouchEventArgs = SkiaSharp.Views.Forms.SKTouchEventArgs;
using Span = Xamarin.Forms.Span;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryFanSpeed : ContentPage
    {
        private readonly SKBackground background = new SKBackground();
        /// <summary>
        /// The icon starts disabled, and nothing here changes its state.
        /// </summary>
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "IconWeatherFog.svg")
            {State = ControlState.Disabled};
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big) {HasGap = true, State = ControlState.Normal};
        private readonly SKLabel text = new SKLabel(Alignment.BigText) {State = ControlState.Normal, TextSizeOffset = 48};

        public SettingsRotaryFanSpeed()
        {
            InitializeComponent();
        }

        private void PaintRotary(object sender, SKPaintSurfaceEventArgs e)
        {
            // Wipes the previous frame, because every layer is repainted from scratch on each
            // invalidation.
            e.Surface.Canvas.Clear();
            background.Paint(e.Surface.Canvas);

            // The cast truncates, and the same integer feeds both the angle and the label, so the
            // two always agree.
            int fanSpeed = (int) Middleware.Interfaces.Fire.FanSpeed.Value;
            rotary.CalculateAngle(Middleware.Interfaces.Fire.FanSpeed.Min, Middleware.Interfaces.Fire.FanSpeed.Max, fanSpeed);
            rotary.Paint(e.Surface.Canvas);
            image.Paint(e.Surface.Canvas);
            text.Text = Shared.ParseString(fanSpeed, 0);
            text.Paint(e.Surface.Canvas);
        }

        private void TouchRotary(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled get through even when Click is false, so a drag that ends off
            // the rotary still leaves the focused state.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView skView = (SKCanvasView) sender;
                switch (e.ActionType)
                {
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        // Only a Normal rotary becomes Focused; presses in other states are
                        // ignored.
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            skView.InvalidateSurface();
                        }

                        break;

                    case SKTouchAction.Moved:
                        // Moves count only after a press has focused the rotary, and only when
                        // BindingContext holds a double.
                        if (rotary.State == ControlState.Focused && rotary.BindingContext is double m)
                        {
                            // Math.Round rounds to even on halves, so 36.5 becomes 36 and 37.5
                            // becomes 38.
                            Middleware.Interfaces.Fire.FanSpeed.Value = (uint) Math.Round(m);
                            skView.InvalidateSurface();
                        }

                        break;

                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Released:
                        if (rotary.State == ControlState.Focused)
                        {
                            rotary.UpdateColors(false, rotary.PreviousState);
                            skView.InvalidateSurface();
                        }

                        break;
                }
            }

            // Marks every touch as handled, including ones off the rotary, so SkiaSharp keeps
            // delivering the later events of the gesture.
            e.Handled = true;
        }
    }
}
