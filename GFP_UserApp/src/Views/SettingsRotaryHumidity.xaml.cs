/*
 * Shows one rotary control for editing the room humidity offset held on the shared controller.
 * Each paint redraws the background, sets the rotary from the offset's range and value, then draws
 * a disabled icon and the value as text. Touch events focus the rotary and write its value back to
 * the offset while dragging. Each touch change invalidates the surface, so the next paint shows
 * the new offset.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp.Views.Forms;
using SkiaSharp;

using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryHumidity : ContentPage
    {
        /// <summary>
        /// The three controls are fields so their state lasts between paint and touch events.
        /// </summary>
        SKImageButton image = new SKImageButton( Alignment.BigImage, "IconWaterOutline.svg", 0, false) { State = ControlState.Disabled };
        SKStatusRotary rotary = new SKStatusRotary( Alignment.Big, false) { HasGap = true, State = ControlState.Normal};
        SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };

        public SettingsRotaryHumidity()
        {
            InitializeComponent();
        }

        void SKCanvasView_PaintSurface(object sender, SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;

            new SKBackground().Paint(canvas);

            // The angle is worked out again on every paint, so changes to the offset made
            // elsewhere also show on the next redraw.
            rotary.CalculateAngle(Controllers.Gfp.Instance.Room.HumidityOffset.Min, Controllers.Gfp.Instance.Room.HumidityOffset.Max, Controllers.Gfp.Instance.Room.HumidityOffset.Value);
            rotary.Paint(canvas);
            image.Paint(canvas);
            text.Text = Shared.ParseString(Controllers.Gfp.Instance.Room.HumidityOffset.Value, Controllers.Gfp.Instance.Room.HumidityOffset.Presizion);
            text.Paint(canvas);
        }

        void SKCanvasView_Touch(object sender, SKTouchEventArgs e)
        {
            // Released and Cancelled pass even outside the rotary, so focus can end after the
            // finger slides off the control.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                SKCanvasView canvasView = (SKCanvasView)sender;
                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        // Only a Normal rotary gets focus, and only a focused one is changed
                        // below.
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            ((SKCanvasView)sender).InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            // If the bound value is not a double, the offset stays as it is.
                            if (rotary.BindingContext is double data)
                            {
                                // With Presizion 1, a value of 12.37 is stored as 12.4.
                                Controllers.Gfp.Instance.Room.HumidityOffset.Value = Math.Round(data, Controllers.Gfp.Instance.Room.HumidityOffset.Presizion);
                                canvasView.InvalidateSurface();
                            }
                        }
                        break;
                    case SKTouchAction.Released:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Cancelled:
                        if (rotary.State == ControlState.Focused)
                        {
                            // Leaving focus puts back whatever state the rotary had before.
                            rotary.UpdateColors(false, rotary.PreviousState);
                            ((SKCanvasView)sender).InvalidateSurface();
                        }
                        break;
                }   
            }
            // Every touch is marked handled so the view keeps receiving the move and release
            // events that follow.
            e.Handled = true;
        }
    }
}
