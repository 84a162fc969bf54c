/*
 * Settings page that draws the active flue pressure offset as a rotary dial, an info icon and a
 * value label on a Skia canvas, and lets the user drag the dial to change it. Each paint reads the
 * offset's range and value from Middleware. Each drag writes a rounded value back and invalidates
 * the surface, which triggers the next paint. The dial's state moves from Normal to Focused on
 * press and back to its previous state on release or cancel, and drags change the value only while
 * it is Focused.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SkiaSharp;
using SkiaSharp.Views.Forms;

using NorvaTro.Gfp.Hmi.Controls;
using NorvaTro.Gfp.Languages;
using SkiaSharp.Extended.Svg;
using NorvaTro.Gfp.Controllers;

using NorvaTro.Gfp.Interfaces;

namespace NorvaTro.Gfp.Hmi.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsRotaryPressureOffset : ContentPage
    {        
        public SettingsRotaryPressureOffset()
        {            
            InitializeComponent();            
        }

        #region ================================================== PRIVATE FIELDS

        /// <summary>
        /// The three controls are created once with the page and reused on every paint, so the
        /// dial's focus state persists between touch events.
        /// </summary>
        readonly SKImageButton image = new SKImageButton(Alignment.BigImage, "Info_outline.svg", 0, false) { State = ControlState.Disabled };
        readonly SKStatusRotary rotary = new SKStatusRotary(Alignment.Big, false) { HasGap = true, State = ControlState.Normal };
        readonly SKLabel text = new SKLabel(Alignment.BigText) { State = ControlState.Normal, TextSizeOffset = 48 };
        #endregion
        #region ================================================== EVENT

        void SKCanvasView_PaintSurface(System.Object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
        {
            SKCanvas canvas = e.Surface.Canvas;

            SKBackground background = new SKBackground();
            background.Paint(canvas);

            // The range and value are read again on each paint, so the dial and label reflect any
            // change made to the offset since the last draw.
            double min = Middleware.Interfaces.Fire.ActiveFluePressureOffset.Min;
            double max = Middleware.Interfaces.Fire.ActiveFluePressureOffset.Max;

            int val = Middleware.Interfaces.Fire.ActiveFluePressureOffset.Value;
            rotary.CalculateAngle(min, max, val);
            rotary.Paint(canvas);

            image.Paint(canvas);
            text.Text = Shared.ParseString(val, 0);
            text.Paint(canvas);
        }

        void SKCanvasView_Touch(System.Object sender, SKTouchEventArgs e)
        {
            // Release and cancel pass this check even outside the dial, so a finger lifted
            // elsewhere still returns a Focused dial to its earlier state.
            if (rotary.Click(e.Location) || e.ActionType == SKTouchAction.Released || e.ActionType == SKTouchAction.Cancelled)
            {
                var current = (SKCanvasView)sender;
                switch (e.ActionType)
                {
                    case SKTouchAction.Pressed:
                    case SKTouchAction.Entered:
                        if (rotary.State == ControlState.Normal)
                        {
                            rotary.UpdateColors(false, ControlState.Focused);
                            current.InvalidateSurface();
                        }
                        break;
                    case SKTouchAction.Moved:
                        if (rotary.State == ControlState.Focused)
                        {
                            var value = rotary.BindingContext;
                            if (value is double d)
                            {
                                // Math.Round uses banker's rounding by default, so 2.6 becomes 3
                                // and 2.5 becomes 2 before the int is stored.
                                Middleware.Interfaces.Fire.ActiveFluePressureOffset.Value = (int)Math.Round(d);
                                current.InvalidateSurface();
                            }
                        }
                        break;
                    case SKTouchAction.Cancelled:
                    case SKTouchAction.Exited:
                    case SKTouchAction.Released:
                        if (rotary.State == ControlState.Focused)
                        {
                            rotary.UpdateColors(false, rotary.PreviousState);
                            current.InvalidateSurface();
                        }
                        break;
                }                
            }
            // Every touch is marked handled, including ones outside the dial, so SkiaSharp keeps
            // sending the moves and release that follow a press.
            e.Handled = true;
        }

        #endregion
    }
}
