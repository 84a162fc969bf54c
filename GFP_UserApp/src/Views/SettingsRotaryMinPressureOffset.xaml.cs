/*
 * Settings page that draws the fireplace's minimum pressure offset on a Skia canvas as a rotary
 * dial, an info icon and a numeric label, and lets touch on the dial change that value. The paint
 * handler reads Min, Max, Value and Presizion from the shared fireplace model on every repaint.
 * The touch handler focuses the dial on press, writes the dial's value back to the model while it
 * moves, and restores the dial's previous state on release. Each change calls InvalidateSurface,
 * so the next paint shows it.
 */
using SkiaSharp.Views.Forms;
using System;
using NorvaTro.Gfp;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryMinPressureOffset : ContentPage
    {
        private readonly SKImageButton   image = new SKImageButton(Alignment.BigImage, "Info_outline.svg", 0, false) { State = ControlState.Disabled };
        /// <summary>
        /// The dial starts Normal; the touch handler only lets it take drag input after a press has
        /// switched it to Focused.
        /// </summary>
        private readonly SKStatusRotary  rotary = new SKStatusRotary(Alignment.Big, false) { State = ControlState.Normal, HasGap = true };
        private readonly SKLabel         text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        public SettingsRotaryMinPressureOffset()
        {
            InitializeComponent();
        }

        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            var canvas = e.Surface.Canvas;

            // Backround
            new SKBackground().Paint(canvas);

            // Rotary
            rotary.CalculateAngle(Application.Gfp.Fireplace.MinPressureOffset.Min, Application.Gfp.Fireplace.MinPressureOffset.Max, Application.Gfp.Fireplace.MinPressureOffset.Value ?? 0);
            rotary.Paint(canvas);

            // Image
            image.Paint(canvas);

            // Text
            int presizion = Application.Gfp.Fireplace.MinPressureOffset.Presizion;
            text.Text = Shared.ParseString(Application.Gfp.Fireplace.MinPressureOffset.Value??0, presizion);
            text.Paint(canvas);
        }

        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Release and Cancel are handled even outside the dial, so a drag that ends off the
            // dial still drops focus.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView view = (SKCanvasView)sender;

                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        if (rotary.State == ControlState.Normal)
                        {
                            // Update
                            rotary.UpdateColors(false, ControlState.Focused);
                            view.InvalidateSurface();
                        }
                        break;

                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            // Only a double in the dial's BindingContext is written back to the
                            // model.
                            if(rotary.BindingContext is double angle)
                            {
                                // Adjust to angle to correct ammount of decimal point
                                double divider = 20; // 0.05
                                // Rounds to the nearest 0.05, for example 1.237 × 20 = 24.74,
                                // which rounds to 25, and 25 / 20 = 1.25.
                                angle = Math.Round(angle * divider) / divider;

                                // Move
                                Application.Gfp.Fireplace.MinPressureOffset.Value = angle;
                                view.InvalidateSurface();
                            }
                        }
                        break;

                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                        if (rotary.State == ControlState.Focused)
                        {
                            // Returns to the dial's previous state, which is Normal after a press
                            // from Normal.
                            rotary.UpdateColors(false, rotary.PreviousState);
                            view.InvalidateSurface();
                        }
                        break;
                }
            }

            // Every touch is marked handled, including ones that miss the dial, so the view goes
            // on delivering the later Moved and Released events of the same touch.
            e.Handled = true;
        }
    }
}
