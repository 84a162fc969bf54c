/*
 * Draws a settings page where a rotary control sets the fireplace's open-window trigger drop time
 * and a label shows that value. Each repaint reads the value from Application.Gfp.Fireplace, sets
 * the rotary's angle from the value's Min/Max range, and draws background, rotary, image and label
 * in that order. Touch input focuses the rotary on press, writes the rotary's value back to the
 * same property while dragging, and restores the earlier colors on release. Each change
 * invalidates the canvas, so the next paint shows it.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Design;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class SettingsRotaryDropTime : ContentPage
    {
        #region PRIVATE: CONTROLS

        readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Wachttijd_Auto_Uit.svg")
        {
            State = ControlState.Disabled
        };

        readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big)
        {
            HasGap = true,
            State = ControlState.Normal,
        };

        readonly SKLabel text = new SKLabel(Alignment.BigText)
        {
            State = ControlState.Normal,
            TextSizeOffset = 48d
        };

        #endregion PRIVATE: CONTROLS

        #region CONSTRUCTOR

        public SettingsRotaryDropTime()
        {
            InitializeComponent();
        }

        #endregion CONSTRUCTOR

        #region PRIVATE: HANDLING METHODS

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            // Without an instance the paint stops before the background, so nothing is drawn for
            // this frame.
            if (Controllers.Gfp.Instance == null) // Gfp instantie? 
            {
                Logging.Log(this, Project.ID, (uint)Component.Onbekend, $"{Component.Onbekend}",
                    LogLevel.Critical, "DE GFP-INSTANTIE IS NULL");
                return;
            }

            SKCanvas canvas = e.Surface.Canvas;

            // Painted first so that the rotary, image and label drawn afterwards sit on top of it.
            var background = new SKBackground();
            background.Paint(canvas);

            // A null value counts as 0 here and in the label, so the angle is then computed as if
            // the value were 0.
            rotary.CalculateAngle(Application.Gfp.Fireplace.OpenWindowTriggerDropTime.Min,
                Application.Gfp.Fireplace.OpenWindowTriggerDropTime.Max, Application.Gfp.Fireplace.OpenWindowTriggerDropTime.Value.GetValueOrDefault());
            rotary.Paint(canvas);
            image.Paint(canvas);

            text.Text = Shared.ParseString(Application.Gfp.Fireplace.OpenWindowTriggerDropTime.Value.GetValueOrDefault(), 0);
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Press and move events count only inside the rotary, but release or cancel count
            // anywhere, so a drag that ends off the control still leaves the focused state.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView canvasView = sender as SKCanvasView;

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
                            // Only a drag that began with a press on the rotary, which set
                            // Focused, changes the value.
                            if (rotary.State == ControlState.Focused)
                            {
                                if (rotary.BindingContext is double && rotary.BindingContext is double value)
                                {
                                    // The rotary value is rounded to the nearest whole number
                                    // before storing, e.g. 12.6 becomes 13.
                                    Application.Gfp.Fireplace.OpenWindowTriggerDropTime.Value = (int)Math.Round(value);
                                    canvasView.InvalidateSurface();
                                }
                            }
                        }
                        break;

                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Released:
                        {
                            if (rotary.State == ControlState.Focused)
                            {
                                // Returns to the state the rotary had before the press took focus.
                                rotary.UpdateColors(false, rotary.PreviousState);
                                canvasView.InvalidateSurface();
                            }
                        }
                        break;

                    default:
                        break;
                }
            }

            // Marking every event handled keeps SkiaSharp sending this view the later events of
            // the same touch, such as Moved and Released.
            e.Handled = true;
        }

        #endregion PRIVATE: HANDLING METHODS
    }
}
