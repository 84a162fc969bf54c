/*
 * A settings page that draws a rotary dial, an info icon and a number onto one Skia canvas, all
 * showing FirechagnedMaxTime of the shared fireplace model. Each paint reads the value from the
 * model. Touch handling writes the rounded rotary value back to the model and invalidates the
 * surface, so the next paint shows it. A press on the dial moves it from Normal to Focused, only a
 * Focused dial accepts moves, and release restores its previous state.
 */
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryRun : ContentPage
    {
        /// <summary>
        /// Created disabled and never changed here, so the icon is only drawn.
        /// </summary>
        readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg")
        {
            State = ControlState.Disabled
        };

        readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false)
        {
            HasGap = true,
            State = ControlState.Normal
        };

        readonly SKLabel text = new SKLabel(Alignment.BigText)
        {
            State = ControlState.Normal,
            TextSizeOffset = 48
        };

        #region Page
        public SettingsRotaryRun()
        {
            InitializeComponent();
        }
        #endregion

        #region UserControl
        void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;

            SKBackground background = new SKBackground();
            background.Paint(canvas);

            // The angle is rebuilt from the model on every paint, and a null Value is drawn as 0.
            rotary.CalculateAngle(Application.Gfp.Fireplace.FirechagnedMaxTime.Min, Application.Gfp.Fireplace.FirechagnedMaxTime.Max, Application.Gfp.Fireplace.FirechagnedMaxTime.Value.GetValueOrDefault());

            rotary.Paint(canvas);

            image.Paint(canvas);

            // The label uses the same defaulting, so a null value shows as 0.
            int temp = Application.Gfp.Fireplace.FirechagnedMaxTime.Value.GetValueOrDefault();
            text.Text = Shared.ParseString(temp);
            text.Paint(canvas);
        }

        void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled pass even outside the dial, so a dial focused by a press is
            // unfocused when the finger lifts off it.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView view = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Entered:
                    case SKTouchAction.Pressed:
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            view.InvalidateSurface();
                        }
                        break;

                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            if(rotary.BindingContext is double val)
                            {
                                // The double is rounded before storing, e.g. 12.6 becomes 13, and
                                // the repaint draws from the stored value.
                                Application.Gfp.Fireplace.FirechagnedMaxTime.Value = (int)Math.Round(val);
                                view.InvalidateSurface();
                            }
                        }
                        break;

                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Released:
                        if (rotary.State == ControlState.Focused)
                        {
                            rotary.UpdateColors(false, rotary.PreviousState);
                            view.InvalidateSurface();
                        }
                        break;

                    default:
                        break;
                }
            }

            // Every touch is marked handled, which keeps the canvas receiving the later Moved and
            // Released events of the same gesture.
            e.Handled = true;
        }
        #endregion
    }
}
