/*
 * Shows the running flue pressure setting on a rotary control and lets the user drag it to change
 * that value. Each paint draws the background, then the rotary, the info image and the number
 * label, in that order. The rotary and label get their values from the Fire interface's
 * ActiveFluePressureRunning min, max and value. Touch input puts the rotary in a Focused state on
 * press, writes the rounded double from its BindingContext back to the value while moving, and
 * restores the earlier state on release. Each change invalidates the canvas, so the paint handler
 * redraws from the updated value.
 */
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


using SkiaSharp;
using SkiaSharp.Views.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryPressureRunning : ContentPage
    {
        #region Constructor ==================================================

        public SettingsRotaryPressureRunning()
        {
            InitializeComponent();
        }

        #endregion


        #region Control ======================================================

        /// <summary>
        /// The image starts Disabled and is only painted; the touch handler never checks it.
        /// </summary>
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg") { State = ControlState.Disabled };

        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big) { HasGap = true, State = ControlState.Normal };

        private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        #endregion


        #region Draw =========================================================

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;

            var bg = new SKBackground();
            bg.Paint(canvas);

            // Min, max and value are read again on every paint, so a value written by the touch
            // handler appears on the next redraw.
            var min = Middleware.Interfaces.Fire.ActiveFluePressureRunning.Min;
            var max = Middleware.Interfaces.Fire.ActiveFluePressureRunning.Max;
            var value = Middleware.Interfaces.Fire.ActiveFluePressureRunning.Value;

            // CalculateAngle runs before Paint so the rotary is drawn for the current value, not
            // the one from the previous frame.
            rotary.CalculateAngle(min, max, value);
            rotary.Paint(canvas);

            image.Paint(canvas);

            text.Text = Shared.ParseString(value, 0);
            text.Paint(canvas);
        }

        #endregion


        #region Touch ========================================================

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled get through even when rotary.Click is false for the location,
            // so a drag that ends off the rotary still drops focus. All other actions go on only
            // while Click is true.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                var canvasView = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            canvasView.InvalidateSurface();
                        }
                        break;

                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            object o = rotary.BindingContext;
                            // The value is written only when BindingContext holds a boxed double.
                            // Math.Round followed by the uint cast turns 12.6 into 13.
                            if ((o != null) && (o is double))
                            {
                                var angle = (double)o;
                                Middleware.Interfaces.Fire.ActiveFluePressureRunning.Value = (uint)Math.Round(angle);

                                canvasView.InvalidateSurface();
                            }
                        }
                        break;

                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Released:
                        if (rotary.State == ControlState.Focused)
                        {
                            // This restores PreviousState instead of forcing Normal, so the rotary
                            // returns to whatever state it had before it was focused.
                            rotary.UpdateColors(false, rotary.PreviousState);
                            canvasView.InvalidateSurface();
                        }
                        break;
                }
            }

            // Handled is set for every event, including ones off the rotary, so the view keeps
            // receiving the rest of the touch sequence.
            e.Handled = true;
        }

        #endregion
    }
}
