/*
 * Shows and edits the fireplace end volume through one rotary control drawn on a Skia canvas. Each
 * paint draws the background, sets the rotary angle from the end volume's Min, Max and Value, then
 * draws the rotary, an info image and the value as text. Touch input on the rotary writes its
 * value back into the end volume and invalidates the canvas, so the next paint shows the change.
 * The rotary's Focused state is set on press and cleared on release, and edits only happen while
 * it is set.
 */
using SkiaSharp.Views.Forms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorvaTro.Gfp.Languages;
using NorvaTro.Gfp.Hmi.Controls;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryEnd : ContentPage
    {
        private readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg", 0, false) { State = ControlState.Disabled };
        private readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false) { HasGap = true, State = ControlState.Normal };
        private readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };



        public SettingsRotaryEnd()
        {
            InitializeComponent();
        }
        private void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SkiaSharp.SKCanvas canvas = e.Surface.Canvas;
            SKBackground background = new SKBackground();
            background.Paint(canvas);

            int? endVolume = Application.Gfp.Fireplace.EndVolume.Value;
            // A null end volume is treated as 0, both for the angle here and for the text below.
            rotary.CalculateAngle(Application.Gfp.Fireplace.EndVolume.Min, Application.Gfp.Fireplace.EndVolume.Max, endVolume.GetValueOrDefault());
            rotary.Paint(canvas);
            image.Paint(canvas);

            text.Text = Shared.ParseString((double)endVolume.GetValueOrDefault(), 0);
            text.Paint(canvas);
        }
        private void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {

            // Only touches that hit the rotary get through, except Released and Cancelled. Those
            // pass from anywhere, so a drag that ends off the control still clears the focus.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView canvasView = (SKCanvasView)sender;
                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            canvasView.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Moved:
                        // The value is rounded to the nearest integer, so 42.6 is stored as 43.
                        if (rotary.State == ControlState.Focused && rotary.BindingContext is double valueD)
                        {
                            Application.Gfp.Fireplace.EndVolume.Value = (int)Math.Round(valueD);
                            canvasView.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                        if (rotary.State == ControlState.Focused)
                        {
                            // The state the rotary had before focus is restored.
                            rotary.UpdateColors(false, rotary.PreviousState);
                            canvasView.InvalidateSurface();
                        }
                        break;
                }
            }
            // Marking every event handled keeps SkiaSharp sending the later move and release
            // events to this canvas.
            e.Handled = true;
        }
    }
}
