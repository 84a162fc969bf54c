/*
 * Draws the fireplace's max pressure offset on a Skia canvas as a rotary, an info image and a text
 * label, and lets the user drag the rotary to change it. Each paint reads Min, Max and Value from
 * Application.Gfp.Fireplace.MaxPressureOffset again, so the drawing follows the current value.
 * Touch moves the rotary from Normal to Focused and then back to its previous state. While it is
 * focused, a rounded value from the rotary's BindingContext is written to MaxPressureOffset and
 * the canvas is invalidated so the next paint shows it.
 */
using System;

using SkiaSharp;

using SkiaSharp.Views.Forms;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    /// <summary>
    /// Page for display rotary control to set max pressure offset.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryMaxPressureOffset : ContentPage
    {
        #region Fields

        // Controls
        readonly SKImageButton image = new SKImageButton(Controls.Alignment.BigImage, "Info_outline.svg", gap: 0, shadow: false) { State = ControlState.Disabled };
        /// <summary>
        /// Starts Normal because a press only focuses the rotary from that state.
        /// </summary>
        readonly SKStatusRotary rotary = new SKStatusRotary(Controls.Alignment.Big, shadow: false) { HasGap = true, State = ControlState.Normal };
        readonly SKLabel text = new SKLabel(Controls.Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        #endregion // Fields

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsRotaryMaxPressureOffset"/> class.
        /// </summary>
        public SettingsRotaryMaxPressureOffset()
        {
            InitializeComponent();
        }

        #region Events

        /// <summary>
        /// Event occurs when the UI canvas is painted.
        /// </summary>
        /// <param name="sender">Canvas.</param>
        /// <param name="e">Canvas event data.</param>
        void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;
            SKBackground background = new SKBackground();

            // Paint background
            background.Paint(canvas);

            // Paint slider
            rotary.CalculateAngle(Application.Gfp.Fireplace.MaxPressureOffset.Min, Application.Gfp.Fireplace.MaxPressureOffset.Max, Application.Gfp.Fireplace.MaxPressureOffset.Value.GetValueOrDefault());
            // A null Value is drawn as 0 by GetValueOrDefault.
            rotary.Paint(canvas);

            // Paint image
            image.Paint(canvas);

            // Paint text
            int precision = Application.Gfp.Fireplace.MaxPressureOffset.Presizion;
            // A null Value is shown as 0, formatted with the offset's own precision.
            text.Text = Shared.ParseString(Application.Gfp.Fireplace.MaxPressureOffset.Value.GetValueOrDefault(), precision);
            text.Paint(canvas);
        }

        /// <summary>
        /// Event occurs when the UI canvas is touched.
        /// </summary>
        /// <param name="sender">Canvas.</param>
        /// <param name="e">Canvas event data.</param>
        void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Pressed, Entered and Moved count only when they hit the rotary. Released and
            // Cancelled always pass, so lifting a finger outside the rotary still ends focus.
            // Exited passes only on a hit.
            if (rotary.Click(e.Location) == true || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView cv = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                    {
                        // Start moving
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            cv.InvalidateSurface();
                        }

                        break;
                    }
                    case SKTouchAction.Moved:
                    {
                        // Moving
                        if (rotary.State == ControlState.Focused)
                        {
                            // Nothing is written unless BindingContext holds a double.
                            if (rotary.BindingContext is double n)
                            {
                                double stepsPerUnit = 20;
                                // Rounds to steps of 1/20, so 1.237 becomes 24.74, rounds to 25,
                                // and ends as 1.25.
                                n = (int)Math.Round(n * stepsPerUnit) / stepsPerUnit;
                                Application.Gfp.Fireplace.MaxPressureOffset.Value = n;
                                cv.InvalidateSurface();
                            }

                        }

                        break;
                    }
                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                    {
                        // Lost focus
                        if (rotary.State == ControlState.Focused)
                        {
                            // Goes back to PreviousState rather than forcing Normal.
                            rotary.UpdateColors(false, rotary.PreviousState);
                            cv.InvalidateSurface();
                        }

                        break;
                    }
                }
            }

            // Marks every touch as handled, even a miss, so SkiaSharp keeps sending the later
            // Moved and Released events of the gesture.
            e.Handled = true;
        }

        #endregion // Events
    }
}
