/*
 * Shows a settings page with a rotary dial for the fireplace factor and lets touch drags change
 * that value. Each repaint reads the shared factor, sets the dial angle from its Min, Max and
 * Value, and draws the background, dial, icon and formatted number. Touch handling focuses the
 * dial on press, writes the dial's value back to the factor while moving, and restores the dial's
 * earlier state on release.
 */
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryFactor : ContentPage
    {
        /// <summary>
        /// The three controls are built once and reused on every repaint. Only the rotary reacts to
        /// touch; the icon stays Disabled.
        /// </summary>
        readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg", 0) { State = ControlState.Disabled };
        readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big) { HasGap = true, State = ControlState.Normal };
        readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };
        public SettingsRotaryFactor()
        {
            InitializeComponent();
        }
        void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;
            new SKBackground().Paint(canvas);
            //ModulationValveLinearization value
            double? value = Application.Gfp.Fireplace.Factor.Value;
            rotary.CalculateAngle(Application.Gfp.Fireplace.Factor.Min, Application.Gfp.Fireplace.Factor.Max, value.GetValueOrDefault());
            rotary.Paint(canvas);
            image.Paint(canvas);
            int pres = Application.Gfp.Fireplace.Factor.Presizion;
            text.Text = Shared.ParseString(value.GetValueOrDefault(), pres);
            text.Paint(canvas);
        }
        void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Click runs first for every event. Released and Cancelled get through even when Click
            // is false, so focus can be cleared after the finger leaves the dial. Exited only gets
            // through when Click is true.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                double val;
                SKCanvasView canvasView = (SKCanvasView)sender;
                switch (e.ActionType)
                {
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        {
                            if (rotary.State == ControlState.Normal)
                            {
                                rotary.UpdateColors(false, ControlState.Focused);
                                canvasView.InvalidateSurface();
                            }
                        }
                        break;
                    case SKTouchAction.Moved:
                        {
                            if (rotary.State == ControlState.Focused)
                            {
                                // Move events that leave a non-double BindingContext are ignored.
                                object value = rotary.BindingContext;
                                if (value is double)
                                {
                                    val = (double)value;
                                    // With Presizion 1, a dial value of 2.347 is stored as 2.3, so
                                    // the stored value matches the painted text.
                                    val = Math.Round(val, Application.Gfp.Fireplace.Factor.Presizion);
                                    Application.Gfp.Fireplace.Factor.Value = val;
                                    canvasView.InvalidateSurface();
                                }
                            }
                        }
                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                        {
                            if (rotary.State == ControlState.Focused)
                            {
                                rotary.UpdateColors(false, rotary.PreviousState);
                                canvasView.InvalidateSurface();
                            }
                        }
                        break;
                }
            }
            // Marking every event handled lets the canvas keep receiving Moved and Released events
            // after a press.
            e.Handled = true;
        }
    }
}
