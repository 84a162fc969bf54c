/*
 * Shows the rotary flush-time setting on a SkiaSharp canvas and lets the user change it by
 * dragging the rotary. The paint handler rebuilds the whole view from the current FlushTimeSetting
 * on every invalidation, and the touch handler moves the rotary between Normal and Focused. While
 * the rotary is focused, it writes a new value to that setting. Each change ends with
 * InvalidateSurface, so the paint handler redraws from the new state.
 */
using SkiaSharp.Views.Forms;
using SkiaSharp;
using System;
using static System.Math;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views {
    /// <summary>
    /// The settings page
    /// </summary>
    /// <seealso cref="Xamarin.Forms.ContentPage" />
    public partial class SettingsRotaryFlush : ContentPage {
        /// <summary>
        /// Only painted; the touch handler never looks at this image.
        /// </summary>
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg") { State = ControlState.Disabled };
        /// <summary>
        /// The touch handler moves this rotary from Normal to Focused on press and back to its
        /// PreviousState on release.
        /// </summary>
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big) { HasGap = true, State = ControlState.Normal };
        private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };
        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsRotaryFlush"/> class.
        /// </summary>
        public SettingsRotaryFlush() {
            this.InitializeComponent();
        }


        /// <summary>
        /// GetValueOrDefault yields 0 when no value is set, so the rotary angle and the label both
        /// show 0. The background is painted first because each later paint draws over what is
        /// already there.
        /// </summary>
        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e) {
            //get canvas
            SKCanvas canvas = e.Surface.Canvas;
            //clear canvas
            new SKBackground().Paint(canvas);
            //update rotary values
            this.rotary.CalculateAngle(Application.Gfp.Fireplace.FlushTimeSetting.Min, Application.Gfp.Fireplace.FlushTimeSetting.Max, Application.Gfp.Fireplace.FlushTimeSetting.Value.GetValueOrDefault());
            //update rotary image
            this.rotary.Paint(canvas);
            //update button image
            this.image.Paint(canvas);
            //update text
            this.text.Text = Shared.ParseString(Application.Gfp.Fireplace.FlushTimeSetting.Value.GetValueOrDefault(), 0);
            //update text
            this.text.Paint(canvas);
        }

        /// <summary>
        /// Released and Cancelled pass even outside the rotary, so lifting a finger elsewhere still
        /// unfocuses it. Exited outside the rotary is ignored.
        /// </summary>
        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e) {
            //check if touch is in to rotary control area
            if (this.rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled) {
                SKCanvasView canvasView = (SKCanvasView)sender;

                switch (e.ActionType) {
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        //when scroll is pressed change bar color
                        if (this.rotary.State == ControlState.Normal) {
                            this.rotary.UpdateColors(false, ControlState.Focused);
                            canvasView.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Moved:
                        if (this.rotary.State == ControlState.Focused) {
                            // The double in the rotary's BindingContext becomes the setting. Round
                            // uses banker's rounding, so 12.6 becomes 13 and 12.5 becomes 12.
                            if (this.rotary.BindingContext is double angle) {
                                Application.Gfp.Fireplace.FlushTimeSetting.Value = (uint)Round(angle);
                                canvasView.InvalidateSurface();
                            }
                        }
                        break;
                    case SKTouchAction.Released: //when scroll is released
                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                        if (this.rotary.State == ControlState.Focused) {
                            this.rotary.UpdateColors(false, this.rotary.PreviousState);
                            canvasView.InvalidateSurface();
                        }
                        break;
                }
            }

            // Marking every event handled lets SkiaSharp keep sending the Moved and Released
            // events that follow a press.
            e.Handled = true;
        }
    }
}
